// STAND-IN: a small replacement for the parts of Extended.Wpf.Toolkit (Xceed) that the program calls,
// because that package is not served here. Only these members: ColorPicker with SelectedColor (a drop-down
// of the named WPF colours, each shown as a swatch; a colour not in the list is added to it) and
// MessageBox.Show(text, caption) (WPF's own message box). XAML: xmlns "http://schemas.xceed.com/wpf/xaml/toolkit".
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
  /// <summary>
  /// Colour choice from a drop-down; SelectedColor follows the selection and the selection follows SelectedColor.
  /// </summary>
  public class ColorPicker : ComboBox
  {
    public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
      nameof(SelectedColor), typeof(Color?), typeof(ColorPicker),
      new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ColorPicker)d).ShowColor((Color?)e.NewValue)));

    public Color? SelectedColor
    {
      get { return (Color?)GetValue(SelectedColorProperty); }
      set { SetValue(SelectedColorProperty, value); }
    }

    public ColorPicker()
    {
      // Each item: a swatch of its colour and its name (data items, so the closed box shows the choice too)
      FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
      panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
      FrameworkElementFactory rect = new FrameworkElementFactory(typeof(Rectangle));
      rect.SetValue(Rectangle.WidthProperty, 24.0);
      rect.SetValue(Rectangle.HeightProperty, 12.0);
      rect.SetValue(Rectangle.MarginProperty, new Thickness(0, 0, 4, 0));
      rect.SetValue(Rectangle.StrokeProperty, System.Windows.Media.Brushes.Gray);
      rect.SetBinding(Rectangle.FillProperty, new Binding(nameof(Swatch.Brush)));
      FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
      text.SetBinding(TextBlock.TextProperty, new Binding(nameof(Swatch.Name)));
      panel.AppendChild(rect);
      panel.AppendChild(text);
      ItemTemplate = new DataTemplate() { VisualTree = panel };

      foreach (PropertyInfo p in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
        Items.Add(new Swatch((Color)p.GetValue(null), p.Name));
    }

    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
      base.OnSelectionChanged(e);
      if (SelectedItem is Swatch item)
        SelectedColor = item.Color;
    }

    private void ShowColor(Color? color)
    {
      if (color == null) { SelectedIndex = -1; return; }
      Swatch item = Items.OfType<Swatch>().FirstOrDefault(i => i.Color == color.Value);
      if (item == null)
        Items.Add(item = new Swatch(color.Value, color.Value.ToString()));
      SelectedItem = item;
    }

    internal class Swatch
    {
      public Swatch(Color color, string name) { Color = color; Name = name; Brush = new SolidColorBrush(color); }
      public Color Color { get; }
      public string Name { get; }
      public Brush Brush { get; }
    }
  }

  /// <summary>
  /// Message box in the toolkit's call form; shown by WPF.
  /// </summary>
  public static class MessageBox
  {
    public static MessageBoxResult Show(string messageText, string caption)
    {
      return System.Windows.MessageBox.Show(messageText, caption);
    }
  }
}
