/*
 * Small file-system helpers: folder creation goes to DirUtils02, and deletion is skipped when the
 * file is absent.
 */
using System.IO;
using XUtils.Store;

namespace XUtils.Storage
{
    public static class StorageUtils01
    {
        public static void DirectoryCreateIfNotExists(string dir)
        {
            DirUtils02.CreateIfNotExists(dir);
        }

        public static void FileDeleteIfExist(string fileName)
        {
            if (File.Exists(fileName))
                File.Delete(fileName);
        }
    }
}
