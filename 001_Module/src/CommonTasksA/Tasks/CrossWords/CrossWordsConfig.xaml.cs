using FrameworkClasses.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using XUtils.Controls;
using XUtils.Collections;
using XUtils.DialogsSimple;
using XUtils.Others;

namespace CommonTasksA.Tasks.CrossWords
{
	/// <summary>
	/// Interaction logic for CrossWordsConfig.xaml
	/// </summary>
	public partial class CrossWordsConfig : UserControl, ITabControlItemInfoUserControl
	{
		/// <summary>
		/// Set by ClassesToDlg; stays null when the list holds no usable entry at index 0, and the
		/// open-file button then has nothing to resolve a path from.
		/// </summary>
		private IFrameworkTask iFrameworkTask = null;

		public CrossWordsConfig()
		{
			InitializeComponent();
		}

		public void ClassesToDlg(List<object> objs)
		{
			try
			{
				iFrameworkTask = ClassUtils01.GetClassFromList<IFrameworkTask>(objs, 0);
			}
			catch
			{
				iFrameworkTask = null;
			}
		}

		/// <summary>
		/// Nothing to load or save here; the panel only gives access to the text file.
		/// </summary>
		public void GetValues()
		{
		}

		public void SetValues()
		{
		}

		private void ButtonDirOpenOnClick(object sender, RoutedEventArgs e)
		{
			// Opens Texts.txt in the CrossWords data folder (the file the task reads) through the shell, so the
			// program registered for .txt files shows it.
			Process.Start(new ProcessStartInfo(System.IO.Path.GetFullPath(iFrameworkTask.ServerAppDataFiles.GetTotalStringPathAndFileName(iFrameworkTask.GetDataPathFile(FrameworkConstants.EnumDataPathType.ProgDataTask, String.Empty, "CrossWords"), "Texts.txt"))) { UseShellExecute = true });
		}
	}
}
