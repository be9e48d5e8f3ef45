using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using XUtils.Attributes;

namespace XUtils.Enums
{
  /// <summary>
  /// Třída nabízí metodu pro načtení hodnot enum módu s jejich popisky jako
  /// List typu KeyValuePair, která může sloužit jako zdroj pro ComboBox atd.
  /// </summary>
  public class EnumGlobal
  {
    #region List mody

    /// <summary>
    /// How to create filename with datetime
    /// </summary> 
    [Flags]
    public enum EnumDateTimeFormatToFileName
    {
      /// <summary>
      /// Bits 0x0001 to 0x1000 are building blocks; only the combined members below carry
      /// descriptions and appear in lists.
      /// </summary>
      _Year = 0x0001,
      _Month = 0x0002,
      _Day = 0x0004,
      _Hour = 0x0008,
      _Minut = 0x0010,
      _Sec = 0x0020,
      _Millis = 0x0040,
      _YearToDay = 0x0100,     // default, first year, after day
      _DayToYear = 0x0200,     // default, first day, after year
      _Dots = 0x0400,          // default
      _Chars = 0x0800,
      _Colons = 0x1000,        // default, with colons able to sructure code

      [Description(Name = "RRRR.MM.DD")]
      YYYYoMMoDD = _Year | _Month | _Day | _YearToDay | _Dots,
      [Description(Name = "RRRR.MM.DD HH.MM")]
      YYYYoMMoDD_HHoMMo = _Year | _Month | _Day | _Hour | _Minut | _YearToDay | _Dots,
      [Description(Name = "RRRR.MM.DD HH.MM.SS")]
      YYYYoMMoDD_HHoMMoSS = _Year | _Month | _Day | _Hour | _Minut | _Sec | _YearToDay | _Dots,
      [Description(Name = "RRRRrMMmDDd")]
      YYYYyMMmDDd = _Year | _Month | _Day | _Chars | _YearToDay,
      [Description(Name = "RRRRrMMmDDd HHhMMm")]
      YYYYyMMmDDd_HHhMMm = _Year | _Month | _Day | _Hour | _Minut | _Chars | _YearToDay,
      [Description(Name = "RRRRrMMmDDd HHhMMmSSs")]
      YYYYyMMmDDd_HHhMMmSSs = _Year | _Month | _Day | _Hour | _Minut | _Sec | _Chars | _YearToDay,

      [Description(Name = "DD.MM.RRRR")]
      DDoMMoYYYY = _Year | _Month | _Day | _DayToYear | _Dots,
      [Description(Name = "HH.MM DD.MM.RRRR")]
      HHoMM_DDoMMoYYYY = _Year | _Month | _Day | _Hour | _Minut | _DayToYear | _Dots,
      [Description(Name = "HH.MM.SS DD.MM.RRRR")]
      HHoMMoSS_DDoMMoYYYY = _Year | _Month | _Day | _Hour | _Minut | _Sec | _DayToYear | _Dots,
      [Description(Name = "DDdMMmRRRRr")]
      DDdMMmYYYYy = _Year | _Month | _Day | _Chars | _DayToYear,
      [Description(Name = "HHhMMm DDdMMmRRRRr")]
      HHhMMm_DDdMMmYYYYy = _Year | _Month | _Day | _Hour | _Minut | _Chars | _DayToYear,
      [Description(Name = "HHhMMmSSs DDdMMmRRRRr")]
      HHhMMmSSs_DDdMMmYYYYy = _Year | _Month | _Day | _Hour | _Minut | _Sec | _Chars | _DayToYear,

    }

    #endregion

    #region Public

    /// <summary>
    /// Vrací seznam hodnot a popisek Enum jako IDictionary<T, string>
    /// </summary>
    public static List<KeyValuePair<T, string>> GetItems<T>()
    {
      // Members without a description are left out, so the building-block flags never reach a
      // combo box.
      return Enum.GetValues(typeof(T)).Cast<T>()

        // Where pro vyhledat pokud je popisek - je enum vice druhu a nektere nemaji popisek takze nemusi byt ve vysledku
        .Where(value => AttributesUtils.GetDescriptionAttribute(value) != null)

        // Select pro fomatovaci string
        .Select(value =>
        {
          return new KeyValuePair<T, string>(value, AttributesUtils.GetDescriptionAttribute(value).TextTotal());
        })

        // OrderBy pro vysledek a pak tolist pro vysledek
        .OrderBy(item => item.Value).ToList();
    }

    /// <summary>
    /// Vraci popisek konkerni hodnoty Enum
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string GetItemDescription<T>(T value)
    {
      // Throws for a value that is not a single named member, because GetRuntimeField returns
      // null.
      DescriptionAttribute description = value.GetType().GetRuntimeField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute)).SingleOrDefault() as DescriptionAttribute;
      if (description == null)
      {
        // "---" is the placeholder for members without a description.
        return "---";
      }

      return description.TextTotal();
    }


    public static List<KeyValuePair<EnumDateTimeFormatToFileName, string>> GetDateTimeFormatToFileName()
    {
      return GetItems<EnumDateTimeFormatToFileName>();
    }

    #endregion
  }
}
