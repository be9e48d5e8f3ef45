/*
 * Holds the fixed strings under which patient and device info groups and their items are named in
 * the data, nested by owner, then group, then item. Patient and device each have their own groups,
 * and item names such as Name or DateTime repeat across groups, so a name only identifies an item
 * together with its group. Being const, these texts are compiled into every assembly that uses
 * them, so a changed value reaches other assemblies only when they are rebuilt.
 */
namespace UniversalDataV4.Constants
{
    /// <summary>
    /// Names of the info groups and their items stored in the data. Paired names (patient/device Basic and Note,
    /// SubTaskType/SubTaskName) hold the same text, as the readers look them up under either name.
    /// </summary>
    public static class ConstantItems
    {
        public static class Patient
        {
            public static class InfoGroups
            {
                public const string Basic = "Basic";
                public const string Doctor = "Doctor";
                public static class BasicItems
                {
                    public const string NameFirst = "NameFirst";
                    public const string NameLast = "NameLast";
                    public const string Ident = "Ident";
                    public const string Degree = "Degree";
                    public const string Note = "Note";
                }
                public static class DoctorItems
                {
                    public const string Names = "Names";
                }
            }
        }

        public static class Device
        {
            public static class InfoGroups
            {
                /// <summary>
                /// Tied to the patient's Basic constant, so renaming that group renames this one
                /// too.
                /// </summary>
                public const string Basic = Patient.InfoGroups.Basic;
                public static class BasicItems
                {
                    public const string Note = Patient.InfoGroups.BasicItems.Note;
                }
                /// <summary>
                /// Each group name here has a class below, named after it with DataNames appended,
                /// that holds that group's item names.
                /// </summary>
                public static class Names
                {
                    public const string TaskType = "TaskType";
                    public const string DeviceType = "DeviceType";
                    public const string TaskParams = "TaskParams";
                    public const string UserIdent = "UserIdent";
                    public const string SupVisor = "SupVisor";
                }
                public static class TaskTypeDataNames
                {
                    public const string Name = "Name";
                    public const string NameShort = "NameShort";
                    public const string SubTaskType = "SubTaskType";
                    /// <summary>
                    /// Equal to SubTaskType, so one stored item answers both names and the two can
                    /// never hold different values.
                    /// </summary>
                    public const string SubTaskName = SubTaskType;
                }
                public static class DeviceTypeDataNames
                {
                    public const string Name = "Name";
                    public const string Version = "Version";
                    public const string Desc = "Desc";
                    /// <summary>
                    /// A separate item from DateTime below; the two keys differ only by the Created
                    /// suffix.
                    /// </summary>
                    public const string DateTimeCreated = "DateTimeCreated";
                    public const string DateTime = "DateTime";
                }
                public static class TaskParamsDataNames
                {
                    /// <summary>
                    /// The same text as DeviceTypeDataNames.DateTime, so the two are told apart
                    /// only by their group.
                    /// </summary>
                    public const string DateTime = "DateTime";
                    public const string TimeDuration = "TimeDuration";
                    public const string Points = "Points";
                }
                public static class UserIdentDataNames
                {
                    public const string Area = "Area";
                    public const string Location = "Location";
                    public const string Ident = "Ident";
                }
                public static class SupVisorDataNames
                {
                    public const string Name = "Name";
                    public const string Address = "Address";
                    public const string Contact = "Contact";
                }
            }
        }
    }
}
