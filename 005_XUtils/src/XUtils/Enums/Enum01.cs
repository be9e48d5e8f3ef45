using XUtils.Delegates;

namespace XUtils.Enums
{
  /// <summary>
  /// Hodnoty vyctu jako text
  /// </summary>
  public static class Enum01
  {
    /// <summary>
    /// Text hodnoty z text(); kdyz zadny neni, nazev hodnoty
    /// </summary>
    public static string EnumToString<T>(T value, DelegatesUniversal.DelegateUniversalGenerToString<T> text)
    {
      string result = text != null ? text(value) : null;
      return result ?? value.ToString();
    }
  }
}
