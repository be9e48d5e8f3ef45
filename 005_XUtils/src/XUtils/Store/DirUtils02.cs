using System.IO;

namespace XUtils.Store
{
  /// <summary>
  /// CreateDirectory already succeeds when the folder exists, so CreateIfNotExists behaves like
  /// Create apart from the extra check.
  /// </summary>
  public class DirUtils02
  {
    /// <summary>
    /// Vrací true, pokud adresář existuje
    /// </summary>
    /// <param name="path">Plný název a cesta k adresáři</param>
    /// <returns>Existence adresáře, false - neexistuje</returns>
    public static bool Exists(string dirPathName)
    {
      return System.IO.Directory.Exists(dirPathName);
    }

    /// <summary>
    /// Vytvori adresar i s hierarchii
    /// </summary>
    /// <param name="path">Úplná cesta k adresáři, všechny jeho hierarchie budou vytvořeny</param>
    public static void Create(string dirPathName)
    {
      // Creates every missing parent folder and does not fail if the folder already exists.
      System.IO.Directory.CreateDirectory(dirPathName);
    }

    /// <summary>
    /// Kontroluje, zda adresář existuje a pokud ne, vytvoří ho
    /// </summary>
    /// <param name="path">Úplná cesta k adresáři, všechny jeho hierarchie budou vytvořeny</param>
    public static void CreateIfNotExists(string dirPathName)
    {
      if (!System.IO.Directory.Exists(dirPathName))
      {
        System.IO.Directory.CreateDirectory(dirPathName);
      }
    }
  }
}
