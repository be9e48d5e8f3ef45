using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace XUtils.Enums
{
  public class UtilsEnumConverter : EnumConverter
  {
    Type enumType;

    public UtilsEnumConverter(Type type) : base(type)
    {
      enumType = type;
    }

    // Overrides the CanConvertTo method of TypeConverter.
    // The ITypeDescriptorContext interface provides the context for the
    // conversion. Typically, this interface is used at design time to 
    // provide information about the design-time container.
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
    {
      // Only conversion to string is supported.
      return destType == typeof(String);
    }

    // Overrides the ConvertTo method of TypeConverter.
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
    {
      // Throws if value is not a defined member, because GetName returns null; combined flag
      // values fail for the same reason.
      DescriptionAttribute d = (DescriptionAttribute)Attribute.GetCustomAttribute(enumType.GetField(Enum.GetName(enumType, value)), typeof(DescriptionAttribute));
      if (d != null)
      {
        return d.Description;
      }
      else
      {
        return value.ToString();
      }
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
    {
      return (srcType == typeof(string));
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      foreach (FieldInfo fi in enumType.GetFields())
      {
        DescriptionAttribute d = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));
        // A matching description is preferred; otherwise the text is parsed as a member name,
        // which throws if nothing matches.
        if ((d != null) && ((string)value == d.Description))
        {
          return Enum.Parse(enumType, fi.Name);
        }
      }

      // Enum.Parse also accepts comma-separated names and numbers, so for example "1" is accepted.
      return Enum.Parse(enumType, (string)value);
    }

  }
}
