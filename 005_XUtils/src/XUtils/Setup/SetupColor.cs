using System.Windows.Media;
using System.Xml.Serialization;

namespace XUtils.Setup
{
  /// <summary>
  /// Barva do nastaveni (XmlSerializer); v XML jako text "#AARRGGBB"
  /// </summary>
  public class SetupColor
  {
    [XmlIgnore]
    public Color Color { get; set; } = Colors.Black;

    [XmlElement("Color")]
    public string ColorText
    {
      get { return Color.ToString(); }
      set { Color = (Color)ColorConverter.ConvertFromString(value); }
    }

    /// <summary>
    /// Stetec s nastavenou barvou
    /// </summary>
    [XmlIgnore]
    public Brush Brush
    {
      get { return new SolidColorBrush(Color); }
    }
  }
}
