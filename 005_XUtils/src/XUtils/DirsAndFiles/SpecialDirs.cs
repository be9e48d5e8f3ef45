using System;
using System.IO;

namespace XUtils.DirsAndFiles
{
    /// <summary>
    /// Base folders of the program and the user
    /// </summary>
    public static class SpecialDirs
    {
        [Flags]
        public enum EnumLocationType
        {
            /// <summary>
            /// The path as given
            /// </summary>
            None = 0x00,
            /// <summary>
            /// The path as given (relative to the working folder)
            /// </summary>
            Self = 0x01,
            /// <summary>
            /// Below the program folder
            /// </summary>
            Child = 0x02,
            /// <summary>
            /// The program folder
            /// </summary>
            Prog = 0x04,
            /// <summary>
            /// Application data of the user on this machine
            /// </summary>
            Apps = 0x08,
            /// <summary>
            /// The given path itself
            /// </summary>
            InPath = 0x10,
            /// <summary>
            /// Roaming application data of the user
            /// </summary>
            UserApplicationDataRoaming = 0x20,
        }

        /// <summary>
        /// Base folder of the location joined with the parts, e.g. (Prog, "Setup") gives
        /// "&lt;program folder&gt;/Setup".
        /// </summary>
        public static string GetDirectoryFullPath(EnumLocationType location, params string[] parts)
        {
            string result = GetBase(location);
            if (parts != null)
                foreach (var item in parts)
                    if (!string.IsNullOrEmpty(item))
                        result = Path.Combine(result, item);
            return Path.GetFullPath(result);
        }

        private static string GetBase(EnumLocationType location)
        {
            if (location.HasFlag(EnumLocationType.UserApplicationDataRoaming))
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (location.HasFlag(EnumLocationType.Apps))
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (location.HasFlag(EnumLocationType.Prog) || location.HasFlag(EnumLocationType.Child))
                return AppContext.BaseDirectory;
            return Directory.GetCurrentDirectory();
        }
    }
}
