/*
 * Binds a TaskFixationSetup to this config page: ClassesToDlg takes the setup object from the
 * passed list, SetValues copies its Points and CrossJumpYes into the controls, and GetValues
 * writes the controls back. ClassesToDlg has to run first, because the other two methods read the
 * setup it stores.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using XUtils.DialogsSimple;
using XUtils.Collections;
using XUtils.Others;

namespace Module.Tasks.TaskFixation
{
	/// <summary>
	/// Interaction logic for FixationConfig.xaml
	/// </summary>
	public partial class TaskFixationConfig : System.Windows.Controls.UserControl, ITabControlItemInfoUserControl
	{
		private TaskFixationSetup setupTask = null;

		public TaskFixationConfig()
		{
			InitializeComponent();
		}

		private void itemLoaded_Loaded(object sender, RoutedEventArgs e)
		{
			LanguagesTexts.texts.ToControl((System.Windows.FrameworkElement)sender, "Fixation", null);
		}

		//
		// nastaveni tasku config na hodnoty dane v listu
		//
		public void ClassesToDlg(List<object> objs)
		{
			try
			{
				// Any exception from the lookup leaves setupTask null, and GetValues then writes
				// nothing.
				setupTask = ClassUtils01.GetClassFromList<TaskFixationSetup>(objs, 0);
			}
			catch
			{
				setupTask = null;
			}
		}

		//
		// nastaveni hodnot checkboxu atd konkretnimi hodnotami ze setupu
		//
		public void SetValues()
		{
			try
			{
				// With no setup, the null access throws and is caught here, so the controls keep
				// their current values.
				nudPoints.Value = (double)setupTask.Points;
				CfgJumpYes.IsChecked = setupTask.CrossJumpYes;
			}
			catch
			{
			}
		}

		public void GetValues()
		{
			if (setupTask != null)
			{
				setupTask.Points = (int)nudPoints.Value;
				setupTask.CrossJumpYes = (bool)CfgJumpYes.IsChecked;
			}
		}
	}
}
