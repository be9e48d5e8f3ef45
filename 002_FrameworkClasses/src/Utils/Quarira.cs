/*
 * Declares a two-value correction enum whose members carry display descriptions and a type
 * converter.
 */
using XUtils.Enums;


namespace FrameworkClasses.Utils
{
  public class Quarira
  {
    [System.ComponentModel.TypeConverter(typeof(UtilsEnumConverter))]
    public enum EnumCorrection
    {
      [System.ComponentModel.Description("Bez korekce")]
      No,
      [System.ComponentModel.Description("S korekcí")]
      Yes,
    }

  }
}
