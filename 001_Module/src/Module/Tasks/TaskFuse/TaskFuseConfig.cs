/*
 * Lets a WPF dialog edit a TaskFuseSetup. ClassesToDlg takes the setup from the object list,
 * SetValues fills the task-type combo box and the two size inputs from it, and GetValues writes
 * them back; ClassesToDlg must run first.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

using XUtils.Controls;
using XUtils.DialogsSimple;
using XUtils.Collections;
using XUtils.Others;

using FrameworkClasses.TaskBase;
using FrameworkClasses.Common;

namespace Module.Tasks.TaskFuse
{
	public partial class TaskFuseConfig : UserControl, ITabControlItemInfoUserControl
	{
        TaskFuseSetup setupTask;

        public TaskFuseConfig()
		{
			InitializeComponent();
		}

		private void ItemLoaded( object sender, RoutedEventArgs e )
		{
            LanguagesTexts.texts.ToControl((FrameworkElement)sender, "Fuse");
        }

        public void ClassesToDlg( List<object> objs )
		{
			try
			{
				setupTask = (TaskFuseSetup) ( objs.GetClassFromList<TaskFuseSetup>( 0 ) );
			}
			catch
			{
				// Any failure in the lookup or cast leaves setupTask null, so SetValues and
				// GetValues then change nothing.
				setupTask = null;
			}
		}

		public void SetValues()
		{
			if( setupTask != null )
			{
				// Each enum entry is labelled with the text found for "MainTaskType" plus its name
				// in the "Fuse" group.
				MainTaskType.ToComboBoxEnum<TaskFuseMain.EnumTaskType>(setupTask.taskType, (strKey => FrameworkCommon.GetText("MainTaskType" + strKey.ToString(), "Fuse")));
                nudImageSize.Value = setupTask.ImageSizeCm;
				nudPenSize.Value = setupTask.PenSizeCm;
			}
		}

		public void GetValues()
		{
			if( setupTask != null )
			{
				setupTask.taskType = MainTaskType.FromComboBoxAny<TaskFuseMain.EnumTaskType>();
                setupTask.ImageSizeCm = nudImageSize.Value;
				setupTask.PenSizeCm = nudPenSize.Value;
			}
		}
	}

}
