/*
 * A settings page for the puzzle task. It binds a TaskPuzzleSetup to two check boxes and three
 * enum combo boxes, and opens a picture folder in Explorer. The host passes its objects through
 * ClassesToDlg, which must run first: SetValues and GetValues read the setup it stores, and the
 * folder button uses the framework task. SetValues fills the controls from the setup and GetValues
 * writes them back, and both do nothing when no setup was found.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using FrameworkClasses.Common;
using XUtils.Collections;
using XUtils.Controls;
using XUtils.DialogsSimple;
using XUtils.Graphics;
using XUtils.Others;

namespace Module.Tasks.TaskPuzzle
{
  /// <summary>
  /// Interaction logic for TaskPuzzleConfig.xaml
  /// </summary>
  public partial class TaskPuzzleConfig : UserControl, ITabControlItemInfoUserControl
  {
    /// <summary>
    /// Set by ClassesToDlg. It is null when the object list held no TaskPuzzleSetup, which turns
    /// SetValues and GetValues into no-ops.
    /// </summary>
    TaskPuzzleSetup setupTask;
    IFrameworkTask iFrameworkTask;

    public TaskPuzzleConfig()
    {
      InitializeComponent();
    }

    private void ItemLoaded(object sender, RoutedEventArgs e)
    {
      // Runs when the control loads and fills its texts from the "Puzzle" language section.
      LanguagesTexts.texts.ToControl((FrameworkElement)sender, "Puzzle");
    }

    public void ClassesToDlg(List<object> objs)
    {
      try
      {
        // Each lookup has its own try, so failing to find one type still lets the other be found.
        setupTask = ClassUtils01.GetClassFromList<TaskPuzzleSetup>(objs);
      }
      catch { setupTask = null; }

      try
      {
        iFrameworkTask = ClassUtils01.GetClassFromList<IFrameworkTask>(objs);
      }
      catch { iFrameworkTask = null; }
    }

    public void SetValues()
    {
      if (setupTask != null)
      {
        CfgHelpExtPoint.IsChecked = setupTask.HelpPointInTarget;
        CfgHelpExtLine.IsChecked = setupTask.HelpLineToTarget;

        // The display text for each enum member comes from a key built as prefix plus member name,
        // so a member named X is shown with the text stored under "HelpMainTypeX" in "Puzzle".
        ItemToFromControl.ToComboBoxEnum(HelpMainType, setupTask.helpMainType, (TaskPuzzleSetup.EnumHelpTypeBasic strKey) => 
          FrameworkCommon.GetText("HelpMainType" + strKey, "Puzzle"));

        ItemToFromControl.ToComboBoxEnum(StartStopEffect, setupTask.effect, (TaskPuzzleSetup.EnumEffect strKey) =>
          FrameworkCommon.GetText("StartStopEffect" + strKey, "Puzzle"));

        ItemToFromControl.ToComboBoxEnum(DropToler, setupTask.dropToler, (TaskPuzzleSetup.EnumDropToler strKey) =>
          FrameworkCommon.GetText("DropToler" + strKey, "Puzzle"));
      }
    }

    public void GetValues()
    {
      if (setupTask != null)
      {
        setupTask.HelpPointInTarget = (bool)CfgHelpExtPoint.IsChecked;
        setupTask.HelpLineToTarget = (bool)CfgHelpExtLine.IsChecked;

        // FromComboBoxAny reads back the enum member selected in each combo box that SetValues
        // filled.
        setupTask.helpMainType = ItemToFromControl.FromComboBoxAny<TaskPuzzleSetup.EnumHelpTypeBasic>(HelpMainType);
        setupTask.effect = ItemToFromControl.FromComboBoxAny<TaskPuzzleSetup.EnumEffect>(StartStopEffect);
        setupTask.dropToler = ItemToFromControl.FromComboBoxAny<TaskPuzzleSetup.EnumDropToler>(DropToler);
      }
    }

    private void ButtonDirOpenOnClick(object sender, RoutedEventArgs e)
    {
      // The button Tag (Easy, Medium, Hard in the XAML) picks the picture subfolder under
      // PicturesAny01.
      string tag = (string)((Button)sender).Tag;
      string fname = iFrameworkTask.ServerAppDataFiles.GetTotalStringPathAndFileName(
        iFrameworkTask.GetDataPathFile(FrameworkConstants.EnumDataPathType.CommonPictures, string.Empty,
          "PicturesAny01", tag));
      // Turns the resolved path into an absolute one before handing it to Explorer as its
      // argument.
      fname = Path.GetFullPath(fname);
      System.Diagnostics.Process.Start("explorer.exe", fname);
    }
  }
}
