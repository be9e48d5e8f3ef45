using System.IO;

namespace XUtils.Store
{
  /// <summary>
  /// Unlike the file helpers, exceptions from these calls reach the caller.
  /// </summary>
  public class DirUtils
  {
    /// <summary>
    /// Kontroluje, zda zadany adresar existuje
    /// </summary>
    /// <param name="dir">nazev adresare vcetne path</param>
    /// <returns></returns>
    public static bool Exists(string dir)
    {
      return Directory.Exists(dir);
    }

    /// <summary>
    /// Vytvori adresar i s hierarchii
    /// </summary>
    /// <param name="dir">nazev adresare vcetne path</param>
    /// <returns></returns>
    public static void Create(string dir)
    {
      Directory.CreateDirectory(dir);
    }
  }
}
