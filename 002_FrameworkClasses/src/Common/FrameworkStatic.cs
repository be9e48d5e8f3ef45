/*
 * Holds three process-wide setup stores, for supervision info, monitor settings and application
 * settings, each kept in its own named file under the user's roaming application data. SetupPath
 * points all three at one path, and SetupLoad loads or creates each. SetupLoad does not set a path
 * itself, so SetupPath has to run first for the path to apply.
 */
using static XUtils.DirsAndFiles.SpecialDirs;
using XUtils.Setup;
using UDV4 = UniversalDataV4;

namespace FrameworkClasses.Common
{
    public class FrameworkStatic
    {
        public static SetupWrapper<UDV4.PersonalInfo.SupVisionInfo> SetupInfo = new SetupWrapper<UDV4.PersonalInfo.SupVisionInfo>(true)
        {
            FileName = "UserSetupInfo",
            LocationType = EnumLocationType.UserApplicationDataRoaming
        };

        public static SetupWrapper<SetupMonitor> SetupMonitor = new SetupWrapper<SetupMonitor>(true)
        {
            FileName = "UserSetupMonitor",
            LocationType = EnumLocationType.UserApplicationDataRoaming
        };

        public static SetupWrapper<UserSetupApp> SetupApp = new SetupWrapper<UserSetupApp>(true)
        {
            FileName = "UserSetupApp",
            LocationType = EnumLocationType.UserApplicationDataRoaming
        };

        public static void SetupPath(string path)
        {
            SetupInfo.InPath = SetupMonitor.InPath = SetupApp.InPath = path;
        }

        public static void SetupLoad()
        {
            ((SetupWrapper)SetupInfo).LoadOrCreate(false);
            ((SetupWrapper)SetupMonitor).LoadOrCreate(false);
            ((SetupWrapper)SetupApp).LoadOrCreate(false);
        }

    }
}
