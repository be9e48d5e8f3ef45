using System;

namespace UniversalStorageV4
{
    public class Constants
    {
        public const string DateFormat = "dd'.'MM'.'yyyy HH':'mm':'ss";

        public enum EnumStorageVersion { Version4 }

        /// <summary>
        /// What the viewer lets select; single flags are separate bits.
        /// </summary>
        [Flags]
        public enum EnumSelectLevelType { None = 0, PatientOne = 1, PatientMany = 2, DeviceOne = 4, DeviceMany = 8, All = PatientOne | PatientMany | DeviceOne | DeviceMany }
    }
}
