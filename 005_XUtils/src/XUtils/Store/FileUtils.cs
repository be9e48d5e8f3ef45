using System.IO;

namespace XUtils.Store
{
  /// <summary>
  /// Every failure is swallowed; callers cannot tell a failed save or delete from a successful one.
  /// </summary>
  public class FileUtils
  {
    #region Text file

    /// <summary>
    /// Zapise do souboru zadany retezec
    /// </summary>
    /// <param name="filename">Nazev souboru vcetne adresare</param>
    /// <param name="text">Retezec ... text</param>
    public static void SaveAsText(string filename, string text)
    {
      try
      {
        // Overwrites an existing file.
        File.WriteAllText(filename, text);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Nacte text ze souboru jako text
    /// </summary>
    /// <param name="filename">Nazev souboru vcetne adresare</param>
    public static string LoadAsText(string filename)
    {
      try
      {
        return File.ReadAllText(filename);
      }
      catch
      {
        // null means the read failed for any reason (missing file, access, bad path), not an empty
        // file.
        return null;
      }

    }

    /// <summary>
    /// Smaze soubor
    /// </summary>
    /// <param name="filename">Nazev souboru vcetne adresare</param>
    public static void Delete(string filename)
    {
      try
      {
        File.Delete(filename);
      }
      catch 
      {
      }
    }

    #endregion

  }
}
