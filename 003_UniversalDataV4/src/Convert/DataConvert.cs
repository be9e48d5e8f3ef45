using System;
using System.Globalization;
using System.Xml;

namespace UniversalDataV4.Convert
{
    /// <summary>
    /// Conversions of values to and from text
    /// </summary>
    public static class DataConvert
    {
        /// <summary>
        /// Text format
        /// </summary>
        public enum EnumStringFormat { XmlSmall, yyyy_mm_dd__hh_mm_ss }

        /// <summary>
        /// Output of a missing value: NotNull gives an empty text
        /// </summary>
        public enum EnumOutType { NotNull }

        /// <summary>
        /// Value of the given type to text
        /// </summary>
        public static string ToString(object value, Type type, EnumStringFormat format)
        {
            if (value == null) return null;
            if (format == EnumStringFormat.yyyy_mm_dd__hh_mm_ss && value is DateTime dt) return dt.ToString("yyyy'-'MM'-'dd'  'HH':'mm':'ss", CultureInfo.InvariantCulture);
            switch (value)
            {
                case DateTime d: return XmlConvert.ToString(d, XmlDateTimeSerializationMode.RoundtripKind);
                case TimeSpan t: return t.ToString("c", CultureInfo.InvariantCulture);
                case bool b: return XmlConvert.ToString(b);
                case double d: return XmlConvert.ToString(d);
                case float f: return XmlConvert.ToString(f);
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        /// <summary>
        /// Text to a value of exactly the given type
        /// </summary>
        public static object FromString(string text, Type type, EnumStringFormat format)
        {
            if (type == typeof(string)) return text;
            if (type == typeof(bool)) return XmlConvert.ToBoolean(text.ToLowerInvariant());
            if (type == typeof(double)) return XmlConvert.ToDouble(text);
            if (type == typeof(float)) return XmlConvert.ToSingle(text);
            if (type == typeof(DateTime)) return format == EnumStringFormat.XmlSmall ? XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind) : DateTime.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(TimeSpan)) return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(Version)) return Version.Parse(text);
            if (type.IsEnum) return Enum.Parse(type, text);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// One named part of a value with its type and access (an XML attribute name and the field behind it)
    /// </summary>
    public class Convernfo
    {
        /// <summary>
        /// Kind of the part
        /// </summary>
        public enum EnumValueType { Value }

        public EnumValueType dataType;
        public string nameValue;
        public Type type;
        public Func<object> delegateGetValue;
        public Action<object> delegateSetValue;
    }
}
