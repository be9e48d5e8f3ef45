/*
 * Reads and writes files as plain text or bytes in folders below basePath, which every method
 * joins with dir and file through GetDirFilePath and GetTotalStringPathAndFileName. A missing file
 * loads as null. XML loads pass the text, or that null, to FromXml, which turns null or blank text
 * into default(T). The listing methods return an empty array for a missing folder and use
 * MaskOrAll, so a blank mask lists everything. FromXml and MaskOrAll are internal so that
 * FileStorageServer shares them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using XUtils.Xml;

namespace XUtils.FileStorage
{
    /// <summary>
    /// Soubory ve slozce dat programu (basePath). Soubory jsou ulozeny otevrene; Pswd se jen uchovava.
    /// </summary>
    public class FileStorageLocal : IFileStorage
    {
        private readonly string basePath;

        public string Pswd { get; set; }

        public FileStorageLocal(string basePath)
        {
            // A null basePath becomes empty, so paths are then resolved against the working
            // folder.
            this.basePath = basePath ?? string.Empty;
        }

        public string GetDirFilePath(string dir)
        {
            return Path.Combine(basePath, dir ?? string.Empty);
        }

        public string GetTotalStringPathAndFileName(string dir, string file = null)
        {
            // Path.Combine returns the second part alone when it is rooted, so an absolute file
            // name ignores dir and basePath. LoadFilesAsText passes an empty dir, so each of its
            // entries is either absolute or relative to basePath.
            return Path.Combine(GetDirFilePath(dir), file ?? string.Empty);
        }

        public async Task<string> LoadFileAsText(string dir, string file)
        {
            string path = GetTotalStringPathAndFileName(dir, file);
            if (!File.Exists(path))
                return null;
            return await File.ReadAllTextAsync(path);
        }

        public async Task<string[]> LoadFilesAsText(string[] pathAndFileNames)
        {
            string[] result = new string[pathAndFileNames.Length];
            for (int i = 0; i < pathAndFileNames.Length; i++)
                result[i] = await LoadFileAsText(string.Empty, pathAndFileNames[i]);
            return result;
        }

        public async Task<byte[]> LoadFileAsBinary(string dir, string file)
        {
            string path = GetTotalStringPathAndFileName(dir, file);
            if (!File.Exists(path))
                return null;
            return await File.ReadAllBytesAsync(path);
        }

        public async Task<T> LoadFileAsXmlClass<T>(string dir, string file)
        {
            return FromXml<T>(await LoadFileAsText(dir, file));
        }

        public async Task StoreFileAsText(string dir, string file, string text)
        {
            string path = GetTotalStringPathAndFileName(dir, file);
            // GetFullPath keeps the folder name from being empty, even for a bare file name under
            // an empty basePath. CreateDirectory then creates any missing folders and does nothing
            // for ones that already exist.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            await File.WriteAllTextAsync(path, text);
        }

        public Task StoreFileAsXmlClass<T>(string dir, string file, T data)
        {
            return StoreFileAsText(dir, file, XmlSerialization.ClassToXmlString(data));
        }

        public Task<string[]> GetDirNames(string dir, string mask)
        {
            string path = GetDirFilePath(dir);
            if (!Directory.Exists(path))
                return Task.FromResult(new string[0]);
            return Task.FromResult(Directory.GetDirectories(path, MaskOrAll(mask)).Select(item => Path.GetFileName(item)).ToArray());
        }

        public Task<string[]> GetFileNames(string dir, string mask, bool withPath = true)
        {
            string path = GetDirFilePath(dir);
            if (!Directory.Exists(path))
                return Task.FromResult(new string[0]);
            string[] files = Directory.GetFiles(path, MaskOrAll(mask));
            return Task.FromResult(withPath ? files.Select(item => Path.GetFullPath(item)).ToArray() : files.Select(item => Path.GetFileName(item)).ToArray());
        }

        // Prazdna maska (napr. "") znamena vsechny polozky.
        internal static string MaskOrAll(string mask)
        {
            return string.IsNullOrWhiteSpace(mask) ? "*" : mask;
        }

        internal static T FromXml<T>(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return default(T);
            using (var reader = new StringReader(text))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
