/*
 * Builds a WPF table of bordered, auto-scaled text cells from a two-dimensional TableOneBlock
 * array indexed [column, row]. CreateEmptyTable allocates the cells, SetTextsDefaultToAll and
 * SetTexts fill them, and CreateVisibleTable builds nested Grids inside a thick outer Border.
 * SetTexts writes each cell's border, so it needs CreateVisibleTable to have run first. Text set
 * later still reaches the screen through TableOneBlock.Text. The static HeaderText array is shared
 * by all tables and is read only when the Header flag is passed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace XUtils.WPFTable
{
  public class WPFTableMain
  {

    [Flags]
    public enum EnumCreateFlags
    {
      None = 0,
      Header = 1,
    }

    public enum EnumTextsFlags
    {
      None = 0,
      Vertical = 1,
      Horizontal = 2,
      Header = 4,         // Bunka je nadpis
    }

    public static string[] HeaderText;

    public static TableOneBlock[,] CreateEmptyTable(int col, int row)
    {
      // The first index is the column; both loops fill every slot, so no cell is null.
      TableOneBlock[,] ret = new TableOneBlock[col, row];
      for (int j = 0; j < row; j++)
      {
        for (int i = 0; i < col; i++)
        {
          ret[i, j] = new TableOneBlock();
        }
      }
      return ret;
    }


    public static void SetTextsDefaultToAll(TableOneBlock[,] table, string textDefault)
    {
      foreach (var item in table)
      {
        item.Text = textDefault;
      }
    }

    /// <summary>
    /// Nastavi cast tabulky daty. Rozsah tabulky reguluje TableCol a TableRow
    /// </summary>
    /// <param name="dir">Smer nastaven textu v tabulce</param>
    /// <param name="col">Sloupec od kd nst. data</param>
    /// <param name="row">Radek od kdy nast data</param>
    /// <param name="texts">jenjednotlive prvky pole</param>
    public static void SetTexts(TableOneBlock[,] table, EnumTextsFlags dir, int col, int row, Color color, params string[] texts)
    {
      foreach (var item in texts)
      {
        // Example: Horizontal from (1,0) with three texts fills (1,0), (2,0) and (3,0). Horizontal
        // plus Vertical walks diagonally. With neither flag, each text overwrites the same cell,
        // so the last one stays. Stepping past the array throws IndexOutOfRangeException.
        table[col, row].Text = item;
        table[col, row].border.Background = XUtils.Graphics.Brushes.GetSolidColorBrush(color);
        if(dir.HasFlag(EnumTextsFlags.Header))
        {
          // TextFlags is read only when CreateVisibleTable builds the border, where Header gives
          // thickness 2 instead of 1.
          table[col, row].TextFlags = table[col, row].TextFlags | EnumTextsFlags.Header;
        }

        if (dir.HasFlag(EnumTextsFlags.Horizontal))
        {
          col++;
        }
        if (dir.HasFlag(EnumTextsFlags.Vertical))
        {
          row++;
        }
      }
    }

    public static Border CreateVisibleTable(TableOneBlock[,] table, EnumCreateFlags flags = EnumCreateFlags.None)
    {
      // Create grid ... for table
      Grid gridTable = new Grid();
      for (int i = 0; i < table.GetLength(0); i++)
      {
        gridTable.ColumnDefinitions.Add(new ColumnDefinition());
      }
      for (int i = 0; i < table.GetLength(1); i++)
      {
        // Equal star heights give every row the same share of the height.
        gridTable.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(100D, GridUnitType.Star) });
      }


      for (int j = 0; j < table.GetLength(1); j++)
      {
        for (int i = 0; i < table.GetLength(0); i++)
        {
          var item = table[i, j];
          // Null slots in arrays not made by CreateEmptyTable leave that grid cell empty.
          if (item != null)
          {
            // Textblock
            item.textBlock = new TextBlock() { Text = item.Text };

            // Border
            item.border = new Border()
            {
              BorderThickness = new Thickness((item.TextFlags.HasFlag(EnumTextsFlags.Header)) ? 2 : 1),
              BorderBrush = XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.Black),
              Child = new Viewbox() { Child = item.textBlock }
            };

            // Create grid only for table
            gridTable.Children.Add(item.border);
            Grid.SetColumn(item.border, i);
            Grid.SetRow(item.border, j);
          }
        }
      }

      // Create grid with viewbox... main
      Grid mainGrid = new Grid();
      if (flags.HasFlag(EnumCreateFlags.Header))
      {
        // HeaderText must be set when the Header flag is passed; blank entries add no row.
        foreach (var item in HeaderText)
        {
          if (!string.IsNullOrWhiteSpace(item))
          {
            mainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(10D, GridUnitType.Star) });

            TextBlock tb = new TextBlock() { Text = item, FontWeight = FontWeights.Bold };
            Viewbox vb = new Viewbox() { Child = tb, Margin = new Thickness(10, 5, 10, 5) };
            mainGrid.Children.Add(vb);
            Grid.SetRow(vb, mainGrid.RowDefinitions.Count - 1);
          }
        }
        // Each header line gets 10 star units and the table 90, so with two header lines the table
        // takes 90 of 110, about 82 percent of the height.
        mainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(90D, GridUnitType.Star) });

        mainGrid.Children.Add(gridTable);
        // Count - 1 places the table in the row just added, below all headers.
        Grid.SetRow(gridTable, mainGrid.RowDefinitions.Count - 1);
      }
      else
      {
        // Only table .... not header 
        mainGrid.Children.Add(gridTable);
      }

      Border ret = new Border()
      {
        Child = mainGrid,
        BorderThickness = new Thickness(4),
        BorderBrush = XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.Black)
      };


      return ret;
    }


  }
}
