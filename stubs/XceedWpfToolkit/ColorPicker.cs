// STAND-IN: a small replacement for the parts of Extended.Wpf.Toolkit (Xceed) that the program calls,
// because that package is not served here. Only these members: ColorPicker with SelectedColor (a drop-down
// of the named WPF colours, each shown as a swatch; a colour not in the list is added to it) and
// MessageBox.Show(text, caption) (WPF's own message box). XAML: xmlns "http://schemas.xceed.com/wpf/xaml/toolkit".
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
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
      foreach (PropertyInfo p in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
        Items.Add(Swatch((Color)p.GetValue(null), p.Name));
    }

    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
      base.OnSelectionChanged(e);
      if (SelectedItem is FrameworkElement item)
        SelectedColor = (Color)item.Tag;
    }

    private void ShowColor(Color? color)
    {
      if (color == null) { SelectedIndex = -1; return; }
      FrameworkElement item = Items.OfType<FrameworkElement>().FirstOrDefault(i => (Color)i.Tag == color.Value);
      if (item == null)
        Items.Add(item = Swatch(color.Value, color.Value.ToString()));
      SelectedItem = item;
    }

    private static FrameworkElement Swatch(Color color, string name)
    {
      StackPanel sp = new StackPanel() { Orientation = Orientation.Horizontal, Tag = color };
      sp.Children.Add(new Rectangle() { Width = 24, Height = 12, Margin = new Thickness(0, 0, 4, 0), Fill = new SolidColorBrush(color), Stroke = System.Windows.Media.Brushes.Gray });
      sp.Children.Add(new TextBlock() { Text = name });
      return sp;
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
