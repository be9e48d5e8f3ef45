using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using UniversalDataV4.Values;
using static UniversalDataV4.Constants.ConstantTypes;

namespace UniversalDataV4.Others
{
    /// <summary>
    /// Type code -> class of the value; built from the known types of <see cref="DataValueExtBase"/>
    /// </summary>
    public static class TableOfClasses
    {
        static Dictionary<EnumDataValueType, Type> table;

        /// <summary>
        /// New instance of the class with the given type code; userIdent is handed to it
        /// </summary>
        public static DataValueExtBase GetInstance(EnumDataValueType dataValueType, string userIdent)
        {
            if (table == null)
            {
                var t = new Dictionary<EnumDataValueType, Type>();
                foreach (XmlIncludeAttribute include in typeof(DataValueExtBase).GetCustomAttributes<XmlIncludeAttribute>())
                    t.TryAdd(((DataValueExtBase)Activator.CreateInstance(include.Type)).DataValueType, include.Type);
                table = t;
            }
            DataValueExtBase value = (DataValueExtBase)Activator.CreateInstance(table[dataValueType]);
            value.UserIdent = userIdent;
            return value;
        }
    }
}
