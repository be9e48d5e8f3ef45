using System.IO;

namespace XUtils.Storage
{
    public static class StorageUtils01
    {
        public static void DirectoryCreateIfNotExists(string dir)
        {
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
        }

        public static void FileDeleteIfExist(string fileName)
        {
            if (File.Exists(fileName))
                File.Delete(fileName);
        }
    }
}
