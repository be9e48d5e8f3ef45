using System;
using System.Globalization;

namespace XUtils.Time
{
  /// <summary>
  /// Prevody casu na text
  /// </summary>
  public static class TimeUtil01
  {
    /// <summary>
    /// DDHMMSSF ... [dny d ]h:mm:ss.f (dny jen kdyz jsou)
    /// </summary>
    public enum EnumTimeSpanFormat { DDHMMSSF }

    /// <summary>
    /// AsSetLang ... podle nastaveneho jazyka (CurrentCulture)
    /// </summary>
    public enum EnumDateTimeLang { AsSetLang }

    public static string TimeSpanToString(TimeSpan time, EnumTimeSpanFormat format, EnumDateTimeLang lang)
    {
      string sign = time < TimeSpan.Zero ? "-" : string.Empty;
      time = time.Duration();
      string days = time.Days > 0 ? time.Days + "d " : string.Empty;
      string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
      return sign + days + time.Hours + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00") + separator + (time.Milliseconds / 100);
    }
  }
}
