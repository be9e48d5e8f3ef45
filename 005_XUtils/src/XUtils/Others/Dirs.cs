using System.IO;

namespace XUtils.Others
{
    public static class Dirs
    {
        /// <summary>
        /// Copies the files of source into target (created if missing), with subfolders when
        /// recursive; existing files are overwritten.
        /// </summary>
        public static void DirectoryCopy(string source, string target, bool recursive)
        {
            var dir = new DirectoryInfo(source);
            if (!dir.Exists)
                return;

            Directory.CreateDirectory(target);
            foreach (var file in dir.GetFiles())
                file.CopyTo(Path.Combine(target, file.Name), true);

            if (recursive)
                foreach (var sub in dir.GetDirectories())
                    DirectoryCopy(sub.FullName, Path.Combine(target, sub.Name), true);
        }
    }
}
