/*
 * A modal browser over a tree of data nodes, from which the caller gets back the rows the user
 * selects. On load it styles the grid and shows DataNodeRoot; ShowNode lists the children of a
 * node, picks columns from the data type of the first child with a value, filters by device name
 * and, for patients, by the first letter of the last name, then sorts, writes the path text and
 * decides whether selecting is allowed. Double-click descends to a child, lists info-group items
 * (Shift), opens a graph (Ctrl) or lists a simple value's items. Create, edit and remove must
 * first be armed by their checkboxes, and select returns DataNodeSelected with each node's
 * ancestors and closes with DialogResult true. The handlers share actualNode, nodes,
 * actualDataType, itemToShowSelected and nameSelection, which every ShowNode call resets or
 * reuses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using UniversalDataV4;
using UniversalDataV4.Constants;
using UniversalDataV4.Convert;
using UniversalDataV4.InfGroups;
using UniversalDataV4.Node;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesInfos;
using UniversalDataV4.ValuesItems;
using UniversalDataV4.Viewers;
using ViewersDatabase.InfoGroups;
using XUtils.Setup;
using EnumDataValueType = UniversalDataV4.Constants.ConstantTypes.EnumDataValueType;
using SpecialPatient = UniversalDataV4.Constants.ConstantItems.Patient;
using SpecialDevice = UniversalDataV4.Constants.ConstantItems.Device;

namespace UniversalStorageV4.Viewer
{
  public partial class ViewerDetailsWPF
  {
    /// <summary>
    /// Must be assigned before the window loads: WindowLoaded reads the font size and selection
    /// colors from it, and closing writes the font size back.
    /// </summary>
    public SetupWrapper<SetupGlobal> setupGlobal;
    /// <summary>
    /// A double-click will not open nodes of the MinLevel type; selection defaults to one device,
    /// and visit and measure levels are skipped while browsing.
    /// </summary>
    public ViewerDetailsWPF()
    {
      InitializeComponent();

      MaxLevel = DataNodeBase.EnumType.User;
      MinLevel = DataNodeBase.EnumType.Device;

      SelectLevel = Constants.EnumSelectLevelType.DeviceOne;
      HideVisitAndMeasureLevels = true;
    }

    public DataNodeBase DataNodeRoot { get; set; }
    public bool HideVisitAndMeasureLevels { get; set; }
    public DataNodeBase.EnumType MaxLevel { get; set; }
    public DataNodeBase.EnumType MinLevel { get; set; }
    public Constants.EnumSelectLevelType SelectLevel { get; set; }
    public string DeviceName { get; set; }
    public string[] DeviceNames { get; set; }
    public string DoctorActual { get; set; }
    public string HeaderText { get; set; }
    public bool ShowTaskTypeName { get; set; }
    public StorageDataValueInfo[] DataNodeSelected { get; set; }


    public enum EnParams
    {
      None,
      NoIdent
    }
    /// <summary>
    /// The default NoIdent keeps the Ident column out of patient lists; HasFlag works here because
    /// None is 0 and NoIdent is 1.
    /// </summary>
    public EnParams Prms = EnParams.NoIdent;

    private DataNodeBase actualNode;

    /// <summary>
    /// Running row number given to each new ItemToShow; ShowNode, CreateNewColumns and a
    /// double-click reset it to zero. Being static, it is shared by every instance of the window.
    /// </summary>
    private static int itemsCount;
    /// <summary>
    /// Data type of the first child of the shown node that has a value; it decides columns,
    /// filters, allowed actions and whether bSelect is enabled, and stays Unknown when no child has
    /// a value.
    /// </summary>
    private EnumDataValueType actualDataType;

    /// <summary>
    /// Last row selected in the grid, kept across redraws and sorts so ShowNode and
    /// SelectItemToShow can reselect it and scroll to it.
    /// </summary>
    private ItemToShow itemToShowSelected = null;

    // If node is patient => ident is date of birth
    private DataNodeBase[] nodes;

    // nodes by name 
    private NameSelection nameSelection = null;
    
    // Show all records even if device name is different
    private bool ShowAll { get; set; }

    /// <summary>
    /// Nastaveni okna pri startu
    /// </summary>
    private void WindowLoaded(object sender, RoutedEventArgs e)
    {
      ShowAll = false;

      // Narrow columns get centered bold headers; the wide value and note columns get bold headers
      // with default alignment.
      var styleColumnHeaderCenter = new Style(typeof(DataGridColumnHeader));
      styleColumnHeaderCenter.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
      styleColumnHeaderCenter.Setters.Add(new Setter(Control.FontWeightProperty, FontWeights.ExtraBold));
      columnNumber.HeaderStyle = columnType.HeaderStyle = columnDateTime.HeaderStyle = columnName.HeaderStyle = columnSubTaskName.HeaderStyle = columnNameValue.HeaderStyle = columnIdent.HeaderStyle = styleColumnHeaderCenter;

      var styleColumnHeader = new Style(typeof(DataGridColumnHeader));
      styleColumnHeader.Setters.Add(new Setter(Control.FontWeightProperty, FontWeights.ExtraBold));
      columnValue.HeaderStyle = columnNote.HeaderStyle = styleColumnHeader;

      var styleColumnItemsCenter = new Style(typeof(DataGridCell));
      styleColumnItemsCenter.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center));
      styleColumnItemsCenter.Setters.Add(new Setter(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
      styleColumnItemsCenter.Setters.Add(new Setter(Control.FontWeightProperty, FontWeights.Bold));
      columnNumber.CellStyle = columnType.CellStyle = columnDateTime.CellStyle = columnName.CellStyle = columnSubTaskName.CellStyle = columnNameValue.CellStyle = columnIdent.CellStyle = columnNote.CellStyle = styleColumnItemsCenter;
      
      var styleColumnItems = new Style(typeof(DataGridCell));
      styleColumnItems.Setters.Add(new Setter(Control.FontWeightProperty, FontWeights.Bold));
      // columnNote received the centered cell style just above; this later assignment replaces it,
      // so note and value cells are bold without centering.
      columnValue.CellStyle = columnNote.CellStyle = styleColumnItems;

      Title = "Datové úložiště " + (string.IsNullOrEmpty(HeaderText) ? "" : " - " + HeaderText) + " [ Uživatel: " + (string.IsNullOrEmpty(DoctorActual) ? "Nulovy" : DoctorActual) + " ]";
      // Replaced with empty only after the title is built, because bCreateClick stores
      // DoctorActual in a new patient's doctor list.
      if (DoctorActual == null) DoctorActual = string.Empty;

      dgViewDetails.SelectionChanged += (o, args) =>
        {
          itemToShowSelected = ((DataGrid)o).SelectedItem as ItemToShow;
        };
      // After a header click changes the sort, reselects and scrolls to the remembered row.
      dgViewDetails.Sorting += (o, args) => SelectItemToShow();

      dgViewDetails.ItemsSource = dataToShow;
      dgViewDetails.FontSize = setupGlobal.Items.SelectFontSize;
      // With a null sender neither size button matches, so this only copies the loaded font size
      // into the MyDataGridFontSize resource (size plus 5).
      bFontSetOnClick(null, null);
      this.SetConfig();

      ShowNode(DataNodeRoot);
    }

    /// <summary>
    /// Replaces the grid style with one whose system highlight brushes come from setup, so selected
    /// rows use the configured background and text colors.
    /// </summary>
    public void SetConfig()
    {
      // select color
      var styleDataGrid = new Style(typeof(DataGrid));
      styleDataGrid.Resources.Add(SystemColors.HighlightBrushKey, setupGlobal.Items.SelectBackColor.Brush);
      styleDataGrid.Resources.Add(SystemColors.HighlightTextBrushKey, setupGlobal.Items.SelectTextColor.Brush);
      dgViewDetails.Style = styleDataGrid;

    }

    /// <summary>
    /// Vystup hodnoty z tagu do okna na vystup - prekresleni okna
    /// </summary>
    private void OnValueShow(TextBox element, object dataValue)
    {
      // Tries extended data values first, then time span items, formatting both with NotNull and
      // the yyyy_mm_dd__hh_mm_ss format; any other object falls back to ToString.
      var ext = dataValue as DataValueExtBase;
      if (ext != null)
      {
        element.Text = ext.ToString(DataConvert.EnumOutType.NotNull, DataConvert.EnumStringFormat.yyyy_mm_dd__hh_mm_ss);
      }
      else
      {
        var ts = dataValue as ItemTimeSpanValueBase;
        if (ts != null)
        {
          element.Text = ts.ToString(DataConvert.EnumOutType.NotNull, DataConvert.EnumStringFormat.yyyy_mm_dd__hh_mm_ss);
        }
        else
        {
          element.Text = dataValue.ToString();
        }
      }
    }

    #region Show Node

    /// <summary>
    /// Zobrazeni nove hodnoty - aktualniho nodu, vypis na vystup, nastaveni vsech povolenych akci
    /// </summary>
    void ShowNode(DataNodeBase dataNode, bool reShow = false)
    {
      itemsCount = 0;
      actualNode = dataNode;
      // ItemsSource is unbound before Items is cleared, since Items cannot be cleared or filled
      // while a source is bound. With reShow true (letter buttons) the cached children, data type
      // and columns are kept and only the filter is reapplied; otherwise the children are read
      // again and the columns rebuilt.
      dgViewDetails.ItemsSource = null;
      dgViewDetails.Items.Clear(); // values listed straight into Items by a double-click
      dataToShow.Clear();

      // detekce uzlu pro vystup
      if (nodes == null || !reShow)
      {
        actualDataType = EnumDataValueType.Unknown;
        // Every list starts with type and date columns; the switch below appends the type-specific
        // ones.
        CreateNewColumns(columnType, columnDateTime);
        // With no node the grid stays empty and all actions are disarmed.
        if (actualNode == null)
        {
          EnableDisableAction(null, null);
          return;
        }
        // Cached here so a reShow can refilter without reading the children again.
        nodes = dataNode.GetChildren();
        if (nodes.Length > 0)
        {
          // Children without a value are skipped; if none has one, the type stays Unknown and the
          // method returns right after setting the letter-row height.
          for (int i = 0; i < nodes.Length; i++)
            if (nodes[i].Value != null)
            {
              actualDataType = nodes[i].Value.DataValueType;
              break;
            }
        }
        else
        {
          if (actualDataType != EnumDataValueType.Unknown &&
              actualDataType != EnumDataValueType.InfoPatient)
          {
            bBackClick(null, null);
          }
          
          EnableDisableAction(null, null);
          return;
        }


        
        // Re-evaluated after the new data type is known, which also disarms all three actions.
        EnableDisableAction(null, null);

        switch (actualDataType)
        {
          case EnumDataValueType.Programs:
          case EnumDataValueType.InfoMeasure:
          case EnumDataValueType.InfoVisit:
            dgViewDetails.Columns.Add(columnNameValue);
            if (ShowTaskTypeName)
              dgViewDetails.Columns.Add(columnSubTaskName);
            dgViewDetails.Columns.Add(columnNote);
            break;
          case EnumDataValueType.InfoPatient:
            dgViewDetails.Columns.Add(columnName);
            // Only the Ident column depends on Prms; the note column after it is always added.
            if(!Prms.HasFlag(EnParams.NoIdent))
              dgViewDetails.Columns.Add(columnIdent);
              dgViewDetails.Columns.Add(columnNote);
            break;
          default:
            dgViewDetails.Columns.Add(columnValue);
            break;
        }
      }

      // Row 1 holds the letter buttons: height 50 shows it only for patient lists with name
      // selection on, and 0 hides it.
      gGlobal.RowDefinitions[1].Height = new GridLength(actualDataType == EnumDataValueType.InfoPatient && setupGlobal.Items.NamesSelectionYes ? 50 : 0);
      if (actualDataType == EnumDataValueType.Unknown) return;
      if (actualDataType == EnumDataValueType.InfoPatient)
      {
        // vtvor tlacitka pro selekci jmeno
        gButLetters.Children.Clear();
        gButLetters.ColumnDefinitions.Clear();
        if (setupGlobal.Items.NamesSelectionYes)
        {
          // Letters per button, from setup.
          int stepping = setupGlobal.Items.NamesSelectionButChars;
          NameSelection ns = null;
          Button but = null;
          string name = string.Empty;
          // Splits A to Z into buttons of stepping letters each; the last button is cut to fit,
          // and if only Z would be left alone it is merged into the button before. With 5: A-E,
          // F-J, K-O, P-T, U-Z (at i=20, 20+5=25 so stepping becomes 6). With 4: A-D up to U-X,
          // then Y-Z (stepping cut to 2). With 1, one button per letter.
          for (int i = 0; i < 26;)
          {
            if (stepping == 1)
            {
              ns = new NameSelection() { from = (char)('A' + i), to = (char)('A' + i) };
              name = ns.from.ToString();
            }
            else
            {
              if (i + stepping - 1 >= 26)
              {
                stepping = 26 - i;
              }

              if (i + stepping == 25)
              {
                stepping += 1;
              }
              
              
              ns = new NameSelection() { from = (char)('A' + i), to = (char)('A' + i + stepping - 1) };
              name = ns.from.ToString()+ " - " + ns.to.ToString();
            }

            gButLetters.ColumnDefinitions.Add(new ColumnDefinition());
            but = new Button
            {
              Margin = new Thickness(2, 0, 2, 0), 
              HorizontalAlignment = HorizontalAlignment.Stretch,
              Tag = ns, 
              Content = new Viewbox(){
                Margin = new Thickness(0), 
                Child = new TextBlock(){Margin = new Thickness(0), Text = " " + name + " "}}
            };
            but.Click += this.NameSelectionOnClick;
            gButLetters.Children.Add(but);
            // Each button goes into the column just added for it.
            Grid.SetColumn(but, gButLetters.ColumnDefinitions.Count-1);

            i += stepping;
          }

          gButLetters.ColumnDefinitions.Add(new ColumnDefinition());
          but = new Button
          {
            Margin = new Thickness(2, 0, 2, 0),
            Content = new Viewbox() {Child = new TextBlock(){Text = " Vše "}}
          };
          // from and to both zero means no letter filter; the check in the listing loop skips
          // filtering when either bound is zero.
          but.Tag = new NameSelection() { from = (char)0, to = (char)0 };
          but.Click +=this.NameSelectionOnClick;
          gButLetters.Children.Add(but);
          Grid.SetColumn(but, gButLetters.ColumnDefinitions.Count-1);
          // The starting filter is the first letter button, or the all button when
          // NamesSelectionAll is set; afterwards the user's choice is kept while patient lists are
          // shown, and showing any other type resets it to null.
          if (nameSelection == null)
          {
            if (!setupGlobal.Items.NamesSelectionAll)
              nameSelection = (NameSelection)((Button)gButLetters.Children[0]).Tag;
            else
              nameSelection = (NameSelection)((Button)gButLetters.Children[gButLetters.Children.Count-1]).Tag;
          }
        }
      }
      else nameSelection = null;

      pbLoadProgress.Visibility = Visibility.Visible;
      pbLoadProgress.Minimum = 1;
      pbLoadProgress.Maximum = nodes.Length;

      // An empty Invoke at Background priority lets the dispatcher finish pending layout and
      // render work, so the progress bar appears before the long loop.
      Application.Current.Dispatcher.Invoke(delegate { }, System.Windows.Threading.DispatcherPriority.Background);

      // zobrazeni prvku
      int max = nodes.Length / 100 - 1;
      if (max < 0) max = 0;
      int kontrola = 0;
      int cyklus = 0;
      foreach (DataNodeBase node in nodes)
      {
        if (max == 0 || kontrola == 0)
        {
          cyklus += 1;
          pbLoadProgress.Value = cyklus;
          // Percentage shown in the path text box until the path replaces it; e.g. step 50 of 200
          // children gives "25%".
          tbStoragePath.Text = (pbLoadProgress.Value / pbLoadProgress.Maximum * 100).ToString("F0") + "%";
          Application.Current.Dispatcher.Invoke(delegate { }, System.Windows.Threading.DispatcherPriority.Background);
        }
        else
        {
          if (kontrola++ > max)
            kontrola = 0;
        }

        DataValueExtBase ext = node.Value;
        if (ext != null)
          if (ShowAll || ext.DataType != EnumDataValueType.RsProgram || (string.IsNullOrWhiteSpace(DeviceName) || DeviceName == ext.Name) && (DeviceNames == null || DeviceNames.Length == 0 || DeviceNames.Contains(ext.Name)))
          {
            // Patient letter filter: the last name from the Basic group, without diacritics and
            // commas, is judged by its uppercased first character; rows outside from..to are
            // skipped, and a blank last name always passes.
            if (actualDataType == EnumDataValueType.InfoPatient && setupGlobal.Items.NamesSelectionYes && nameSelection.from != 0 && nameSelection.to != 0)
            {
              InfoGroup inf = ((DataValueInfoPatient)ext).InfoGroups.Get(SpecialPatient.InfoGroups.Basic);
              string name = string.Empty;
              name += Opravy.GetNameLast(inf);
              name = RemoveDiacritism(name);
              if (!string.IsNullOrWhiteSpace(name))
              {
                char ch = Char.ToUpper(name[0]);
                if(ch < nameSelection.from || nameSelection.to < ch)
                  continue;
              }
            }
            // Links the value back to its node; double-click, edit, remove and select all read the
            // node from this Tag.
            ext.Tag = node;
            dataToShow.Add(new ItemToShow { Number = itemsCount++, data = ext } );
          }
      }
      // Rebound only after the loop, so the grid does not react to each added row.
      dgViewDetails.ItemsSource = dataToShow;
      pbLoadProgress.Visibility = Visibility.Collapsed;

      // Patients sort by name, everything else by the sort property of the date column.
      if (actualDataType == EnumDataValueType.InfoPatient)
        this.SortItemToShow("Name");
      else
        this.SortItemToShow("dateTimeNoStr");

      // A list with a single row selects it automatically.
      if (dataToShow.Count == 1)
        itemToShowSelected = dataToShow[0];

      if (itemToShowSelected != null)
      {
        dgViewDetails.SelectedItem = itemToShowSelected;
        dgViewDetails.Focus();
      }

      // sestaveni cesty pro vystup
      if (actualNode.Value != null)
      {
        // The walk goes up from the shown node and stops at the first node without a value or
        // without a parent, so the root itself never appears in the path.
        cesta.Clear();
        cesta.Insert(0, actualNode.Value);
        var sb = new StringBuilder();
        DataNodeBase node = actualNode;
        string type = string.Empty;
        while (node.Value != null && node.Parent != null)
        {
          if (node.Value.DataType == EnumDataValueType.Patient)
            type = "Pacient";
          if (node.Value.DataType == EnumDataValueType.Visit)
            type = "Návštěva";
          if (node.Value.DataType == EnumDataValueType.Measure)
            type = "Měření";
          if (node.Value.DataType == EnumDataValueType.RsProgram)
            type = "Program";
          if (node.Value.DataType == EnumDataValueType.Set)
            type = "Set";
          if (node.Value.DataType == EnumDataValueType.List)
            type = "List";

          if (node.Value != null) cesta.Insert(0, node.Value);

          bool save = true;
          // With hidden levels, visit and measure nodes are left out of the path text but still go
          // into cesta.
          if (HideVisitAndMeasureLevels)
          {
            if (node.Value.DataType == EnumDataValueType.Visit) save = false;
            if (node.Value.DataType == EnumDataValueType.Measure) save = false;
          }
          if (save)
          {
            // Each level is prepended as " -> [type] name", e.g. patient A above program B gives "
            // -> [Pacient] A -> [Program] B"; the leading four-character arrow is cut off below.
            sb.Insert(0,
              (string.IsNullOrWhiteSpace(node.Value.Name) ? "..." : node.Value.Name))
              .Insert(0, "[" + type + "] ")
              .Insert(0, " -> ");
          }

          node = node.Parent;
        }

        if (sb.Length > 4)
          sb.Remove(0, 4);

        tbStoragePath.Text = sb.ToString();
      }

      // je mozne oznacit?
      bSelect.IsEnabled = false;
      // Selecting is allowed only on the level SelectLevel targets: program lists need a device
      // flag, patient lists a patient flag, and any other list needs SelectLevel to be All.
      if (nodes != null && nodes.Length > 0)
      {
        switch (actualDataType)
        {
          case EnumDataValueType.Programs:
            bSelect.IsEnabled = (SelectLevel & Constants.EnumSelectLevelType.DeviceOne) != 0 || (SelectLevel & Constants.EnumSelectLevelType.DeviceMany) != 0;
            break;
          case EnumDataValueType.InfoPatient:
            bSelect.IsEnabled = (SelectLevel & Constants.EnumSelectLevelType.PatientOne) != 0 || (SelectLevel & Constants.EnumSelectLevelType.PatientMany) != 0;
            break;
          default:
            bSelect.IsEnabled = SelectLevel == Constants.EnumSelectLevelType.All;
            break;
        }
      }
    }

    private void SortItemToShow(string itemName)
    {
      // The default view is the one the grid displays, so sorting it reorders the grid;
      // ItemsSource must be set first.
      var dw = System.Windows.Data.CollectionViewSource.GetDefaultView(dgViewDetails.ItemsSource);
      dw.SortDescriptions.Clear();
      dw.SortDescriptions.Add(new SortDescription(itemName, ListSortDirection.Ascending));
      dw.Refresh();

      this.SelectItemToShow();
    }

    private void SelectItemToShow()
    {
      // Scrolling as well as selecting keeps the remembered row visible after a resort moves it.
      if (itemToShowSelected != null)
      {
        dgViewDetails.SelectedItem = itemToShowSelected;
        dgViewDetails.Focus();
        dgViewDetails.ScrollIntoView(itemToShowSelected);
      }
    }

    /// <summary>
    /// Udalost duble clicknuti mysi na datagrid
    /// - nalezeni vybrane hodnoty
    /// - cte tag vybrane hodnoty a rozhodne o tom co se stane dal:
    ///     - nacte se uzel, uzel se zobrazi + aktualni prikazy
    ///     - nacte se data, data se zobrazi v okne graphview s posibolnosti zmenit typ grafu
    /// - spolupracuje s metodou ShowNode
    /// </summary>
    private void dgViewDetailsMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // bGoClick calls this with null arguments, so only the current selection and the held
      // modifier keys matter.
      itemsCount = 0;
      EnableDisableAction(null, null);

      // Shift lists every item of every info group of the selected row, grouped by a Tag text
      // holding the group name and item count; this overwrites each item's Tag.
      if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
      {
        if (dgViewDetails.SelectedItem == null) return; // select item not set
        var itemToShow = dgViewDetails.SelectedItem as ItemToShow;
        if (itemToShow == null) return;
        var dataValueHigh = itemToShow.data as DataValueInfoHighBase;
        if (dataValueHigh == null) return;

        CreateNewColumns(columnType, columnNameValue, columnValue);

        var items = new List<DataValueExtBase>();
        foreach (var group in dataValueHigh.InfoGroups.GetAll())
        {
          foreach (DataValueExtBase item in ((DataValueHighBase)group).ItemsAllBase)
          {
            item.Tag = "GroupName: " + group.Name + " (Items = " + group.Items.Count + ")";
            items.Add(item);
          }
        }

        // The grouped view replaces dataToShow as the source until the next ShowNode.
        var cv = new ListCollectionView(items);
        cv.GroupDescriptions.Add(new PropertyGroupDescription("Tag"));

        dgViewDetails.ItemsSource = null;
        dgViewDetails.ItemsSource = cv;
      }
      else if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
      {
        if (dgViewDetails.SelectedItem == null) return; // select item not set
        var itemToShow = dgViewDetails.SelectedItem as ItemToShow;
        if (itemToShow == null) return;
        var dataValueHigh = itemToShow.data as DataValueInfoHighBase;
        if (dataValueHigh != null)
        {
          // is Info*
          DataNodeBase node = dataValueHigh.Tag as DataNodeBase;
          if (node == null) return;

          // Ctrl loads the row's node and shows its value in the graph window.
          node.Load();
          GraphData.Show(node.Value);
        }
      }
      else
      {
        if (dgViewDetails.SelectedItem == null) return; // select item not set
        var itemToShow = dgViewDetails.SelectedItem as ItemToShow;
        if (itemToShow == null) return;
        var dataValueHigh = itemToShow.data as DataValueInfoHighBase;
        if (dataValueHigh != null)
        {// is Info*
          var node = dataValueHigh.Tag as DataNodeBase;
          if (node == null) return;

          // Nodes of the MinLevel type are not opened.
          if (node.Type == MinLevel)
            return;

          // With hidden levels, opening a patient follows first children down to the first Measure
          // node; if that chain breaks with an exception, the record is reported as damaged and
          // the patient's parent is shown instead.
          if (HideVisitAndMeasureLevels)
            if (node.Value.DataType == EnumDataValueType.Patient)
            {
              var backupNode = node;
              try
              {
                while (node.Value.DataType != EnumDataValueType.Measure)
                  node = node.GetChildren()[0];
              }
              catch
              {
                MessageBox.Show("Tento záznam je poškozený!", "!!! Chyba !!!");
                node = backupNode.Parent;
              }
            }

          ShowNode(node);
        }
        else
        {// is Simple*
          DataValueExtBase value = itemToShow.data;
          if (value == null) return;

          // The general viewer is tried first; the switch below runs only when it reports it did
          // not show the value.
          if (ViewerDataBase.View(value, false)) return; // pokus o univerzalni viewer

          // The listed values go straight into Items, so each case first unbinds the grid from
          // dataToShow (Items cannot be added to while ItemsSource is set).
          EnumDataValueType type = value.DataType;
          switch (type)
          {
            case EnumDataValueType.StringList:
              {
                CreateNewColumns(columnItem); dgViewDetails.ItemsSource = null;
                string str = null;
                var list = ((DataValueListBase)value);
                for (int i = 0; i < list.ValueCount; i++)
                {
                  // A value that fails to convert still gets a row, showing an error text, so row
                  // positions match value indexes.
                  if (list.ValueToString(i, out str, DataConvert.EnumStringFormat.yyyy_mm_dd__hh_mm_ss))
                    dgViewDetails.Items.Add(str);
                  else
                    dgViewDetails.Items.Add("!!! Chybna hodnota !!!");
                }
              }
              break;
            case EnumDataValueType.Presion:
            case EnumDataValueType.Oximetry:
            case EnumDataValueType.Holter:
              {
                CreateNewColumns(columnItem); dgViewDetails.ItemsSource = null;
                var dataitem = (DataValueItemsAnyValueBase)value;
                ItemAnyValueBase item = null;
                // Only values that convert are added; the rows are item objects shown through
                // columnItem's empty binding.
                for (int i = 0; i < dataitem.ValueCount; i++)
                  if (dataitem.ValueToBase(i, out item))
                    dgViewDetails.Items.Add(item);
              }
              break;
            case EnumDataValueType.GsAcc:
              {
                CreateNewColumns(columnItem); dgViewDetails.ItemsSource = null;
                var dataitem = (DataValueItemsAnyValueBase)value;
                ItemAnyValueBase item = null;
                for (int i = 0; i < dataitem.ValueCount; i++)
                  if (dataitem.ValueToBase(i, out item))
                    dgViewDetails.Items.Add(item);
              }
              break;
          }
        }
      }
    }

    /// <summary>
    /// Vytvoreni novych sloupcu
    /// </summary>
    void CreateNewColumns(params DataGridColumn[] colums)
    {
      // Restarts row numbering because every column change goes with a refill.
      itemsCount = 0;
      dgViewDetails.Columns.Clear();
      foreach (var colum in colums)
        dgViewDetails.Columns.Add(colum);
    }

    #endregion Show Node

    #region Click Methods

    /// <summary>
    /// Povoleni/zakazani jednotlivych akci
    /// </summary>
    private void EnableDisableAction(object sender, RoutedEventArgs e)
    {
      // Each action button is armed only through its own checkbox: a click on one checkbox
      // re-evaluates all three and unchecks the others, and a null sender unchecks all and
      // disables the buttons. Create is offered on patient lists or an unknown type, edit on
      // patient or program lists, remove anywhere.
      string name = null;
      var state = false;
      if (sender != null)
      {
        name = ((CheckBox)sender).Name;
        state = (bool)((CheckBox)sender).IsChecked;
      }

      cbCreateEnable.IsEnabled = actualDataType == EnumDataValueType.InfoPatient || actualDataType == EnumDataValueType.Unknown;
      cbCreateEnable.IsChecked = bCreate.IsEnabled = name == "cbCreateEnable" && state == true && (actualDataType == EnumDataValueType.InfoPatient || actualDataType == EnumDataValueType.Unknown);

      cbEditEnable.IsEnabled = actualDataType == EnumDataValueType.InfoPatient || actualDataType == EnumDataValueType.Programs;
      cbEditEnable.IsChecked = bEdit.IsEnabled = name == "cbEditEnable" && state == true && (actualDataType == EnumDataValueType.InfoPatient || actualDataType == EnumDataValueType.Programs);

      cbRemoveEnable.IsChecked = bRemove.IsEnabled = name == "cbRemoveEnable" && state == true;
    }

    void bBackClick(object sender, RoutedEventArgs e)
    {
      if (actualNode == null) return;
      // With hidden levels, back from a measure jumps to the topmost ancestor, since the skipped
      // visit and patient levels have no list of their own; otherwise it goes up one level.
      if (HideVisitAndMeasureLevels && actualNode.Value.DataType == EnumDataValueType.Measure)
      {
        while (actualNode.Parent != null)
          actualNode = actualNode.Parent;
      }
      else
        if (actualNode.Parent != null) actualNode = actualNode.Parent;
      ShowNode(actualNode);
    }

    void bGoClick(object sender, RoutedEventArgs e)
    {
      // Needs exactly one selected row; the double-click handler then does the work.
      if (dgViewDetails.SelectedItems.Count != 1)
      {
        MessageBox.Show("Před touto akci je potřeba označit nějakou položku!", "Chyba vyberu");
        return;
      }
      dgViewDetailsMouseDoubleClick(null, null);
    }

    void bCreateClick(object sender, RoutedEventArgs e)
    {
      // Creates a child of the shown node by its type: under a User a new patient with empty basic
      // items and the current doctor; under a patient a visit; under a visit a measure.
      switch (actualNode.Value.DataType)
      {
        case EnumDataValueType.User:
          // vytvoreni noveho pacienta
          var newPatient = new DataValueInfoPatient("Patient")
          {
            DateTime = DateTime.Now
          };
          var groupBasic = newPatient.InfoGroups.Add(SpecialPatient.InfoGroups.Basic);
          groupBasic.Items.Add<DataValuePrimitiveString>(SpecialPatient.InfoGroups.BasicItems.NameFirst);
          groupBasic.Items.Add<DataValuePrimitiveString>(SpecialPatient.InfoGroups.BasicItems.NameLast);
          groupBasic.Items.Add<DataValuePrimitiveString>(SpecialPatient.InfoGroups.BasicItems.Ident);
          groupBasic.Items.Add<DataValuePrimitiveString>(SpecialPatient.InfoGroups.BasicItems.Note);
          newPatient.InfoGroups.Add(SpecialPatient.InfoGroups.Doctor).Items.Add(new DataValueListString(SpecialPatient.InfoGroups.DoctorItems.Names, new[] { DoctorActual }));
          var newNode = actualNode.AddChild(newPatient);
          // The visit and measure are added so that opening the patient in hidden-level mode finds
          // a Measure node.
          if (HideVisitAndMeasureLevels)
          {
            newNode.AddChild(new DataValueInfoVisit("Visit")).AddChild(new DataValueInfoMeasure("Measure"));
          }
          newPatient.Tag = newNode;
          itemToShowSelected = new ItemToShow(){data=newPatient};
          dataToShow.Insert(0, itemToShowSelected);

          // When the new row is the only one, the root is redrawn so the patient columns are set
          // up; otherwise the row is just sorted into place.
          if(dataToShow.Count == 1)
            ShowNode(DataNodeRoot);
          else
            this.SortItemToShow("Name");


          break;
        case EnumDataValueType.InfoPatient:
          actualNode.AddChild(new DataValueInfoVisit("Visit"));
          break;
        case EnumDataValueType.InfoVisit:
          actualNode.AddChild(new DataValueInfoMeasure("Measure"));
          break;
      }

      cbCreateEnable.IsChecked = false;
    }

    void bEditClick(object sender, RoutedEventArgs e)
    {
      if (dgViewDetails.SelectedItems.Count != 1)
      {
        MessageBox.Show("Zobrazit podrobnosti / editovat lze pouze jednu polozku", "Chyba vyberu");
        return;
      }

      itemToShowSelected = dgViewDetails.SelectedItem as ItemToShow;
      if (itemToShowSelected == null) return;

      // The row's Tag holds its node, set when ShowNode listed it.
      var node = (DataNodeBase)itemToShowSelected.data.Tag;
      if (!node.Value.IsInfoItem)
      {
        MessageBox.Show("Zobrazit podrobnosti / editovat lze pouze polozku obsahujici informace", "Chyba vyberu");
        return;
      }
      var info = (DataValueInfoHighBase)node.Value;

      switch (node.Type)
      {
        case DataNodeBase.EnumType.User:
          // GetOrCreate makes sure the expected basic items exist before the info-group viewer
          // opens; other node types leave the method without showing anything.
          info.InfoGroups.GetOrCreate(SpecialPatient.InfoGroups.Basic).Items.GetOrCreate<DataValuePrimitiveString>(SpecialPatient.InfoGroups.BasicItems.NameFirst);
          info.InfoGroups.GetOrCreate(SpecialPatient.InfoGroups.Basic).Items.GetOrCreate<DataValuePrimitiveString>(SpecialPatient.InfoGroups.BasicItems.NameLast);
          info.InfoGroups.GetOrCreate(SpecialPatient.InfoGroups.Basic).Items.GetOrCreate<DataValuePrimitiveString>(SpecialPatient.InfoGroups.BasicItems.Ident);
          info.InfoGroups.GetOrCreate(SpecialPatient.InfoGroups.Basic).Items.GetOrCreate<DataValuePrimitiveString>(SpecialPatient.InfoGroups.BasicItems.Note);
          break;
        case DataNodeBase.EnumType.Device:
          info.InfoGroups.GetOrCreate(SpecialDevice.InfoGroups.Basic).Items.GetOrCreate<DataValuePrimitiveString>(SpecialDevice.InfoGroups.BasicItems.Note);
          break;
        default:
          return;
      }

      ViewerInfoGroups.Show(info.DataValueType, "Údaje pacienta", ViewerInfoGroups.EnParams.ReadOnly, info.InfoGroups.GetAll());

      switch (node.Type)
      {
        case DataNodeBase.EnumType.User:
          info.Name = null;
          break;
        case DataNodeBase.EnumType.Visit:
          info.Name = null;
          break;
        case DataNodeBase.EnumType.Measure:
          info.Name = null;
          break;
      }

      // Stores the node's value after the viewer closes; the row is then told its properties
      // changed and the list resorted by name.
      node.Update();
     

      if (itemToShowSelected != null)
        itemToShowSelected.OnPropertyChanged();
      SortItemToShow("Name");

      cbEditEnable.IsChecked = false;
    }

    void bRemoveClick(object sender, RoutedEventArgs e)
    {
      if (dgViewDetails.SelectedItems.Count != 1)
      {
        MessageBox.Show("Není označena / vybrána žádná položka!", "!!! Chyba vyberu !!!");
        return;
      }
      if (MessageBox.Show("Opravdu chcete vymazat oznacene zaznamy", "Vymazani zaznamu", MessageBoxButton.YesNo) !=
          MessageBoxResult.Yes) return;

      var item = dgViewDetails.SelectedItem as ItemToShow;
      if (item == null) return;
      // The row leaves the grid first, then its node is removed from the shown node.
      dataToShow.Remove(item);
      var data = item.data;
      actualNode.RemoveChild((DataNodeBase)data.Tag);

      cbRemoveEnable.IsChecked = false;
    }

    void bSelectClick(object sender, RoutedEventArgs e)
    {
      if (!dgViewDetails.SelectedItems.OfType<ItemToShow>().Any())
      {
        MessageBox.Show("Pred stiskem OK musi byt vybrana nejaka polozka!", "Chyba vyberu");
        return;
      }
      var selectedList = new List<StorageDataValueInfo>();
      foreach (ItemToShow item in dgViewDetails.SelectedItems.OfType<ItemToShow>())
      {
        // Each selected row yields an info object with its node plus every ancestor up to the
        // root; an ancestor that throws is skipped because n has already moved up.
        var node = (DataNodeBase)item.data.Tag;
        var info = new StorageDataValueInfo(node.Value, node);
        
        // pridani cesty
        DataNodeBase n = node;
        while (n.Parent != null)
        {
          try
          {
            n = n.Parent;
            info.AddPath(new StorageDataValue(n.Value, n));
          }
          catch { }
        }
        // The last path entry added, the topmost ancestor, is dropped.
        if(info.path.Count>0)info.path.RemoveAt(info.path.Count-1);
        
        selectedList.Add(info);
      }
      DataNodeSelected = selectedList.ToArray();
      // Setting DialogResult closes a window opened with ShowDialog and returns true to the
      // caller.
      DialogResult = true;
    }

    private void ShowAllOnCheckChange(object sender, RoutedEventArgs e)
    {
      // IsChecked is nullable, so a null state counts as off.
      ShowAll = cbShowAll.IsChecked != null && (bool) cbShowAll.IsChecked;
      ShowNode(actualNode);
    }

    private void bFontSetOnClick(object sender, RoutedEventArgs e)
    {
      // Sizes change in steps of 2, shrinking only above 10 and growing only below 50; the int
      // cast drops any fraction first, so 13.5 goes to 11.
      if(sender == bFontMinus && dgViewDetails.FontSize > 10){
        dgViewDetails.FontSize = (int) dgViewDetails.FontSize - 2;
      }
      if(sender == bFontPlus && dgViewDetails.FontSize < 50)
      {
        dgViewDetails.FontSize = (int) dgViewDetails.FontSize + 2;
      }
      // Row height or header sizing elsewhere can follow this resource, kept 5 above the grid font
      // size.
      this.Resources["MyDataGridFontSize"]=dgViewDetails.FontSize+5;
    }

    private void NameSelectionOnClick(object sender, RoutedEventArgs e)
    {
      // The button's Tag holds its letter range; the redraw reuses the cached children.
      nameSelection = (NameSelection)((Button) sender).Tag;
      
      ShowNode(DataNodeRoot, true);
    }

    #endregion Click Methods

    /// <summary>
    /// Ulozi konfiguraci na urizeni
    /// </summary>
    private void WindowClosing(object sender, CancelEventArgs e)
    {
      // Compared as integers, so a change only in the fractional part is not saved.
      if ((int) dgViewDetails.FontSize != (int) setupGlobal.Items.SelectFontSize)
      {
        setupGlobal.Items.SelectFontSize = dgViewDetails.FontSize;
        setupGlobal.Save();
      }
      
    }
    
    private static string RemoveDiacritism(string text)
    {
      // Form D splits accented letters into base letter plus non-spacing marks, which are dropped;
      // commas are removed too, e.g. "Šťá," becomes "Sta", and the result is recomposed with Form
      // C.
      string val = text.Normalize(NormalizationForm.FormD);
      var newText = new StringBuilder();
      foreach (char c in val)
        if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark)
          newText.Append(c);

      newText.Replace(",", "");
      return newText.ToString().Normalize(NormalizationForm.FormC);
    }
  }
}
