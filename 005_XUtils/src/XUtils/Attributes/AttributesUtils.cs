using System.Linq;
using System.Reflection;

namespace XUtils.Attributes
{
    public static class AttributesUtils
    {
        /// <summary>
        /// Description of an enum member; null when the value is no single named member or has no
        /// description.
        /// </summary>
        public static DescriptionAttribute GetDescriptionAttribute<T>(T value)
        {
            if (value == null)
                return null;

            FieldInfo field = value.GetType().GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static);
            if (field == null)
                return null;

            return field.GetCustomAttributes(typeof(DescriptionAttribute), false).SingleOrDefault() as DescriptionAttribute;
        }
    }
}
