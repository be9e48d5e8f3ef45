using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace XUtils.Others
{
  /// <summary>
  /// Hledani prvku v GUI
  /// </summary>
  public static class GUIComponents
  {
    /// <summary>
    /// Najde potomka daneho jmena a typu. Prochazi logicky strom (funguje i pred vlozenim do okna,
    /// vcetne vnorenych UserControl) i vizualni strom (casti sablon).
    /// </summary>
    public static T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
    {
      if (parent == null) { return null; }
      HashSet<DependencyObject> visited = new HashSet<DependencyObject>() { parent };
      Queue<DependencyObject> open = new Queue<DependencyObject>();
      open.Enqueue(parent);
      while (open.Count > 0)
      {
        DependencyObject item = open.Dequeue();
        List<DependencyObject> children = new List<DependencyObject>();
        foreach (object child in LogicalTreeHelper.GetChildren(item))
        {
          if (child is DependencyObject) { children.Add((DependencyObject)child); }
        }
        if (item is Visual || item is Visual3D)
        {
          for (int i = 0; i < VisualTreeHelper.GetChildrenCount(item); i++) { children.Add(VisualTreeHelper.GetChild(item, i)); }
        }
        foreach (DependencyObject child in children)
        {
          if (!visited.Add(child)) { continue; }
          if (child is T && child is FrameworkElement && ((FrameworkElement)child).Name == name) { return (T)child; }
          open.Enqueue(child);
        }
      }
      return null;
    }
  }
}
