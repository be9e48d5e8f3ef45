/*
 * Draws an offline line graph in its own window from shared static state. GraphCreateItems sets
 * the curves, GraphOffLineInit fixes the sample count and replaces any open window, and
 * GraphOffLineData asks each curve for its values and draws them. Draw runs again whenever the
 * canvas size changes, reading the values stored in each item.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace XUtils.Graph.VersionV2
{
  /// <summary>
  /// Jedna krivka grafu; hodnoty dodava udalost FetchValueExt (index vzorku -> hodnota)
  /// </summary>
  public class GraphSimpleItem
  {
    public string Name { get; set; }
    public Color PenColor { get; set; } = Colors.Black;
    public double ValueMin { get; set; }
    public double ValueMax { get; set; } = 1;

    public event Func<int, double> FetchValueExt;

    internal double[] values = new double[0];

    internal double Fetch(int index)
    {
      // With no handler, every sample is 0.
      return FetchValueExt != null ? FetchValueExt(index) : 0;
    }
  }

  /// <summary>
  /// Jednoduchy offline graf: nejdriv GraphCreateItems, pak GraphOffLineInit (okno, pocet vzorku),
  /// nakonec GraphOffLineData (nacte hodnoty a vykresli)
  /// </summary>
  public static class GraphSimpleUtils
  {
    static readonly Color[] colors = new Color[] { Colors.Red, Colors.Green, Colors.Blue, Colors.Orange, Colors.DarkCyan, Colors.Magenta, Colors.Brown, Colors.Olive, Colors.Purple, Colors.Black };

    static GraphSimpleItem[] items = new GraphSimpleItem[0];
    static int count;
    static Window window;
    static Canvas canvas;

    public static Color GetColor(int index)
    {
      // Indexes wrap around the ten colors. For example, 12 gives colors[2], Blue.
      return colors[System.Math.Abs(index) % colors.Length];
    }

    public static void GraphCreateItems(GraphSimpleItem[] graphItems)
    {
      items = graphItems ?? new GraphSimpleItem[0];
    }

    public static void GraphOffLineInit(Window owner, string name, int samples)
    {
      count = System.Math.Max(samples, 0);
      if (window != null) { window.Close(); }
      canvas = new Canvas() { Background = System.Windows.Media.Brushes.White, ClipToBounds = true };
      DockPanel panel = new DockPanel();
      WrapPanel legend = new WrapPanel() { Margin = new Thickness(5) };
      foreach (GraphSimpleItem item in items)
      {
        legend.Children.Add(new TextBlock() { Text = item.Name, Foreground = new SolidColorBrush(item.PenColor), Margin = new Thickness(0, 0, 15, 0) });
      }
      DockPanel.SetDock(legend, Dock.Top);
      panel.Children.Add(legend);
      panel.Children.Add(canvas);
      window = new Window() { Title = name ?? string.Empty, Width = 900, Height = 500, Content = panel };
      if (owner != null) { window.Owner = owner; }
      // The check stops a window that closes later from clearing fields that already hold a newer
      // window.
      window.Closed += (s, e) => { if (window == s) { window = null; canvas = null; } };
      canvas.SizeChanged += (s, e) => Draw();
      window.Show();
    }

    public static void GraphOffLineData()
    {
      foreach (GraphSimpleItem item in items)
      {
        item.values = new double[count];
        for (int i = 0; i < count; i++) { item.values[i] = item.Fetch(i); }
      }
      Draw();
    }

    static void Draw()
    {
      if (canvas == null) { return; }
      canvas.Children.Clear();
      double w = canvas.ActualWidth, h = canvas.ActualHeight;
      // Nothing is drawn before layout gives the canvas a size, or when count is 0. SizeChanged
      // draws again once the canvas has a size.
      if (w <= 0 || h <= 0 || count == 0) { return; }
      foreach (GraphSimpleItem item in items)
      {
        double range = item.ValueMax - item.ValueMin;
        // A zero range is set to 1 so the division below stays finite.
        if (range == 0) { range = 1; }
        Polyline line = new Polyline() { Stroke = new SolidColorBrush(item.PenColor), StrokeThickness = 1 };
        for (int i = 0; i < item.values.Length; i++)
        {
          // Samples spread across the full width, and values map from ValueMin at the bottom to
          // ValueMax at the top. For example, with count 5, width 800, height 400 and range 0..1,
          // sample 1 with value 0.25 goes to (200, 300). Out-of-range values fall outside the
          // canvas and are clipped by ClipToBounds.
          double x = count > 1 ? i * w / (count - 1) : 0;
          line.Points.Add(new Point(x, h - (item.values[i] - item.ValueMin) * h / range));
        }
        canvas.Children.Add(line);
      }
    }
  }
}
