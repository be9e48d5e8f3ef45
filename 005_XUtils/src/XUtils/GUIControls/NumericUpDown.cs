/*
 * Builds a number box in code: a text box spanning two grid rows, with up and down repeat buttons
 * stacked in a second column. The buttons, the Up and Down keys and committed text all go through
 * SetByUser, which stores the value and raises ValueChange. The Value setter only redisplays the
 * value.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace XUtils.GUIControls
{
  public delegate void DelegateValueChange(object sender, double value);

  /// <summary>
  /// Ciselne pole s tlacitky +/- (krok 1). ValueChange hlasi jen zmeny od uzivatele (tlacitka,
  /// zapsany text), ne nastaveni Value v kodu.
  /// </summary>
  public class NumericUpDown : UserControl
  {
    readonly TextBox textBox;
    double value;

    public event DelegateValueChange ValueChange;

    public NumericUpDown()
    {
      Grid grid = new Grid();
      grid.ColumnDefinitions.Add(new ColumnDefinition());
      grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
      grid.RowDefinitions.Add(new RowDefinition());
      grid.RowDefinitions.Add(new RowDefinition());
      textBox = new TextBox() { VerticalContentAlignment = VerticalAlignment.Center, HorizontalContentAlignment = HorizontalAlignment.Right, MinWidth = 40 };
      Grid.SetRowSpan(textBox, 2);
      RepeatButton up = new RepeatButton() { Content = "▲", FontSize = 7, Width = 16 };
      RepeatButton down = new RepeatButton() { Content = "▼", FontSize = 7, Width = 16 };
      Grid.SetColumn(up, 1);
      Grid.SetColumn(down, 1);
      Grid.SetRow(down, 1);
      grid.Children.Add(textBox);
      grid.Children.Add(up);
      grid.Children.Add(down);
      Content = grid;

      // RepeatButton keeps raising Click while it is held, so each repeat steps by one.
      up.Click += (s, e) => SetByUser(value + 1);
      down.Click += (s, e) => SetByUser(value - 1);
      textBox.LostFocus += (s, e) => TextToValue();
      textBox.KeyDown += (s, e) =>
      {
        if (e.Key == Key.Enter) { TextToValue(); }
        else if (e.Key == Key.Up) { SetByUser(value + 1); }
        else if (e.Key == Key.Down) { SetByUser(value - 1); }
      };
      ShowValue();
    }

    public double Value
    {
      get { return value; }
      set { this.value = value; ShowValue(); }
    }

    void ShowValue()
    {
      textBox.Text = value.ToString(CultureInfo.CurrentCulture);
    }

    void TextToValue()
    {
      double parsed;
      // The current culture is tried first, then the invariant one. With a comma decimal
      // separator, "2,5" parses on the first try and "2.5" on the second.
      if (double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed) || double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
      {
        if (parsed != value) { SetByUser(parsed); return; }
      }
      // Reached when parsing fails or the value is unchanged. The box is rewritten from the stored
      // value, which undoes invalid text without raising an event.
      ShowValue();
    }

    void SetByUser(double newValue)
    {
      Value = newValue;
      ValueChange?.Invoke(this, value);
    }
  }
}
