using System.IO;

namespace XUtils.Store
{
  /// <summary>
  /// The text and line helpers swallow errors, but the stream and Exists/Delete helpers further
  /// down let exceptions through.
  /// </summary>
  public class FileUtils02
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
        File.WriteAllText(filename, text);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Zapise do souboru pole retezcu
    /// </summary>
    /// <param name="filename">Nazev souboru vcetne adresare</param>
    /// <param name="text">Retezec ... text</param>
    public static void SaveAsLines(string filename, string[] text)
    {
      try
      {
        // Lines are written with the platform line terminator, so LoadAsLines reads back the same
        // array.
        File.WriteAllLines(filename, text);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Nacte text ze souboru jako retezec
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
        // null signals any read failure.
        return null;
      }

    }

    /// <summary>
    /// Nacte text ze souboru jako pole retezcu
    /// </summary>
    /// <param name="filename">Nazev souboru vcetne adresare</param>
    public static string[] LoadAsLines(string filename)
    {
      try
      {
        return File.ReadAllLines(filename);
      }
      catch 
      {
        return null;
      }
    }


    #endregion



    /// <summary>
    /// The caller owns the returned stream and must dispose it.
    /// </summary>
    public static Stream OpenRead(string path)
    {
      return File.OpenRead(path);
    }

    public static Stream OpenWrite(string path)
    {
      // OpenWrite does not truncate, so writing shorter content leaves the tail of the old file in
      // place.
      return File.OpenWrite(path);
    }


    public static bool Exists(string path)
    {
      return File.Exists(path);
    }

    public static void Delete(string path)
    {
      File.Delete(path);
    }


  }
}
