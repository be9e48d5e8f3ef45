using System.Windows;
using System.Windows.Controls;
using XUtils.Delegates;

namespace XUtils.Controls
{
  /// <summary>
  /// Parametry plneni prvku
  /// </summary>
  public enum EnParams { Usual }

  /// <summary>
  /// Prenos hodnot mezi daty a prvky GUI
  /// </summary>
  public static class ItemToFromControl
  {
    /// <summary>
    /// Naplni ComboBox hodnotami vyctu T (text z text(), jinak nazev hodnoty) a vybere selected
    /// </summary>
    public static void ToComboBoxEnum<T>(this ComboBox cb, T selected, DelegatesUniversal.DelegateUniversalGenerToString<T> text = null, object unknown = null, EnParams p = EnParams.Usual)
    {
      cb.Items.Clear();
      foreach (T value in System.Enum.GetValues(typeof(T)))
      {
        string caption = text != null ? text(value) : null;
        ComboBoxItem item = new ComboBoxItem() { Content = caption ?? value.ToString(), Tag = value };
        cb.Items.Add(item);
        if (value.Equals(selected)) { cb.SelectedItem = item; }
      }
    }

    /// <summary>
    /// Vybrana hodnota (default(T) kdyz neni vybrano nic)
    /// </summary>
    public static T FromComboBoxAny<T>(this ComboBox cb)
    {
      object selected = cb.SelectedItem is ComboBoxItem ? ((ComboBoxItem)cb.SelectedItem).Tag : cb.SelectedItem;
      return selected is T ? (T)selected : default(T);
    }
  }

  /// <summary>
  /// Rozsireni pro Grid
  /// </summary>
  public static class GridExtensions
  {
    public static void AddRows(this Grid grid, int count)
    {
      for (int i = 0; i < count; i++) { grid.RowDefinitions.Add(new RowDefinition()); }
    }

    public static void AddColumns(this Grid grid, int count)
    {
      for (int i = 0; i < count; i++) { grid.ColumnDefinitions.Add(new ColumnDefinition()); }
    }

    /// <summary>
    /// Vlozi prvek do bunky; rozpeti 0 ... bez rozpeti
    /// </summary>
    public static void AddItem(this Grid grid, UIElement element, int row, int column, int rowSpan, int columnSpan)
    {
      Grid.SetRow(element, row);
      Grid.SetColumn(element, column);
      if (rowSpan > 0) { Grid.SetRowSpan(element, rowSpan); }
      if (columnSpan > 0) { Grid.SetColumnSpan(element, columnSpan); }
      grid.Children.Add(element);
    }
  }
}
