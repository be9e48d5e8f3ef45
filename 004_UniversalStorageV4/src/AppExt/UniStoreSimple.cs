using UniversalStorageV4.Main;

namespace UniversalStorageV4.AppExt
{
    /// <summary>
    /// The program's one store. Storage exists from the start; Init opens it with the paths set
    /// and may run again (the store is then re-opened).
    /// </summary>
    public static class UniStoreSimple
    {
        public static string PathSetup { get; set; }
        public static string PathDataDefault { get; set; }
        public static StorageMain Storage { get; } = new StorageMain();

        public static void Init()
        {
            Storage.PathSetup = PathSetup;
            Storage.PathData = PathDataDefault;
            Storage.Open();
        }
    }
}
