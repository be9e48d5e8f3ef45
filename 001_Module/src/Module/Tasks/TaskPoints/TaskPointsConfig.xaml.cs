/*
 * Edits a points-task setup through WPF data binding: ClassesToDlg takes a TaskPointsSetup from
 * the given list and makes it the DataContext, so markup bindings do the reading and writing and
 * SetValues and GetValues stay empty.
 */
using System.Collections.Generic;
using System.Windows;
using XUtils.Collections;
using XUtils.DialogsSimple;
using XUtils.Others;


namespace Module.Tasks.TaskPoints
{
  public partial class TaskPointsConfig : System.Windows.Controls.UserControl, ITabControlItemInfoUserControl
  {
    private TaskPointsSetup setupTask;

    public TaskPointsConfig()
    {
      InitializeComponent();

    }

    private void itemLoaded_Loaded(object sender, System.Windows.RoutedEventArgs e)
    {
      // The sender must be a FrameworkElement, or the cast throws.
      LanguagesTexts.texts.ToControl((FrameworkElement)sender, "Points", null);
    }

    public void ClassesToDlg(List<object> objs)
    {
      try
      {
        setupTask = ClassUtils01.GetClassFromList<TaskPointsSetup>(objs, 0);
        this.DataContext = setupTask;
      }
      catch
      {
        setupTask = null;
      }
    }

    public void SetValues()
    {

    }

    public void GetValues()
    {

    }
  }
}
