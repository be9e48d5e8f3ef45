using System.Threading.Tasks;

namespace XUtils.FileStorage
{
    /// <summary>
    /// Uloziste souboru: lokalni slozka dat (FileStorageLocal) nebo souborovy server (FileStorageServer).
    /// dir a file jsou relativni k zakladu uloziste; chybejici soubor se nacte jako null.
    /// </summary>
    public interface IFileStorage
    {
        Task<string> LoadFileAsText(string dir, string file);

        /// <summary>
        /// Vysledek ma stejne poradi jako pathAndFileNames.
        /// </summary>
        Task<string[]> LoadFilesAsText(string[] pathAndFileNames);

        Task<byte[]> LoadFileAsBinary(string dir, string file);

        Task<T> LoadFileAsXmlClass<T>(string dir, string file);

        Task StoreFileAsText(string dir, string file, string text);

        Task StoreFileAsXmlClass<T>(string dir, string file, T data);

        /// <summary>
        /// Jmena podadresaru (bez cesty); chybejici adresar da prazdne pole.
        /// </summary>
        Task<string[]> GetDirNames(string dir, string mask);

        /// <summary>
        /// withPath ... uplne cesty souboru, jinak jen jmena; chybejici adresar da prazdne pole.
        /// </summary>
        Task<string[]> GetFileNames(string dir, string mask, bool withPath = true);

        string GetTotalStringPathAndFileName(string dir, string file = null);

        string GetDirFilePath(string dir);
    }
}
