using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace XUtils.Collections
{
  /// <summary>
  /// Texty programu podle jazyka. Kazdy textovy soubor se pridava pod svym identem ("FW", "AP",
  /// nazev ulohy). Format souboru: radky "klic=text"; radek "[podsekce]" zacina texty podulohy
  /// (subTask) az do dalsi hlavicky, "[]" vraci k textum bez podulohy; prazdne radky a radky
  /// zacinajici "//" nebo "#" se preskakuji.
  /// </summary>
  public class LanguagesTexts
  {
    public static LanguagesTexts texts = new LanguagesTexts();

    // ident -> (podsekce -> (klic -> text)); texty bez podsekce jsou pod ""
    readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> items = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

    /// <summary>
    /// Prida (doplni) texty souboru pod ident; klice se stejnym nazvem prepise
    /// </summary>
    public void Add(string ident, string fileText, object language = null)
    {
      if (ident == null) { return; }
      Dictionary<string, Dictionary<string, string>> sections;
      lock (items)
      {
        if (!items.TryGetValue(ident, out sections)) { sections = new Dictionary<string, Dictionary<string, string>>(); items[ident] = sections; }
        string section = string.Empty;
        foreach (string lineRaw in (fileText ?? string.Empty).Split('\n'))
        {
          string line = lineRaw.Trim();
          if (line.Length == 0 || line.StartsWith("//") || line.StartsWith("#")) { continue; }
          if (line.StartsWith("[") && line.EndsWith("]")) { section = line.Substring(1, line.Length - 2).Trim(); continue; }
          int pos = line.IndexOf('=');
          if (pos <= 0) { continue; }
          Dictionary<string, string> keys;
          if (!sections.TryGetValue(section, out keys)) { keys = new Dictionary<string, string>(); sections[section] = keys; }
          keys[line.Substring(0, pos).Trim()] = line.Substring(pos + 1).Trim();
        }
      }
    }

    /// <summary>
    /// Text klice z textu identu (a podulohy, je-li zadana); bez identu z prvniho identu (v poradi
    /// pridani), ktery klic ma; null kdyz neni
    /// </summary>
    public string GetText(string key, string ident = null, string subTask = null)
    {
      if (key == null) { return null; }
      lock (items)
      {
        Dictionary<string, Dictionary<string, string>> sections;
        if (ident != null) { return items.TryGetValue(ident, out sections) ? Find(sections, key, subTask) : null; }
        foreach (Dictionary<string, Dictionary<string, string>> item in items.Values)
        {
          string text = Find(item, key, subTask);
          if (text != null) { return text; }
        }
      }
      return null;
    }

    static string Find(Dictionary<string, Dictionary<string, string>> sections, string key, string subTask)
    {
      Dictionary<string, string> keys;
      string text;
      return sections.TryGetValue(subTask ?? string.Empty, out keys) && keys.TryGetValue(key, out text) ? text : null;
    }

    /// <summary>
    /// Nastavi popisky prvku (a vsech jeho pojmenovanych potomku v logickem strome) podle textu
    /// s klicem = jmeno prvku (nejdriv v podsekci subTask, pak bez ni). Obsah, ktery neni text,
    /// se neprepisuje.
    /// </summary>
    public void ToControl(FrameworkElement root, string ident, string subTask = null)
    {
      if (root == null) { return; }
      if (!string.IsNullOrEmpty(root.Name))
      {
        string text = (subTask != null ? GetText(root.Name, ident, subTask) : null) ?? GetText(root.Name, ident);
        if (text != null) { SetCaption(root, text); }
      }
      foreach (object child in LogicalTreeHelper.GetChildren(root))
      {
        if (child is FrameworkElement) { ToControl((FrameworkElement)child, ident, subTask); }
      }
    }

    static void SetCaption(FrameworkElement element, string text)
    {
      if (element is HeaderedContentControl hcc) { if (hcc.Header == null || hcc.Header is string) { hcc.Header = text; } }
      else if (element is ContentControl cc) { if (cc.Content == null || cc.Content is string) { cc.Content = text; } }
      else if (element is TextBlock tb) { tb.Text = text; }
    }
  }
}
