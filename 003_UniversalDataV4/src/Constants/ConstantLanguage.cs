using System.Collections.Generic;
using static UniversalDataV4.Constants.ConstantTypes;

namespace UniversalDataV4.Constants
{
    /// <summary>
    /// Texts of the type codes
    /// </summary>
    public static class ConstantLanguage
    {
        static readonly Dictionary<EnumDataValueType, string> names = new Dictionary<EnumDataValueType, string>()
        {
            { EnumDataValueType.User, "Uživatel" }, { EnumDataValueType.Patient, "Pacient" }, { EnumDataValueType.Visit, "Návštěva" },
            { EnumDataValueType.Measure, "Měření" }, { EnumDataValueType.RsProgram, "Program" }, { EnumDataValueType.Set, "Sada" },
            { EnumDataValueType.List, "Seznam" }, { EnumDataValueType.StringList, "Seznam textů" }
        };

        /// <summary>
        /// Text of a type code; a value is appended unless only the type is asked for
        /// </summary>
        public static string ItemToStringMain(EnumDataValueType type, object value, object param, bool onlyType)
        {
            if (!names.TryGetValue(type, out string text))
                text = (type & EnumDataValueType.CategoryMask) + " " + (type & EnumDataValueType.KindMask);
            return onlyType || value == null ? text : text + " " + value;
        }
    }
}
