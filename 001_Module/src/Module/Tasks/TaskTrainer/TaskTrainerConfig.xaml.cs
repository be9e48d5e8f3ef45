/*
 * Configuration panel for the Trainer task that moves settings between a setup object and its
 * controls. ClassesToDlg must run first; it pulls the setup object and the framework task out of
 * the passed list. SetValues fills the controls from the setup, and GetValues writes them back.
 * One number box holds either a skip-back distance or an angle, chosen by the skip-back combo box.
 * The folder button needs the framework task to have been found.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using XUtils.Controls;
using XUtils.Graphics;
using static XUtils.Delegates.DelegatesUniversal;
using XUtils.Others;
using FrameworkClasses.Common;
using XUtils.GUIControls;
using XUtils.Collections;
using XUtils.DialogsSimple;

namespace Module.Tasks.TaskTrainer
{
	/// <summary>
	/// Interaction logic for TaskTrainerConfig.xaml
	/// </summary>
	public partial class TaskTrainerConfig : UserControl, ITabControlItemInfoUserControl
	{
		/// <summary>
		/// Settings object being edited; while it is null, SetValues and GetValues do nothing.
		/// </summary>
		private TaskTrainerSetup setupTask = null;
		/// <summary>
		/// Used only to build the data folder path, and read there without a null check.
		/// </summary>
		private IFrameworkTask iFrameworkTask = null;

		public TaskTrainerConfig()
		{
			InitializeComponent();
		}

		private void itemLoaded_Loaded(object sender, RoutedEventArgs e)
		{
			System.Windows.Controls.Control o = (System.Windows.Controls.Control)sender;
			// Runs for each control that raises Loaded and fills in its localised text from the
			// "Trainer" text group.
			LanguagesTexts.texts.ToControl(o, "Trainer");
		}

		public void ClassesToDlg(List<object> objs)
		{
			try
			{
				// Each lookup has its own try block, so a failed lookup for one type still leaves
				// the other one set.
				setupTask = ClassUtils01.GetClassFromList<TaskTrainerSetup>(objs, 0);
			}
			catch
			{
				setupTask = null;
			}
			try
			{
				iFrameworkTask = ClassUtils01.GetClassFromList<IFrameworkTask>(objs, 0);
			}
			catch
			{
				iFrameworkTask = null;
			}
		}

		private void cbTrainerTaskTypeDropDownClosed(object sender, EventArgs e)
		{
			XUtils.Controls.ItemToFromControl.FromComboBoxAny<TaskTrainerSetup.EnumTrainerMoveType>(MainTaskType);
		}

		private void cbTrainerSkipBackTypeDropDownClosed(object sender, EventArgs e)
		{
			TaskTrainerSetup.EnumSkipBackType value = XUtils.Controls.ItemToFromControl.FromComboBoxAny<TaskTrainerSetup.EnumSkipBackType>(SkipBackType);
			// Only DistCm and DistAngle reload the shared box. Switching from DistCm to DistAngle
			// replaces any unsaved distance with the stored angle, and any other value leaves the
			// box unchanged.
			switch (value)
			{
			case TaskTrainerSetup.EnumSkipBackType.DistCm:
				// The int cast drops the fraction, so a stored 2.7 shows as 2.
				nudSkipBackRange.Value = (int)setupTask.lineSkipBackDistance;
				break;
			case TaskTrainerSetup.EnumSkipBackType.DistAngle:
				nudSkipBackRange.Value = (int)setupTask.lineSkipBackAngle;
				break;
			}
		}

		public void SetValues()
		{
			if(setupTask != null)
			{
				XUtils.Controls.ItemToFromControl.ToComboBoxEnum(MainTaskType, setupTask.trainerMoveType, 
					new DelegateUniversalGenerToString<TaskTrainerSetup.EnumTrainerMoveType>((strKey) => FrameworkCommon.GetText("MainTaskType" + strKey.ToString(), "Trainer")), 
					null, XUtils.Controls.EnParams.Usual);
				XUtils.Controls.ItemToFromControl.ToComboBoxEnum(SkipBackType, setupTask.skipBackType, 
					new DelegateUniversalGenerToString<TaskTrainerSetup.EnumSkipBackType>((strKey) => FrameworkCommon.GetText("SkipBackType" + strKey.ToString(), "Trainer")), 
					null, XUtils.Controls.EnParams.Usual);

				CfgAroundCenter.IsChecked = setupTask.AroundCenter;
				CfgGridSet.IsChecked = setupTask.ShowGridInStop;
				CfgGridRun.IsChecked = setupTask.ShowGridInRun;
				CfgShowSet.IsChecked = setupTask.ShowStimulInStop;
				// Runs after the combo boxes are filled so that the shared box shows the stored
				// type's value. Null arguments are fine because the handlers ignore sender and
				// args.
				cbTrainerTaskTypeDropDownClosed(null, null);
				cbTrainerSkipBackTypeDropDownClosed(null, null);

				cpSetPathColor.SelectedColor = setupTask.SetPathColor;
				nudStimulSizePoint.Value = setupTask.stimulSizePoint;
				SetPointColorRandom.IsChecked = setupTask.SetPointColorRandom;
				cpSetPointColor.SelectedColor = setupTask.SetPointColor;
				nudStimulSizePic.Value = setupTask.stimulSizePicture;
				nudBackgroundLevel.Value = setupTask.backgroundLevel;
				nudMarksDist.Value = setupTask.MarksDist;
				cpMarksColor.SelectedColor = setupTask.MarksColor;
				nudMarksSize.Value = setupTask.MarksSize;
			}
		}

		public void GetValues()
		{
			if(setupTask != null)
			{
				setupTask.trainerMoveType = XUtils.Controls.ItemToFromControl.FromComboBoxAny<TaskTrainerSetup.EnumTrainerMoveType>(MainTaskType);
				setupTask.skipBackType = XUtils.Controls.ItemToFromControl.FromComboBoxAny<TaskTrainerSetup.EnumSkipBackType>(SkipBackType);

				// .Value on a check box with no state throws, so these boxes must not be left
				// indeterminate.
				setupTask.AroundCenter = CfgAroundCenter.IsChecked.Value;
				setupTask.ShowGridInStop = CfgGridSet.IsChecked.Value;
				setupTask.ShowGridInRun = CfgGridRun.IsChecked.Value;
				setupTask.ShowStimulInStop = CfgShowSet.IsChecked.Value;

				// The shared box is written only to the field that matches the chosen type, and
				// the other field keeps its earlier value.
				switch (setupTask.skipBackType)
				{
				case TaskTrainerSetup.EnumSkipBackType.DistCm:
					setupTask.lineSkipBackDistance = (float)nudSkipBackRange.Value;
					break;
				case TaskTrainerSetup.EnumSkipBackType.DistAngle:
					setupTask.lineSkipBackAngle = (float)nudSkipBackRange.Value;
					break;
				}

				setupTask.SetPathColor = cpSetPathColor.SelectedColor.Value;
				setupTask.stimulSizePoint = (float)nudStimulSizePoint.Value;
				setupTask.SetPointColorRandom = SetPointColorRandom.IsChecked.Value;
				setupTask.SetPointColor = cpSetPointColor.SelectedColor.Value;
				setupTask.stimulSizePicture = (float)nudStimulSizePic.Value;
				setupTask.backgroundLevel = (ushort)nudBackgroundLevel.Value;
				setupTask.MarksDist = (float)nudMarksDist.Value;
				setupTask.MarksColor = cpMarksColor.SelectedColor.Value;
				setupTask.MarksSize = (float)nudMarksSize.Value;
			}
		}

		private void ButtonDirOpenOnClick(object sender, RoutedEventArgs e)
		{
			string dir = System.IO.Path.GetFullPath(iFrameworkTask.ServerAppDataFiles.GetTotalStringPathAndFileName(iFrameworkTask.GetDataPathFile(FrameworkConstants.EnumDataPathType.ProgDataTask, string.Empty, "Trainer")));
			// The path is quoted so that a folder name with spaces reaches Explorer as one
			// argument.
			Process.Start("explorer.exe", "\"" + dir + "\"");
		}
	}
}
