/*
 * Holds the grid state of the details window: the row collection bound to the data grid, a fixed
 * set of reusable text columns, each bound by name to a property of the row object, and the list
 * of values along the path from the shown node upward. The other half of the class swaps these
 * same column instances in and out of the grid for each data type, so the header and cell styles
 * set on load stay attached across every redraw.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using UniversalDataV4;
using UniversalDataV4.Node;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesItems;
using System;
using System.Collections.Generic;

namespace UniversalStorageV4.Viewer
{
  public partial class ViewerDetailsWPF
  {
    /// <summary>
    /// Rows for the grid; ShowNode clears and refills it, while create and remove insert or delete
    /// single rows in place so the bound grid updates without a full redraw.
    /// </summary>
    public ObservableCollection<ItemToShow> dataToShow = new ObservableCollection<ItemToShow>();
    private DataGridTextColumn columnNumber = new DataGridTextColumn { Header = "...", MinWidth = 30, Binding = new System.Windows.Data.Binding("Number") };
    private DataGridTextColumn columnType = new DataGridTextColumn { Header = "Typ", MinWidth = 30, Binding = new System.Windows.Data.Binding("Type") };
    /// <summary>
    /// Shows the DateTime text but sorts by dateTimeNoStr, the same property ShowNode sorts
    /// non-patient lists by, so ordering does not follow the displayed string.
    /// </summary>
    private DataGridTextColumn columnDateTime = new DataGridTextColumn { Header = " Datum ", MinWidth = 100, Binding = new System.Windows.Data.Binding("DateTime"), SortMemberPath= "dateTimeNoStr" };
    private DataGridTextColumn columnName = new DataGridTextColumn { Header = " Jméno ", Binding = new System.Windows.Data.Binding("Name") };
    /// <summary>
    /// Same Name binding as columnName under a different header; ShowNode uses it for program,
    /// visit and measure lists.
    /// </summary>
    private DataGridTextColumn columnNameValue = new DataGridTextColumn { Header = " Název ", Binding = new System.Windows.Data.Binding("Name") };
    private DataGridTextColumn columnIdent = new DataGridTextColumn { Header = " Datum narození ", MinWidth = 100, Binding = new System.Windows.Data.Binding("Ident") };
    private DataGridTextColumn columnNote = new DataGridTextColumn { Header = " Poznámka ", Width = new DataGridLength(1, DataGridLengthUnitType.Star), Binding = new System.Windows.Data.Binding("Note"), };
    private DataGridTextColumn columnValue = new DataGridTextColumn { Header = " Hodnota ", Width = new DataGridLength(1, DataGridLengthUnitType.Star), Binding = new System.Windows.Data.Binding("Value"), };
    private DataGridTextColumn columnSubTaskName = new DataGridTextColumn { Header = " Typ ", Binding = new System.Windows.Data.Binding("SubTaskName") };
    /// <summary>
    /// Shows a row's item itself as text: the values a double-click lists straight into the grid.
    /// </summary>
    private DataGridTextColumn columnItem = new DataGridTextColumn { Header = " Hodnota ", Width = new DataGridLength(1, DataGridLengthUnitType.Star), Binding = new System.Windows.Data.Binding() };

    /// <summary>
    /// Values from the shown node up its parent chain, nearest the root first; ShowNode rebuilds it
    /// whenever the shown node has a value.
    /// </summary>
    private List<DataValueExtBase> cesta = new List<DataValueExtBase>();
  }
}
