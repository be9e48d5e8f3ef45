using System.Collections.Specialized;

namespace XUtils.Others
{
  /// <summary>
  /// Schranka Windows
  /// </summary>
  public static class Clipboard
  {
    /// <summary>
    /// Vlozi soubor do schranky (jako pri Kopirovat v Pruzkumniku)
    /// </summary>
    public static void StoreFile(string fileName)
    {
      StringCollection files = new StringCollection();
      files.Add(fileName);
      System.Windows.Clipboard.SetFileDropList(files);
    }
  }
}
