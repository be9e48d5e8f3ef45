using System;
using UniversalDataV4.Values;
using static UniversalDataV4.Constants.ConstantTypes;

namespace UniversalDataV4.ValuesOthers
{
    /// <summary>
    /// Version (major.minor.build.revision); XML attribute V
    /// </summary>
    public class DataValueVersion : DataValuePrimitiveBase<Version>
    {
        public DataValueVersion() : this(string.Empty, 0, 0, 0, 0) { }

        public DataValueVersion(string name, byte major, byte minor, byte build, byte revision) : base(EnumDataValueType.Ver, name, new Version(major, minor, build, revision)) { }
    }

    /// <summary>
    /// Date and time; XML attribute V
    /// </summary>
    public class DataValueDateTime : DataValuePrimitiveBase<DateTime>
    {
        public DataValueDateTime() : base(EnumDataValueType.Dtm, string.Empty) { }
    }

    /// <summary>
    /// Time span; XML attribute V
    /// </summary>
    public class DataValueTimeSpan : DataValuePrimitiveBase<TimeSpan>
    {
        public DataValueTimeSpan() : base(EnumDataValueType.Tms, string.Empty) { }
    }
}
