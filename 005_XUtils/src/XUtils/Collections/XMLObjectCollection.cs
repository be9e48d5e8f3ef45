using System.Collections.Generic;

namespace XUtils.Collections
{
  /// <summary>
  /// Seznam objektu s rozmerem plochy (XmlSerializer)
  /// </summary>
  public class XMLObjectCollection<T>
  {
    public double MaxX { get; set; }
    public double MaxY { get; set; }
    public List<T> Items { get; set; } = new List<T>();
  }
}
