/*
 * Edits the labyrinth task's setup in a settings tab. ClassesToDlg picks the TaskLabyrinthSetup
 * from the passed list, SetValues copies its AutoStartStop flag into the checkbox, and GetValues
 * writes the checkbox state back. If the lookup throws, setupTask stays null and both copy methods
 * leave everything unchanged.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Module.Tasks.TaskLabyrinth
{
    public partial class TaskLabyrinthConfig : UserControl, XUtils.DialogsSimple.ITabControlItemInfoUserControl
    {
        private TaskLabyrinthSetup setupTask;

        public TaskLabyrinthConfig()
        {
            InitializeComponent();
        }

        private void ItemLoaded(object sender, RoutedEventArgs e)
        {
            XUtils.Collections.LanguagesTexts.texts.ToControl((Control)sender, "Labyrinth", null);
        }

        public void ClassesToDlg(List<object> objs)
        {
            try
            {
                // The setup is taken from index 0 of the passed list.
                setupTask = XUtils.Others.ClassUtils01.GetClassFromList<TaskLabyrinthSetup>(objs, 0);
            }
            catch
            {
                setupTask = null;
            }
        }

        public void SetValues()
        {
            if (setupTask != null)
                CfgAutoStartEnd.IsChecked = setupTask.AutoStartStop;
        }

        public void GetValues()
        {
            if (setupTask != null)
                setupTask.AutoStartStop = CfgAutoStartEnd.IsChecked.Value;
        }
    }
}
