/*
 * Shows a read-only two-column table of the current user's registration and validity details
 * inside a task screen. TaskOnCreate registers the task description, the control buttons and an
 * empty DataGrid. TaskOnInit styles that grid and calls DataToDatGrid, which rebuilds the columns
 * and the polozky list from the framework's supervision info and the static user info.
 * TaskOnLevelChange only rescales the font and rebinds the same list, so the values are read once
 * per init and not on level changes. A row whose value cannot be computed shows a fixed fallback
 * text instead of failing the whole table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using XUtils.Collections;
using XUtils.Enums;
using XUtils.Graphics;
using XUtils.Infos;
using XUtils.Security;
using WControls = System.Windows.Controls;
using WMedia = System.Windows.Media;
using WInput = System.Windows.Input;
using Wu = System.Windows;
using WControl = System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using static XUtils.Infos.InfoUserStatic;
using System.Windows.Controls;

namespace FrameworkClasses.Tasks.TaskValidity
{
  public class TaskValidityMain : TaskClassBase<TaskSetupBase, TaskParamsBase>
  {
    public static TaskEntry[] TaskEntries = new TaskEntry[]{
    new TaskEntry{ pictureName = "0Images/Check", defaultBackground = true },
    };

    public const string TaskInternalName = "Validity";


    protected override void TaskOnCreate()
    {
      TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
      // The creation date is parsed from a fixed literal whose separators are quoted, so the parse
      // does not rely on culture-specific date separators.
      TaskDescItemAdd(EnumTaskDescItem.Created, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
      TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1,0,0,0));
      InfoItemsDefault = TaskConstants.EnumInfoItemDefault.State;
      ControlButtonsSet(EnumNumber.First, new[] { "LevelMinus", "LevelPlus", "Info", "Back" });
      // The grid is created here and later fetched by casting
      // taskGUIItems[EnumNumber.First].control, so the other methods depend on this slot holding a
      // DataGrid.
      taskGUIItems[EnumNumber.First] = new TaskGUIItem { number = EnumNumber.First, guiItem = EnumGUIItem.ControlUser, control = new WControls.DataGrid() };
    }


    protected override void TaskOnInit()
    {
      infoItemTextGlobal.Value = GetTextLanguage("HeaderInfo1");
      infoItemLevel.Value = 5;
      WControl.DataGrid dgControl = (WControl.DataGrid)taskGUIItems[EnumNumber.First].control;
      // Font size scales with the level, 5 points per level, so level 5 gives 25.
      dgControl.FontSize = (double)infoItemLevel.Value * 5.0;
      dgControl.AutoGenerateColumns = false;
      dgControl.IsReadOnly = true;
      dgControl.HeadersVisibility = WControls.DataGridHeadersVisibility.Column;
      dgControl.Margin = new Wu.Thickness(20,20,20,20);
      dgControl.BorderThickness = new Wu.Thickness(5);
      dgControl.BorderBrush = Brushes.GetSolidColorBrush(WMedia.Colors.Blue);
      DataToDatGrid();
    }
    protected override void TaskOnLevelChange(TaskConstants.EnumLevelChange action)
    {
      WControl.DataGrid dgControl = (WControl.DataGrid)taskGUIItems[EnumNumber.First].control;
      // The same 5 per level as at init; this also runs right after TaskOnInit.
      dgControl.FontSize = (double)infoItemLevel.Value * 5.0;
      // Setting the source to null first makes the grid drop and regenerate its rows, even though
      // the same list instance is assigned back.
      dgControl.ItemsSource = null;
      dgControl.ItemsSource = polozky;
    }





    /// <summary>
    /// Row objects bound to the grid; DataToDatGrid clears and refills this one instance, so the
    /// grid keeps referring to the same list.
    /// </summary>
    private List<DataGridPolozka> polozky = new List<DataGridPolozka>();

    private void DataToDatGrid()
    {
      WControl.DataGrid dgControl = (WControl.DataGrid)taskGUIItems[EnumNumber.First].control;
      dgControl.ItemsSource = null;
      string textNone = "Neuvedeno / Nedefinováno";
      // Columns are cleared before being added, so a repeated call does not duplicate the two
      // columns.
      dgControl.Columns.Clear();
      string[] itemsHeader = new string[] { "HName", "HValue" };
      string[] itemsRow = new string[]{"RName", "RContact", "RAddress", "RArea", "RLocation", "RUserIdent", "RUserPswd",
      "RType", "RApp", "RValidTo", "RValidDays", "RExtra", "RExperm", "RStatus"};
      WControl.DataGridTextColumn column;
      foreach (string hnameIn in itemsHeader)
      {
        column = new WControl.DataGridTextColumn();
        column.Header = GetTextLanguage(hnameIn);
        // Each header key doubles as the binding path, so these names must match the
        // DataGridPolozka properties HName and HValue.
        column.Binding = new Binding(hnameIn);
        // Only the value column gets a star width, so it takes the remaining horizontal space.
        if (hnameIn == "HValue")
          column.Width = new WControl.DataGridLength(100, WControl.DataGridLengthUnitType.Star);
        dgControl.Columns.Add(column);
      }

      polozky.Clear();
      foreach (string rnameIn in itemsRow)
      {
        DataGridPolozka dategridItem = new DataGridPolozka();
        dategridItem.HName = "   " + GetTextLanguage(rnameIn) + "   ";
        dategridItem.HValue = "---";
        // The row is added before the lookup, so a row whose value throws still appears, showing
        // the fallback text.
        polozky.Add(dategridItem);
        try
        {
          string hvalue = "---";
          // Each row key is matched against itemsRow by position, so reordering the array changes
          // which source fills which row.
          if (rnameIn == itemsRow[0])
            hvalue = iFramework.SupVisionInfo.Name;
          if (rnameIn == itemsRow[1])
            hvalue = iFramework.SupVisionInfo.Contact;
          if (rnameIn == itemsRow[2])
            hvalue = iFramework.SupVisionInfo.Address;
          if (rnameIn == itemsRow[3])
            hvalue = InfoUserStatic.Info.TargetArea;
          if (rnameIn == itemsRow[4])
            hvalue = InfoUserStatic.Info.TargetLocation;
          if (rnameIn == itemsRow[5])
            hvalue = Info.Ident;
          if (rnameIn == itemsRow[6])
            hvalue = Info.Psw;
          if (rnameIn == itemsRow[7])
            hvalue = Enum01.EnumToString(Info.UserType, textkey => LanguagesTexts.texts.GetText("FWUserType" + textkey.ToString()));
          if (rnameIn == itemsRow[8])
          {
            // Uses the third character of the filtered password: 'Z' shows the all-applications
            // text with a dash, and any other character is shown in brackets. A result shorter
            // than three characters throws and falls through to the catch.
            char appChar = UserIdentAndPsw.GetOnlyValidItems(Info.Psw, false, true)[2];
            hvalue = (appChar == 'Z' ? GetTextLanguage("RAppAll") : GetTextLanguage("RAppThis")) + " [" + (appChar == 'Z' ? "-" : appChar.ToString()) + "]";
          }

          if (rnameIn == itemsRow[9])
          {
            DateTime? validity = UserIdentAndPsw.ValidTimeTo(UserIdentAndPsw.GetOnlyValidItems(Info.Psw, false, true));
            hvalue = validity.HasValue ? validity.Value.ToString("dd'.'MM'.'yyyy") : GetTextLanguage("RValidNone");
          }

          if (rnameIn == itemsRow[10])
          {
            DateTime? validity;
            validity = UserIdentAndPsw.ValidTimeTo(UserIdentAndPsw.GetOnlyValidItems(Info.Psw, false, true));
            // Whole remaining days are truncated toward zero, so a validity 10.5 days after
            // DateTimeActual shows 10. A date at or before DateTimeActual shows RValidOut, and no
            // date shows RValidNone.
            hvalue = validity.HasValue ? validity > iFramework.DateTimeActual ? ((int)(validity - iFramework.DateTimeActual).Value.TotalDays).ToString() : GetTextLanguage("RValidOut") : GetTextLanguage("RValidNone");
          }

          if (rnameIn == itemsRow[11])
            hvalue = UserIdentAndPsw.GetFrendlyStringFromGroups(InfoUserStatic.Info.ExtraGroups);

          if (rnameIn == itemsRow[12])
            hvalue = UserIdentAndPsw.GetFrendlyStringFromGroups(InfoUserStatic.Info.ExpermGroups);

          if (rnameIn == itemsRow[13])
          {
            // Any user type other than Unknown counts as valid; Unknown shows the stored user
            // error in brackets.
            if (Info.UserType != UserIdentAndPsw.EnumUserType.Unknown)
              hvalue = "Platný / Registrovaný";
            else
              hvalue = "Chyba [" + Info.UserError.ToString() + "]";
          }

          dategridItem.HValue = "   " + hvalue + "   ";
        }
        catch
        {
          // Any exception in the lookup above, including one raised by a null source object,
          // replaces the value with the fallback text.
          dategridItem.HValue = textNone;
        }

      }
      dgControl.ItemsSource = polozky;
      ResourceDictionary DataGridDictionary = new ResourceDictionary();
      // The style dictionary is loaded from a pack URI on every call; if either key is missing,
      // the as cast leaves that style null.
      DataGridDictionary.Source = new Uri("/FrameworkMain;component/Styles/DataGridStyle.xaml", UriKind.RelativeOrAbsolute);
      dgControl.ColumnHeaderStyle = DataGridDictionary["DGStyleHeader"] as Style;
      dgControl.CellStyle = DataGridDictionary["DGStyleCell"] as Style;
    }

  }

  /// <summary>
  /// Row model for the grid; its property names are the binding paths used by the two columns.
  /// </summary>
  public class DataGridPolozka
  {
    public string HName { get; set; }
    public string  HValue { get; set; }
  }
}
