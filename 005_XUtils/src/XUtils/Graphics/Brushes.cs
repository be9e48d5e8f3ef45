/*
 * Creates WPF brushes; SolidColorBrushes.GetByColor forwards to Brushes.GetSolidColorBrush.
 */
using System.Windows;
using System.Windows.Media;

namespace XUtils.Graphics
{
  /// <summary>
  /// Vytvareni stetcu
  /// </summary>
  public static class Brushes
  {
    public static SolidColorBrush GetSolidColorBrush(Color color)
    {
      return new SolidColorBrush(color);
    }

    /// <summary>
    /// Svisly prechod (shora dolu) pres zadane barvy, rovnomerne rozlozene
    /// </summary>
    public static Brush GetLinearGradientBrush(Color[] colors)
    {
      LinearGradientBrush brush = new LinearGradientBrush() { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
      for (int i = 0; i < colors.Length; i++)
      {
        // Stops sit at i/(n-1), so three colors go at 0, 0.5 and 1. A single color sits at 0, and
        // an empty array gives a brush with no stops.
        brush.GradientStops.Add(new GradientStop(colors[i], colors.Length > 1 ? (double)i / (colors.Length - 1) : 0));
      }
      return brush;
    }
  }

  public static class SolidColorBrushes
  {
    public static SolidColorBrush GetByColor(Color color)
    {
      return Brushes.GetSolidColorBrush(color);
    }
  }
}
