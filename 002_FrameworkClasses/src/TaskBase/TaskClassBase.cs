using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using UniversalDataV4.Constants;
using UniversalDataV4.InfGroups;
using UniversalDataV4.Measure;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesInfos;
using UniversalDataV4.ValuesOthers;
using XUtils.Delegates;
using XUtils.DialogsSimple;
using XUtils.Graphics;
using XUtils.Infos;
using XUtils.Setup;
using XUtils.Security;

namespace FrameworkClasses.TaskBase
{
	/// <summary>
	/// Class of task.
	/// Implements the interface <see cref="IModuleTask"/>.
	/// </summary>
	/// <typeparam name="S">The type of the setup.</typeparam>
	/// <typeparam name="P">The type of the parameters.</typeparam>
	public class TaskClassBase<S, P>: IModuleTask where S: TaskSetupBase, new() where P : TaskParamsBase, new()
	{
		/// <summary>
		/// The task entry
		/// </summary>
		public TaskEntry taskEntry;
		/// <summary>
		/// The framework task
		/// </summary>
		protected IFrameworkTask iFramework;

		/// <summary>
		/// The wait for layout updated
		/// </summary>
		protected bool waiwForLayoutUpdated;
		/// <summary>
		/// The task grid
		/// </summary>
		protected Grid TaskGridGlobal;
		/// <summary>
		/// The information label
		/// </summary>
		protected TextBlock InfoLabel;
		/// <summary>
		/// if set sound, must be Reinit mediaElement vbefore .Play(), see the defined function
		/// </summary>
		protected MediaElement taskMediaElement;
		/// <summary>
		/// The task
		/// </summary>
		private TaskCompletionSource<bool> task;

		/// <summary>
		/// The task parameters
		/// </summary>
		public static P taskParam = new P();


		/// <summary>
		/// StartUps the parameters.
		/// The implementation of the public interface <see cref="StartUpParams(TaskEntry)" />.
		/// </summary>
		/// <param name="taskEntryIn">The task entry in.</param>
		void IModuleTask.StartUpParams(TaskEntry taskEntryIn)
		{
			taskEntry = taskEntryIn;
			// taskParam is static, so every instance of the same closed generic type shares it.
			// The last StartUpParams call wins. The cast throws if the entry carries parameters of
			// a different type than P.
			taskParam = (P)taskEntryIn.taskParam;
		}


		/// <summary>
		/// Sets the framework.
        /// The implementation of the public interface <see cref="Framework" />.
		/// </summary>
		/// <value>The framework.</value>
		IFrameworkTask IModuleTask.Framework
		{
			set { iFramework = value; }
		}

		/// <summary>
		/// Texts from xml
		/// </summary>
		/// <param name="textKey">The text key.</param>
		/// <returns>System.String.</returns>
		protected string Text(string textKey)
		{
			return FrameworkCommon.GetText(textKey, TaskDescItemGet(EnumTaskDescItem.Name).ToString(), taskEntry.subTask);
		}



		////// TaskGUIItem
		/// <summary>
		/// The task gui items
		/// </summary>
		protected Dictionary<EnumNumber, TaskGUIItem> taskGUIItems = new Dictionary<EnumNumber, TaskGUIItem>();



		////// TaskDescItem
		/// <summary>
		/// The task desc items
		/// </summary>
		protected Dictionary<EnumTaskDescItem, object> taskDescItems = new Dictionary<EnumTaskDescItem, object>();



		///////////////////
		///// InfoItem
		/// <summary>
		/// The information item text global
		/// </summary>
		protected InfoItemGener<string> infoItemTextGlobal = new InfoItemGener<string>();
		/// <summary>
		/// The information item state
		/// </summary>
		protected InfoItemEnumToString<TaskConstants.EnumTaskState> infoItemState = new InfoItemEnumToString<TaskConstants.EnumTaskState>()
		{
			  Name = string.Empty
			, keysValues = new Dictionary<TaskConstants.EnumTaskState, string>()
				{
					{ TaskConstants.EnumTaskState.None, "None" }
				, { TaskConstants.EnumTaskState.Create, "Create" }
				, { TaskConstants.EnumTaskState.Load, "Load" }
				, { TaskConstants.EnumTaskState.Init, "Init" }
				, { TaskConstants.EnumTaskState.Ready, "Ready" }
				, { TaskConstants.EnumTaskState.Run, "Running" }
				, { TaskConstants.EnumTaskState.Stop, "Stop" }
				, { TaskConstants.EnumTaskState.Finish, "Finished" }
				, { TaskConstants.EnumTaskState.Close, "Close" }
			}
		};
		/// <summary>
		/// The information item task name
		/// </summary>
		protected InfoItemGener<string> infoItemTaskName = new InfoItemGener<string>() { Name = string.Empty };
		/// <summary>
		/// The information item patient
		/// </summary>
		protected InfoItemGener<string> infoItemPatient = new InfoItemGener<string>() { Name = "Pacient" };
		/// <summary>
		/// The information item level
		/// </summary>
		protected InfoItemGener<int> infoItemLevel = new InfoItemGener<int>() { ValueMax = 9 };
		/// <summary>
		/// The information item round
		/// </summary>
		protected InfoItemGener<int> infoItemRound = new InfoItemGener<int>() { Name = "Kolo" };
		/// <summary>
		/// The information item errors
		/// </summary>
		protected InfoItemGener<int> infoItemErrors = new InfoItemGener<int>() { Name = "Chyb" };
		/// <summary>
		/// The information item score
		/// </summary>
		protected InfoItemDouble infoItemScore = new InfoItemDouble() { Unit = "%" };
		/// <summary>
		/// The information item time
		/// </summary>
		protected InfoItemTime infoItemTime = new InfoItemTime();
		/// <summary>
		/// The information items
		/// </summary>
		protected List<InfoItemBase> infoItems = new List<InfoItemBase>();

		/// <summary>
		/// The string builder information text
		/// </summary>
		StringBuilder sbInfoText = new StringBuilder();
		/// <summary>
		/// The control buttons
		/// </summary>
		protected List<string[]> controlButtons = new List<string[]>();



		////// TimeTask
		/// <summary>
		/// The time of task
		/// </summary>
		protected TimeTask timeOfTask = new TimeTask();
		/// <summary>
		/// The timer
		/// </summary>
		protected DispatcherTimer timer = new DispatcherTimer();



		////// TaskSetup
		/// <summary>
		/// The task setup
		/// </summary>
		protected SetupWrapper<S> taskSetup = new SetupWrapper<S>(false);



		/// <summary>
		/// Task, konstructor
		/// </summary>
		public TaskClassBase()
		{
			// Default tick of 300 ms; TimerSpeed uses the same value when it is called without an
			// argument.
			timer.Interval = TimeSpan.FromMilliseconds(300);
			timer.Tick += TimerOnTick;

			// Every task starts with one canvas GUI item under EnumNumber.First. Subclasses can
			// add more items, or flag one with LayoutUpdated before Init so it gets the handler
			// hooked up.
			taskGUIItems[EnumNumber.First] = new TaskGUIItem()
			{
				number = EnumNumber.First,
				guiItem = EnumGUIItem.Canvas
			};
		}


		////// TaskMainAction
		/// <summary>
		/// The implementation of the public interface <see cref="TaskMainAction(of Framework)" />.
		/// </summary>
		/// <param name="appAction">The application action.</param>
		void IModuleTask.TaskMainAction(FrameworkConstants.EnumAppAction appAction)
		{
			switch (appAction)
			{
				case FrameworkConstants.EnumAppAction.Created:
					TaskToCreate();
					break;
				case FrameworkConstants.EnumAppAction.Init:
					TaskToInit();
					break;
				case FrameworkConstants.EnumAppAction.Close:
				case FrameworkConstants.EnumAppAction.UnLoaded:
					TaskToClose();
					break;
			}
		}




		//////  TaskKey
		/// <summary>
		/// The implementation of the public interface <see cref="TaskKey(of Framework)" />.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="key">The key.</param>
		bool IModuleTask.TaskKey(FrameworkConstants.EnumKeyAction action, Key key)
		{
			return Keys(action, key);
		}



		////// TaskSizeChange
		void IModuleTask.TaskSizeChange(FrameworkConstants.EnumSizeChange item)
		{
			if (TaskGridGlobal != null)
			{
				if (item == FrameworkConstants.EnumSizeChange.App || item == FrameworkConstants.EnumSizeChange.TaskSpace)
				{
					// Size changes are passed on only after Ready in enum order (Run, Stop,
					// Finish, Close). During Create, Load or Init the grids may not be laid out
					// yet.
					if ((int)TaskStateActual > (int)TaskConstants.EnumTaskState.Ready)
						TaskOnSizeChange();
				}
			}
		}



		////// TaskMouse
		/// <summary>
		/// The implementation of the public interface <see cref="TaskCanvasMousePosition(of Framework)" />.
		/// </summary>
		/// <param name="mouseAction">The mouse action.</param>
		/// <param name="position">The position.</param>
		/// <param name="number">The number.</param>
		void IModuleTask.TaskCanvasMousePosition(FrameworkConstants.EnumMouseAction mouseAction, Point position, EnumNumber number)
		{
			TaskOnCanvasMousePosition(mouseAction, position, number);
		}
		void IModuleTask.TaskCanvasMouseWheel(FrameworkConstants.EnumMouseAction mouseAction, int delta, EnumNumber number)
		{
			TaskOnCanvasMouseWheel(mouseAction, delta, number);
		}
		void IModuleTask.TaskGridMousePosition(FrameworkConstants.EnumMouseAction mouseAction, int col, int row, EnumNumber number)
		{
			TaskOnGridMousePosition(mouseAction, col, row, number);
		}

		////// TaskButtons

		/// <summary>
		/// The implementation of the public interface <see cref="TaskButton(string)" />.
		/// </summary>
		/// <param name="buttonName">Name of the button.</param>
		void IModuleTask.TaskButton(string buttonName)
		{
			switch (buttonName)
			{
				case "Start":
					TaskAction(TaskConstants.EnumTaskAction.UsrStart);
					break;

				case "Next":
					TaskAction(TaskConstants.EnumTaskAction.UsrNext);
					break;

				case "Stop":
					TaskAction(TaskConstants.EnumTaskAction.UsrStop);
					break;

				case "LevelMinus":
					LevelSetUpDown(false);
					break;

				case "LevelPlus":
					LevelSetUpDown(true);
					break;

				case "Settings":
					UserConfiguration();
					break;

				case "FullScr":
					if ((int)TaskStateActual > (int)TaskConstants.EnumTaskState.Ready)
						TaskOnSizeChange();
					break;
			}

			// The subclass hook runs for every button name, including the ones handled above, so
			// it comes after the base handling.
			TaskOnUserButton(buttonName);
		}




		///// <summary>
		///// Files to task dropped.
		///// </summary>
		///// <param name="droppedFiles">The dropped files.</param>
		void IModuleTask.TaskDropFile(FileInfo[] droppedFiles)
		{
			TaskOnDropFile(droppedFiles);
		}
		#region TaskMainAction, KeyAction, SizeChange, InputEvents, TaskButton
		/// <summary>
		/// Tasks to create.
		/// </summary>
		void TaskToCreate()
		{
			// The state is set to Create before TaskOnCreate so that ControlButtonsSet, called
			// from the hook, takes its Create branch and only appends the initial button rows.
			TaskStateActual = TaskConstants.EnumTaskState.Create;

			TaskOnCreate();

			// State labels are localized after TaskOnCreate because the text lookup uses the task
			// Name, which the subclass is expected to register there through TaskDescItemAdd. Only
			// states already in keysValues are replaced.
			foreach (TaskConstants.EnumTaskState item in System.Enum.GetValues(typeof(TaskConstants.EnumTaskState)))
			{
				if (infoItemState.keysValues.ContainsKey(item))
				{
					infoItemState.keysValues[item] = FrameworkCommon.GetText("X1State" + item.ToString(), TaskDescItemGet(EnumTaskDescItem.Name).ToString(), taskEntry.subTask);
				}
			}

			infoItemLevel.Name = FrameworkCommon.GetText("X1Level", TaskDescItemGet(EnumTaskDescItem.Name).ToString(), taskEntry.subTask);
			infoItemScore.Name = FrameworkCommon.GetText("X1Score", TaskDescItemGet(EnumTaskDescItem.Name).ToString(), taskEntry.subTask);
			infoItemTime.Name = FrameworkCommon.GetText("X1Time", TaskDescItemGet(EnumTaskDescItem.Name).ToString(), taskEntry.subTask);

			// The setup file lives in a per-task folder named after the task Name, so the Name
			// must already be set at this point.
			taskSetup.FilePath = Path.Combine(iFramework.GetSetupPathFile(FrameworkConstants.EnumSetupPathType.AppSetupTasks, FrameworkCommon.EnumPathParams.None, null, null), TaskDescItemGet(EnumTaskDescItem.Name).ToString());
			taskSetup.FileName = "SetupTaskBase";
			taskSetup.LocationType = XUtils.DirsAndFiles.SpecialDirs.EnumLocationType.None | XUtils.DirsAndFiles.SpecialDirs.EnumLocationType.Self;

			TaskSetupLoad();

			// A default status line is built only if the subclass did not call InfoItemsAdd itself
			// during TaskOnCreate.
			if (infoItems.Count == 0)
				InfoItemsAdd(0, null);
		}




		/// <summary>
		/// Tasks to initialize.
		/// </summary>
		void TaskToInit()
		{
			// Screen geometry is configured before any hook that measures sizes. ParamsA gives
			// resolution plus physical size; ParamsB gives only a scale.
			if (FrameworkStatic.SetupMonitor.Items.MonitorSetType == SetupMonitor.EnSetType.ParamsA)
				ScreenMath.SetResSize(FrameworkStatic.SetupMonitor.Items.MonTypeAParams.resWidth
					, FrameworkStatic.SetupMonitor.Items.MonTypeAParams.resHeight
					, FrameworkStatic.SetupMonitor.Items.MonTypeAParams.sizeWidth
					, FrameworkStatic.SetupMonitor.Items.MonTypeAParams.sizeHeight);
			if (FrameworkStatic.SetupMonitor.Items.MonitorSetType == SetupMonitor.EnSetType.ParamsB)
				ScreenMath.SetScaleOnly(FrameworkStatic.SetupMonitor.Items.MonTypeBHorScale, FrameworkStatic.SetupMonitor.Items.MonTypeBVerScale);
			ScreenMath.PacDistance = FrameworkStatic.SetupMonitor.Items.patientDistance;

			// The level is clamped into 1..ValueMax (9 by default). An out-of-range value,
			// including the initial 0, resets to 1.
			if (infoItemLevel.Value < 1 || infoItemLevel.Value > infoItemLevel.ValueMax)
				infoItemLevel.Value = 1;

			foreach (var item in taskGUIItems)
			{
				if ((int)(item.Value.param & EnumGUIItemsParams.LayoutUpdated) != 0)
				{
					item.Value.grid.LayoutUpdated += LayoutUpdated;
				}
			}



			// TimerSpeed restarts the timer, so Stop here is not enough on its own; the explicit
			// Start at the end keeps ticks running after the hooks.
			TimerSpeed(300);
			// From here on TaskStateActual is past Create, so later ControlButtonsSet calls
			// replace row 2 instead of appending.
			TaskStateActual = TaskConstants.EnumTaskState.Init;

			TaskOnInit();
			// The hooks run in this order: init, size, settings, level. A subclass can rely on its
			// GUI being built before it is sized.
			TaskOnSizeChange();
			TaskOnSettingChange();
			TaskOnLevelChange(TaskConstants.EnumLevelChange.None);

			timer.Start();
		}




		/// <summary>
		/// Tasks to close the provisions.
		/// </summary>
		public virtual void TaskToClose()
		{
			// A running task gets its stop hook called once before close. This goes straight to
			// TaskOnStop, not TaskToStop, so the timers and state are not updated through the
			// usual path.
			if (TaskStateActual != TaskConstants.EnumTaskState.Stop)
			{
				TaskOnStop(TaskConstants.EnumTaskAction.None);
			}
			TaskStateActual = TaskConstants.EnumTaskState.Close;

			TaskOnClose();

			timer.Stop();

			// The setup is written only when something flagged it as changed, and the flag is
			// cleared so a second close does not rewrite it.
			if (TaskSetup.changed)
			{
				taskSetup.Save();
				TaskSetup.changed = false;
			}

			// Close is visible only while TaskOnClose runs; the final state is None.
			TaskStateActual = TaskConstants.EnumTaskState.None;
		}



		/// <summary>
		/// Layouts the updated.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		void LayoutUpdated(object sender, EventArgs e)
		{
			// This flag swallows exactly one LayoutUpdated notification after a subclass sets it.
			if (waiwForLayoutUpdated)
			{
				waiwForLayoutUpdated = false;
				return;
			}
		}

		#endregion TaskMainAction, KeyAction, SizeChange, InputEvents

		#region TaskAction
		/// <summary>
		/// The state actual task
		/// </summary>
		protected TaskConstants.EnumTaskState TaskStateActual
		{
			// The state lives in infoItemState, so every state change shows up on the status line
			// without extra work.
			get { return infoItemState.Value; }
			set { infoItemState.Value = value; }
		}


		/// <summary>
		/// Tasks the action.
		/// </summary>
		/// <param name="action">The action.</param>
		protected virtual void TaskAction(TaskConstants.EnumTaskAction action)
		{
			// This is a small state machine driven by labels. Each To* step returns flags: OK
			// marks success, and the bits under ToMask ask to jump to another step. Steps can
			// chain, for example Start then Next then Stop, within one call.
			TaskConstants.EnumTaskOnReturn taskState = TaskConstants.EnumTaskOnReturn.None;
			switch (action)
			{
				case TaskConstants.EnumTaskAction.None: return;
				case TaskConstants.EnumTaskAction.IntNew: goto newTask;
				case TaskConstants.EnumTaskAction.IntStart:
				case TaskConstants.EnumTaskAction.UsrStart: goto startTask;
				case TaskConstants.EnumTaskAction.IntNext:
				case TaskConstants.EnumTaskAction.UsrNext: goto nextTask;
				case TaskConstants.EnumTaskAction.IntStop:
				case TaskConstants.EnumTaskAction.UsrStop: goto stopTask;
				case TaskConstants.EnumTaskAction.IntFinish: goto finishTask;
				case TaskConstants.EnumTaskAction.IntData: goto dataTask;
				case TaskConstants.EnumTaskAction.ExtReturn: goto returnTask;
			}
			return;




			// A new round always stops the current one first, unless it is already stopped.
			newTask:
			if (TaskStateActual != TaskConstants.EnumTaskState.Stop)
			{
				TaskToStop(action);
			}
			taskState = TaskToNew(action);
			// No redirect bit means fall through to returnTask. A ToNew request loops back here,
			// so a TaskOnNew that keeps returning ToNew never ends.
			if ((taskState & TaskConstants.EnumTaskOnReturn.ToMask) == 0) goto returnTask;
			taskState &= TaskConstants.EnumTaskOnReturn.ToMask;
			switch (taskState)
			{
				case TaskConstants.EnumTaskOnReturn.ToNew: goto newTask;
				default: goto returnTask;
			}




			// Start is allowed only from Ready. Any other state first runs a new round, which sets
			// Ready only when TaskOnNew reports OK, and then starts from it here.
			startTask:
			if(TaskStateActual != TaskConstants.EnumTaskState.Ready)
			{
				TaskAction(TaskConstants.EnumTaskAction.IntNew);
			}
			if (TaskStateActual != TaskConstants.EnumTaskState.Ready) return;
			taskState = TaskToStart(action);
			if ((taskState & TaskConstants.EnumTaskOnReturn.ToMask) == 0) goto returnTask;
			taskState &= TaskConstants.EnumTaskOnReturn.ToMask;
			switch (taskState)
			{
				case TaskConstants.EnumTaskOnReturn.ToStart: goto startTask;
				case TaskConstants.EnumTaskOnReturn.ToNext: goto nextTask;
				case TaskConstants.EnumTaskOnReturn.ToStop: goto stopTask;
				default: goto returnTask;
			}




			nextTask:
			taskState = TaskToNext(action);
			// For Next, None means the round is over and goes to finish, while plain OK means keep
			// running. The base TaskOnNext returns None, so Next finishes by default.
			switch (taskState)
			{
				case TaskConstants.EnumTaskOnReturn.None: goto finishTask;
				case TaskConstants.EnumTaskOnReturn.OK: return;
			}
			if ((taskState & TaskConstants.EnumTaskOnReturn.ToMask) == 0) goto returnTask;
			taskState &= TaskConstants.EnumTaskOnReturn.ToMask;
			switch (taskState)
			{
				case TaskConstants.EnumTaskOnReturn.ToNew: goto newTask;
				case TaskConstants.EnumTaskOnReturn.ToStart: goto startTask;
				case TaskConstants.EnumTaskOnReturn.ToNext: goto nextTask;
				case TaskConstants.EnumTaskOnReturn.ToStop: goto stopTask;
				case TaskConstants.EnumTaskOnReturn.ToFinish: goto finishTask;
				default: goto returnTask;
			}




			stopTask:
			if (TaskStateActual == TaskConstants.EnumTaskState.Stop) return;
			taskState = TaskToStop(action);
			if ((taskState & TaskConstants.EnumTaskOnReturn.ToMask) == 0) goto returnTask;
			taskState &= TaskConstants.EnumTaskOnReturn.ToMask;
			switch (taskState)
			{
				case TaskConstants.EnumTaskOnReturn.ToNew: goto newTask;
				case TaskConstants.EnumTaskOnReturn.ToStart: goto startTask;
				case TaskConstants.EnumTaskOnReturn.ToNext: goto nextTask;
				case TaskConstants.EnumTaskOnReturn.ToStop: goto stopTask;
				case TaskConstants.EnumTaskOnReturn.ToFinish: goto finishTask;
				default: goto returnTask;
			}




			finishTask:
			taskState = TaskToFinish(action);
			// A finish result of None starts a new round. OK goes on to storing data, which ends
			// the action.
			switch (taskState)
			{
				case TaskConstants.EnumTaskOnReturn.None: goto newTask;
				case TaskConstants.EnumTaskOnReturn.OK: goto dataTask;
			}
			if ((taskState & TaskConstants.EnumTaskOnReturn.ToMask) == 0) goto returnTask;
			taskState &= TaskConstants.EnumTaskOnReturn.ToMask;
			switch (taskState)
			{
				case TaskConstants.EnumTaskOnReturn.ToNew: goto newTask;
				case TaskConstants.EnumTaskOnReturn.ToStart: goto startTask;
				case TaskConstants.EnumTaskOnReturn.ToNext: goto nextTask;
				case TaskConstants.EnumTaskOnReturn.ToStop: goto stopTask;
				case TaskConstants.EnumTaskOnReturn.ToFinish: goto finishTask;
				default: goto returnTask;
			}




			dataTask:
			TaskToData(action);
			return;




			returnTask:
			if((taskState & TaskConstants.EnumTaskOnReturn.ToMask) != 0)
			{
				taskState &= TaskConstants.EnumTaskOnReturn.ToMask;
				switch (taskState)
				{
					case TaskConstants.EnumTaskOnReturn.ToNew: goto newTask;
					case TaskConstants.EnumTaskOnReturn.ToStart: goto startTask;
					case TaskConstants.EnumTaskOnReturn.ToNext: goto nextTask;
					case TaskConstants.EnumTaskOnReturn.ToStop: goto stopTask;
					case TaskConstants.EnumTaskOnReturn.ToFinish: goto finishTask;
				}
			}
		}

		/// <summary>
		/// Toes the new.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <returns>EnumTaskOnReturn.</returns>
		protected virtual TaskConstants.EnumTaskOnReturn TaskToNew(TaskConstants.EnumTaskAction action)
		{
			TaskConstants.EnumTaskOnReturn state = TaskOnNew(action);
			// OK is tested as a flag, so a result that combines OK with a redirect both commits
			// the state change and then jumps.
			if((state & TaskConstants.EnumTaskOnReturn.OK) == TaskConstants.EnumTaskOnReturn.OK)
			{
				// After New the task is Ready with the clock stopped and cleared.
				infoItemState.Value = TaskConstants.EnumTaskState.Ready;
				timeOfTask.TimeStop();
				timeOfTask.TimeClear();
			}
			return state;
		}




		/// <summary>
		/// Toes the start.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <returns>EnumTaskOnReturn.</returns>
		protected virtual TaskConstants.EnumTaskOnReturn TaskToStart(TaskConstants.EnumTaskAction action)
		{
			TaskConstants.EnumTaskOnReturn state = TaskOnStart(action);
			if ((state & TaskConstants.EnumTaskOnReturn.OK) == TaskConstants.EnumTaskOnReturn.OK)
			{
				infoItemState.Value = TaskConstants.EnumTaskState.Run;
				// The clock runs only from a successful start until Stop or Finish.
				timeOfTask.TimeStart();
			}
			return state;
		}



		/// <summary>
		/// Toes the next.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <returns>EnumTaskOnReturn.</returns>
		protected virtual TaskConstants.EnumTaskOnReturn TaskToNext(TaskConstants.EnumTaskAction action)
		{
			return TaskOnNext(action);
		}



		/// <summary>
		/// Toes the stop.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <returns>EnumTaskOnReturn.</returns>
		protected virtual TaskConstants.EnumTaskOnReturn TaskToStop(TaskConstants.EnumTaskAction action)
		{
			TaskConstants.EnumTaskOnReturn state = TaskOnStop(action);
			if ((state & TaskConstants.EnumTaskOnReturn.OK) == TaskConstants.EnumTaskOnReturn.OK)
			{
				infoItemState.Value = TaskConstants.EnumTaskState.Stop;
				timeOfTask.TimeStop();
			}
			return state;
		}




		/// <summary>
		/// Toes the finish.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <returns>EnumTaskOnReturn.</returns>
		protected virtual TaskConstants.EnumTaskOnReturn TaskToFinish(TaskConstants.EnumTaskAction action)
		{
			var state = TaskOnFinish(action);
			if ((state & TaskConstants.EnumTaskOnReturn.OK) == TaskConstants.EnumTaskOnReturn.OK)
			{
				infoItemState.Value = TaskConstants.EnumTaskState.Finish;
				timeOfTask.TimeStop();
			}
			return state;
		}




		/// <summary>
		/// Toes the data.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <returns>EnumTaskOnReturn.</returns>
		protected virtual TaskConstants.EnumTaskOnReturn TaskToData(TaskConstants.EnumTaskAction action)
		{
			return TaskOnData(action);
		}
		#endregion TaskAction

		#region TaskOnAction
		/// <summary>
		/// Tasks to creation.
		/// </summary>
		protected virtual void TaskOnCreate()
		{
		}



		/// <summary>
		/// Called when [initialize].
		/// </summary>
		protected virtual void TaskOnInit()
		{
		}




		/// <summary>
		/// Called when [close].
		/// </summary>
		protected virtual void TaskOnClose()
		{
		}
		#endregion TaskonAction

		#region TaskOnEvents
		/// <summary>
		/// Called when [size change].
		/// </summary>
		protected virtual void TaskOnSizeChange() { }



		/// <summary>
		/// Called when [settings change].
		/// </summary>
		protected virtual void TaskOnSettingChange() { }



		/// <summary>
		/// Called when [level change].
		/// </summary>
		/// <param name="action">The action.</param>
		protected virtual void TaskOnLevelChange(TaskConstants.EnumLevelChange action) { }



		/// <summary>
		/// Keyses the specified action.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="key">The key.</param>
		/// <returns>System.Boolean.</returns>
		protected virtual bool Keys(FrameworkConstants.EnumKeyAction action, Key key)
		{
			return true;
		}



		/// <summary>
		/// Called when [user button].
		/// </summary>
		/// <param name="buttonName">Name of the button.</param>
		protected virtual void TaskOnUserButton(string buttonName) { }




		/// <summary>
		/// Called when [mouse canvas position].
		/// </summary>
		/// <param name="mouseAction">The mouse action.</param>
		/// <param name="position">The position.</param>
		/// <param name="number">The number.</param>
		protected virtual void TaskOnCanvasMousePosition(FrameworkConstants.EnumMouseAction mouseAction, Point position, EnumNumber number) { }
		protected virtual void TaskOnCanvasMouseWheel(FrameworkConstants.EnumMouseAction mouseAction, int delta, EnumNumber number) { }
		protected virtual void TaskOnGridMousePosition(FrameworkConstants.EnumMouseAction mouseAction, int col, int row, EnumNumber number) { }



		/// <summary>
		/// Called when [drop file].
		/// </summary>
		/// <param name="droppedFiles">The dropped files.</param>
		protected virtual void TaskOnDropFile(FileInfo[] droppedFiles) { }



		/// <summary>
		/// Called when [timer].
		/// </summary>
		protected virtual void TaskOnTimer() { }
		#endregion TaskOnEvents

		#region TaskOnActions
		/// <summary>
		/// Called when [new].
		/// </summary>
		/// <param name="action">The action.</param>
		/// <returns>EnumTaskOnReturn.</returns>
		protected virtual TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
		{
			return TaskConstants.EnumTaskOnReturn.OK;
		}



		/// <summary>
		/// Called when [start].
		/// </summary>
		/// <param name="action">The action.</param>
		/// <returns>EnumTaskOnReturn.</returns>
		protected virtual TaskConstants.EnumTaskOnReturn TaskOnStart(TaskConstants.EnumTaskAction action)
		{
			return TaskConstants.EnumTaskOnReturn.OK;
		}



		/// <summary>
		/// Called when [next].
		/// </summary>
		/// <param name="action">The action.</param>
		/// <returns>EnumTaskOnReturn.</returns>
		protected virtual TaskConstants.EnumTaskOnReturn TaskOnNext(TaskConstants.EnumTaskAction action)
		{
			return TaskConstants.EnumTaskOnReturn.None;
		}



		/// <summary>
		/// Called when [stop].
		/// </summary>
		/// <param name="action">The action.</param>
		/// <returns>EnumTaskOnReturn.</returns>
		protected virtual TaskConstants.EnumTaskOnReturn TaskOnStop(TaskConstants.EnumTaskAction action)
		{
			return TaskConstants.EnumTaskOnReturn.OK;
		}



		/// <summary>
		/// Called when [finish].
		/// </summary>
		/// <param name="action">The action.</param>
		/// <returns>EnumTaskOnReturn.</returns>
		protected virtual TaskConstants.EnumTaskOnReturn TaskOnFinish(TaskConstants.EnumTaskAction action)
		{
			return TaskConstants.EnumTaskOnReturn.OK;
		}




		/// <summary>
		/// Called when [data].
		/// </summary>
		/// <param name="action">The action.</param>
		/// <returns>EnumTaskOnReturn.</returns>
		protected virtual TaskConstants.EnumTaskOnReturn TaskOnData(TaskConstants.EnumTaskAction action)
		{
			return TaskConstants.EnumTaskOnReturn.OK;
		}
		#endregion TaskOnActions

		#region GlobalSetting

		#region Set Globals


		/// <summary>
		/// The implementation of the public interface <see cref="GridTaskGlobal" />.
		/// </summary>
		/// <value>The grid task global.</value>
		Grid IModuleTask.GridTaskGlobal
		{
			set { TaskGridGlobal = value; }
		}




		/// <summary>
		/// The implementation of the public interface <see cref="MainLabel" />.
		/// </summary>
		TextBlock IModuleTask.MainLabel
		{
			set { InfoLabel = value; }
		}


		#endregion Set Globals




		/// <summary>
		/// The implementation of the public interface <see cref="TaskGUIItems" />.
		/// </summary>
		Dictionary<EnumNumber, TaskGUIItem> IModuleTask.TaskGUIItems
		{
			get { return taskGUIItems; }
		}



		#region TaskDescItem
		/// <summary>
		/// Adds the task desc item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="obj">The object.</param>
		public void TaskDescItemAdd(EnumTaskDescItem item, object obj)
		{
			taskDescItems[item] = obj;
		}



		/// <summary>
		/// Tasks the desc item get.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		public object TaskDescItemGet(EnumTaskDescItem item)
		{
			// A missing description item yields an empty string instead of throwing. Callers that
			// cast the result, such as Version or DateTime, will still fail on it.
			try { return taskDescItems[item]; }
			catch { return string.Empty; }
		}
		#endregion TaskDescItem



		#region TabConfigItem
		/// <summary>
		/// Tabs the configuration item add.
		/// </summary>
		/// <param name="tabConfigItems">The tab configuration items.</param>
		public void TabConfigItemsAdd(params TabControlItemInfo[] tabConfigItems)
		{
			// The list is created lazily. UserConfiguration treats null and empty alike as having
			// no settings pages.
			if (tabConfigInfos == null) tabConfigInfos = new List<TabControlItemInfo>();
			tabConfigInfos.AddRange(tabConfigItems);
		}
		#endregion TabConfigItem


		#endregion GlobalSetting


		#region Info, Messages
		/// <summary>
		/// Gets or sets the information items default.
		/// </summary>
		/// <value>The information items default.</value>
		public TaskConstants.EnumInfoItemDefault InfoItemsDefault { get; set; }

		/// <summary>
		/// Infoes the items add.
		/// </summary>
		/// <param name="pos">The position.</param>
		/// <param name="infosItemsBases">The information items bases.</param>
		public void InfoItemsAdd(int pos, params InfoItemBase[] infosItemsBases)
		{
			// The list is rebuilt from scratch on every call, so the default flags must be set
			// before this runs.
			infoItems.Clear();
			if (InfoItemsDefault.HasFlag(TaskConstants.EnumInfoItemDefault.State))
				infoItems.Add(infoItemState);
			if (InfoItemsDefault.HasFlag(TaskConstants.EnumInfoItemDefault.TaskName))
				infoItems.Add(infoItemTaskName);
			if (InfoItemsDefault.HasFlag(TaskConstants.EnumInfoItemDefault.Pacient))
				infoItems.Add(infoItemPatient);
			if (InfoItemsDefault.HasFlag(TaskConstants.EnumInfoItemDefault.Level))
				infoItems.Add(infoItemLevel);
			if (InfoItemsDefault.HasFlag(TaskConstants.EnumInfoItemDefault.Round))
				infoItems.Add(infoItemRound);
			if (InfoItemsDefault.HasFlag(TaskConstants.EnumInfoItemDefault.Errors))
				infoItems.Add(infoItemErrors);
			if (InfoItemsDefault.HasFlag(TaskConstants.EnumInfoItemDefault.ScoreCount))
			{
				// ScoreCount shows the score without the percent sign. The unit change sticks on
				// the shared score item.
				infoItemScore.Unit = string.Empty;
				infoItems.Add(infoItemScore);
			}
			if (InfoItemsDefault.HasFlag(TaskConstants.EnumInfoItemDefault.ScorePercent))
				infoItems.Add(infoItemScore);
			if (InfoItemsDefault.HasFlag(TaskConstants.EnumInfoItemDefault.Time))
				infoItems.Add(infoItemTime);

			if (infosItemsBases == null) return;
			foreach (var item in infosItemsBases)
			{
				if (item != null)
				{
					// Extra items are inserted from pos onward, keeping their order; with pos 0
					// they come before the defaults. A pos past the count appends.
					if (infoItems.Count > 0)
					{ infoItems.Insert(System.Math.Min(pos++, infoItems.Count), item); }
					else
						infoItems.Add(item);
				}
			}
		}




		/// <summary>
		/// Infoes the items update.
		/// </summary>
		protected void InfoItemsUpdate()
		{
			// A non-empty global text replaces the whole status line. Black text is set as plain
			// Text; other colors use a colored Run.
			if (InfoLabel == null) return;

			InfoLabel.Inlines.Clear();
			if (!string.IsNullOrWhiteSpace(infoItemTextGlobal.Value))
			{
				if (infoItemTextGlobal.Color == Colors.Black)
					InfoLabel.Text = infoItemTextGlobal.Value;
				else
					InfoLabel.Inlines.Add(new Run() { Text = infoItemTextGlobal.Value, Foreground = XUtils.Graphics.Brushes.GetSolidColorBrush(infoItemTextGlobal.Color) });
				return;
			}

			if (InfoItemsDefault.HasFlag(TaskConstants.EnumInfoItemDefault.Time))
				infoItemTime.Value = timeOfTask.TimeLeft;

			for (int i = 0; i < infoItems.Count; i++)
			{
				if (infoItems[i].Enable)
				{
					sbInfoText.Clear();
					if (!string.IsNullOrWhiteSpace(infoItems[i].Name))
					{
						sbInfoText.Append(infoItems[i].Name);
						sbInfoText.Append(": ");
					}
					sbInfoText.Append(infoItems[i].ValueAsString);
					if (!string.IsNullOrWhiteSpace(infoItems[i].Unit))
						sbInfoText.Append(infoItems[i].Unit);
					InfoLabel.Inlines.Add(new Run() { Text = sbInfoText.ToString(), Foreground = XUtils.Graphics.Brushes.GetSolidColorBrush(infoItems[i].Color) });
					// The separator is skipped after the last item, but a disabled last item can
					// still leave a trailing separator.
					if (i < infoItems.Count - 1)
						InfoLabel.Inlines.Add(new Run() { Text = " / ", Foreground = XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.Black) });
				}
			}
		}




		/// <summary>
		/// Controls the buttons set.
		/// </summary>
		/// <param name="rowNumber">The row number.</param>
		/// <param name="buttonsNames">The buttons names.</param>
		protected void ControlButtonsSet(EnumNumber rowNumber, params string[] buttonsNames)
		{
			int row = 0;
			if (rowNumber == EnumNumber.First)
				row = 1;
			else if (rowNumber == EnumNumber.Second)
				row = 2;
			else
				return;
			// During Create, rows are only appended up to the requested row number, so repeated
			// calls do not add duplicates. Later, only row 2 can be replaced, and the framework is
			// asked to redraw.
			if (TaskStateActual == TaskConstants.EnumTaskState.Create)
			{
				if (controlButtons.Count < row)
					controlButtons.Add(buttonsNames);
			}
			else if (row == 2)
			{
				if (controlButtons.Count == 2)
					controlButtons.RemoveAt(1);
				controlButtons.Add(buttonsNames);
				iFramework.AskAction(EnumFrameworkAskAction.UpDateTaskControlButtons);
			}
		}




		/// <summary>
		/// Controls the buttons to GUI.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <returns>System.String[].</returns>
		public string[] ControlButtonsToGUI(int row)
		{
			// An index out of range returns null, meaning no row.
			try { return controlButtons[row]; }
			catch { return null; }
		}



		#region TimeTask

		/// <summary>
		/// Timers the speed.
		/// </summary>
		/// <param name="milis">The milis.</param>
		public void TimerSpeed(int milis = int.MaxValue)
		{
			// Zero or negative stops the timer. Values under 20 ms are raised to 20, so 5 becomes
			// 20. int.MaxValue means the 300 ms default.
			if (milis <= 0) { timer.Stop(); return; }

			timer.Stop();

			if (milis < 20) milis = 20;
			timer.Interval = TimeSpan.FromMilliseconds(milis != int.MaxValue ? milis : 300);
			if (!timer.IsEnabled)
				timer.Start();
		}



		/// <summary>
		/// Timers the on tick.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected virtual void TimerOnTick(object sender, EventArgs e)
		{
			// The clock advances before the label refresh, so the time shown is current for this
			// tick.
			timeOfTask.TimeTick();

			InfoItemsUpdate();

			TaskOnTimer();
		}
		#endregion TimeTask
		#endregion Info, Messages


		#region Dlg Configuration

		/// <summary>
		/// The tab configuration information
		/// </summary>
		protected List<TabControlItemInfo> tabConfigInfos;
		/// <summary>
		/// The DLG task configuration
		/// </summary>
		DlgSimpleTabsUtils dlgTaskConfig;
		/// <summary>
		/// Users the configuration.
		/// </summary>
		protected void UserConfiguration()
		{
			if (tabConfigInfos == null || tabConfigInfos.Count == 0)
			{
				MessageBox.Show(FrameworkCommon.GetText("FWNoConfig"), GetTextLanguage("Title"));
				return;
			}

			foreach (var item in tabConfigInfos)
			{
				// Each page gets the live setup object and the framework, so edits apply directly
				// to TaskSetup.
				item.dataToFromPage = new object[] { TaskSetup, iFramework };
			}


			dlgTaskConfig = new DlgSimpleTabsUtils()
			{ WidthDlg = 600
			, HeightDlg = 600
			, NoCancelButton = true
			, OKButtonStrech = true
			};

			dlgTaskConfig.Header = FrameworkCommon.GetText("APDlgCfgTit") + " - " + GetTextLanguage("Title");
			// On close the setup is saved and the task is told. An exception from either step is
			// shown to the user.
			dlgTaskConfig.OnDlgClosed += delegate (bool value)
			{
				try
				{
					TaskSetupSave();
					TaskOnSettingChange();
				}
				catch (Exception ee)
				{
					MessageBox.Show(ee.Message, GetTextLanguage("Title"));
				}
			};
			dlgTaskConfig.Owner = iFramework.WinMain;
			dlgTaskConfig.StartupLocation = WindowStartupLocation.CenterOwner;
			dlgTaskConfig.OthersClasses = new object[] { iFramework };
			dlgTaskConfig.Show(tabConfigInfos.ToArray());
		}
		#endregion Dlg

		#region TaskSetup

		/// <summary>
		/// The task setup
		/// </summary>
		public S TaskSetup
		{
			get { return taskSetup.Items; }
		}


		/// <summary>
		/// Tasks the setup load.
		/// </summary>
		protected void TaskSetupLoad()
		{
			if (!taskSetup.IsLoaded) taskSetup.LoadOrCreate();
		}


		/// <summary>
		/// Tasks the setup save.
		/// </summary>
		protected void TaskSetupSave()
		{
			taskSetup.Save();
		}
		#endregion TaskSetup


		#region Level
		/// <summary>
		/// Urovens the automatic change.
		/// </summary>
		/// <returns></returns>
		public EnumUrovenChange	LevelAutoUpdate()
		{
			int scoreLevelOld = infoItemLevel.Value;
			StringBuilder sb = new StringBuilder();
			sb.Append(FrameworkCommon.GetText("APLevel")).Append(" = ").Append(infoItemLevel.Value).Append(", ")
				.Append(FrameworkCommon.GetText("APScore")).Append(" = ").Append((int)infoItemScore.Value).Append(" [%]\n");

			EnumUrovenChange urovenChange = EnumUrovenChange.None;
			// A score below the down limit (30 by default) lowers the level; above the up limit
			// (70) raises it. Scores from 30 to 70 inclusive keep the level.
			if (infoItemScore.Value < urovenDownMez)
			{
				if (LevelSetUpDown(false))
				{
					urovenChange = EnumUrovenChange.Down;
					sb.Append(FrameworkCommon.GetText("APLevelToEasy"));
				}
			}
			else if (infoItemScore.Value > urovenUpMez)
			{
				if (LevelSetUpDown(true))
				{
					urovenChange = EnumUrovenChange.Up;
					sb.Append(FrameworkCommon.GetText("APLevelToHard"));
				}
			}

			if (urovenChange == EnumUrovenChange.None)
				sb.Append(FrameworkCommon.GetText("APLevelToThis"));
			sb.Append(" = ").Append(infoItemLevel.Value);
			// Only an actual change offers Cancel. Cancel restores the old level through
			// TaskLevelSet and tells the task of the step back.
			if (MessageBox.Show(sb.ToString(), GetTextLanguage("Title")
							, urovenChange == EnumUrovenChange.None ? MessageBoxButton.OK : MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
			{
				TaskLevelSet(scoreLevelOld);
				TaskOnLevelChange(urovenChange == EnumUrovenChange.Up ? TaskConstants.EnumLevelChange.Down : TaskConstants.EnumLevelChange.Up);
				urovenChange = EnumUrovenChange.None;
			}
			return urovenChange;
		}
		/// <summary>
		/// The uroven change
		/// </summary>
		public enum EnumUrovenChange : int { None = 0, Down = 1, Easy = 2, Hard = 3, Up = 4 };
	
	
	
		/// <summary>
		/// Scores the level set up down.
		/// </summary>
		/// <param name="up">if set to <c>true</c> [up].</param>
		/// <returns><c>true</c> if the level was changed, <c>false</c> otherwise.</returns>
		public bool LevelSetUpDown(bool up)
		{
			// Even when the level is already at a bound and nothing changes, TaskOnLevelChange is
			// still called with the requested direction.
			bool state = false;
			if (!up)
			{
				if (infoItemLevel.Value > 1)
				{
					infoItemLevel.Value--;
					if (taskSetup != null) taskSetup.Items.adaptationLevel = infoItemLevel.Value;
					state = true;
				}
				else
					state = false;
			}
			else
			{
				if (infoItemLevel.Value < infoItemLevel.ValueMax)
				{
					infoItemLevel.Value++;
					if (taskSetup != null) taskSetup.Items.adaptationLevel = infoItemLevel.Value;
					state = true;
				}
				else
					state = false;
			}
			TaskOnLevelChange(up ? TaskConstants.EnumLevelChange.Up : TaskConstants.EnumLevelChange.Down);
			return state;
		}



		/// <summary>
		/// Scores the level set.
		/// </summary>
		/// <param name="urovenNew">The uroven new.</param>
		/// <returns><c>true</c> if the level was set, <c>false</c> otherwise.</returns>
		public bool TaskLevelSet(int urovenNew)
		{
			// Valid levels are 1..ValueMax; the new level is stored both on screen and in the
			// setup.
			if (urovenNew < 1 || urovenNew > infoItemLevel.ValueMax) return false;

			infoItemLevel.Value = taskSetup.Items.adaptationLevel = urovenNew;

			return true;
		}
		#endregion Level
		
		
		/// <summary>
		/// The uroven down mez
		/// </summary>
		public int urovenDownMez = 30;
		/// <summary>
		/// The uroven up mez
		/// </summary>
		public int urovenUpMez = 70;



		#region Taks classes

		#region CreateImageForGrid

		/// <summary>
		/// Creates the image for grid.
		/// </summary>
		/// <param name="grid">The grid.</param>
		/// <param name="row">The row.</param>
		/// <param name="col">The col.</param>
		/// <param name="bytesImage">The bytes image.</param>
		/// <param name="margin">The margin.</param>
		/// <param name="variant">The variant.</param>
		/// <returns>Image.</returns>
		protected Image CreateImageForGrid(Grid grid, int row, int col, byte[] bytesImage, int margin, FrameworkConstants.Image.EnumImageVariant variant = FrameworkConstants.Image.EnumImageVariant.None)
		{
			BitmapImage bitmapTmp = new BitmapImage();
			bitmapTmp.BeginInit();
			// The stream is set between BeginInit and EndInit so the rotation applies while
			// decoding.
			bitmapTmp.StreamSource = new MemoryStream(bytesImage);
			if (variant == FrameworkConstants.Image.EnumImageVariant.Rot90) bitmapTmp.Rotation = Rotation.Rotate90;
			if (variant == FrameworkConstants.Image.EnumImageVariant.Rot180) bitmapTmp.Rotation = Rotation.Rotate180;
			if (variant == FrameworkConstants.Image.EnumImageVariant.Rot270) bitmapTmp.Rotation = Rotation.Rotate270;
			bitmapTmp.EndInit();
			Image image = new Image()
							{   Stretch = Stretch.Uniform,
								Margin = new Thickness(margin)
							};
			// Mirroring is done through a TransformedBitmap, since BitmapImage has only rotation.
			// A variant is either a rotation or a mirror, never both.
			if (variant == FrameworkConstants.Image.EnumImageVariant.MirH || variant == FrameworkConstants.Image.EnumImageVariant.MirV)
			{
				TransformedBitmap transBitmapTmp = new TransformedBitmap();
				transBitmapTmp.BeginInit();
				if (variant == FrameworkConstants.Image.EnumImageVariant.MirH) transBitmapTmp.Transform = new ScaleTransform() { ScaleX = -1, ScaleY = +1 };
				if (variant == FrameworkConstants.Image.EnumImageVariant.MirV) transBitmapTmp.Transform = new ScaleTransform() { ScaleX = +1, ScaleY = -1 };
				transBitmapTmp.Source = bitmapTmp;
				transBitmapTmp.EndInit();
				image.Source = transBitmapTmp;
			}
			else
			{
				image.Source = bitmapTmp;
			}
			grid.Children.Add(image);
			Grid.SetRow(image, row);
			Grid.SetColumn(image, col);
			return image;
		}



		#endregion CreateImageForGrid
		#region TaskMakeSount
		/// <summary>
		/// Tasks the initialize media element.
		/// </summary>
		protected void TaskInitMediaElement()
		{
			taskMediaElement = new MediaElement { LoadedBehavior = MediaState.Manual };
			taskMediaElement.MediaEnded += TaskMakeSoundOnMediaEnded;
			// A sound that cannot play (e.g. a missing file) ends like a played one, so no await hangs.
			taskMediaElement.MediaFailed += TaskMakeSoundOnMediaEnded;
		}



		/// <summary>
		/// Tasks the make sound synchronous.
		/// </summary>
		/// <param name="dir">The dir.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="filePath">The file path.</param>
		/// <returns>Task.</returns>
		protected Task TaskMakeSoundSync(FrameworkConstants.EnumDataPathType dir, string fileName, params string[] filePath)
		{
			// Each call replaces the shared completion source, so only the newest sound's task
			// completes when playback ends.
			task = new TaskCompletionSource<bool>();
			// The path always uses the CommonSound folder, whatever dir is passed.
			var path = iFramework.ServerAppDataFiles.GetTotalStringPathAndFileName(GetDataPathFile(FrameworkConstants.EnumDataPathType.CommonSound, filePath), fileName);
			taskMediaElement.Source = new Uri(path, UriKind.RelativeOrAbsolute);
			taskMediaElement.Play();
			return task.Task;
		}



		/// <summary>
		/// Tasks the make sound on media ended.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		void TaskMakeSoundOnMediaEnded(object sender, RoutedEventArgs e)
		{
			taskMediaElement.Stop();
			// TrySetResult tolerates a completion that has already been set.
			task.TrySetResult(true);
		}




		/// <summary>
		/// Makes the sound.
		/// </summary>
		/// <param name="mediaElement">The media element.</param>
		/// <param name="dir">The dir.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="filePath">The file path.</param>
		protected void MakeSound(MediaElement mediaElement, FrameworkConstants.EnumDataPathType dir, string fileName, params string[] filePath)
		{
			// As in TaskMakeSoundSync, the sound comes from CommonSound regardless of dir.
			var path = iFramework.ServerAppDataFiles.GetTotalStringPathAndFileName(GetDataPathFile(FrameworkConstants.EnumDataPathType.CommonSound, filePath), fileName);
			mediaElement.Source = new Uri(path, UriKind.RelativeOrAbsolute);
			mediaElement.Play();
		}
		#endregion TaskMakeSound



		#region Get Some Infos Data
		/// <summary>
		/// Texts the language.
		/// </summary>
		/// <param name="textIdent">The text ident.</param>
		/// <returns>System.String.</returns>
		public string GetTextLanguage(string textIdent)
		{
			return FrameworkCommon.GetText(textIdent, (string)TaskDescItemGet(EnumTaskDescItem.Name), taskEntry.subTask);
		}



		/// <summary>
		/// Gets the data path file.
		/// </summary>
		/// <param name="dirType">Type of the dir.</param>
		/// <param name="dirs">The dirs.</param>
		/// <returns>System.String.</returns>
		public string GetDataPathFile(FrameworkConstants.EnumDataPathType dirType, params string[] dirs)
		{
			return iFramework.GetDataPathFile(dirType, TaskDescItemGet(EnumTaskDescItem.Name).ToString(), dirs);
		}



		/// <summary>
		/// Gets the setup path file.
		/// </summary>
		/// <param name="dirBase">The dir base.</param>
		/// <param name="dirs">The dirs.</param>
		/// <returns>System.String.</returns>
		public string GetSetupPathFile(FrameworkConstants.EnumSetupPathType dirBase, params string[] dirs)
		{
			return iFramework.GetSetupPathFile(dirBase, FrameworkCommon.EnumPathParams.None, TaskDescItemGet(EnumTaskDescItem.Name).ToString(), dirs);
		}
		#endregion Get
		#endregion Taks classes

		#region MeasureData
		/// <summary>
		/// The measure data Values
		/// </summary>
		protected MeasureData measureData;
		public MeasureData MeasureData
		{
			get
			{
				// This is created lazily and named after the task, with the framework's supervisor
				// info. Members that use the field directly need this getter to have run first.
				if(measureData == null) 
					measureData = new MeasureData(TaskDescItemGet(EnumTaskDescItem.Name).ToString()) { supVision = iFramework.SupVisionInfo };
				return measureData;
			}
		}




		protected virtual void MeasureSetAppAndTaskInfo(bool supVisor = false)
		{
			MeasureData.Device.DateTime = DateTime.Now;
			measureData.Device.Name = TaskDescItemGet(EnumTaskDescItem.Name).ToString();

			var deviceType = measureData.Device.InfoGroups.GetOrCreate(ConstantItems.Device.InfoGroups.Names.DeviceType);
			deviceType.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.DeviceTypeDataNames.Name).Value = TaskDescItemGet(EnumTaskDescItem.Name).ToString();
			// Each version part is cast to byte, so components above 255 wrap. An unset Version
			// item makes this cast throw.
			var version = (Version)TaskDescItemGet(EnumTaskDescItem.Version);
			deviceType.Items.Add(new DataValueVersion(ConstantItems.Device.InfoGroups.DeviceTypeDataNames.Version, (byte)version.Major, (byte)version.Minor, (byte)version.Build, (byte)version.Revision));
			deviceType.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.DeviceTypeDataNames.Desc).Value = TaskDescItemGet(EnumTaskDescItem.Desc).ToString();
			deviceType.Items.GetOrCreate<DataValueDateTime>(ConstantItems.Device.InfoGroups.DeviceTypeDataNames.DateTimeCreated).Value = (DateTime)TaskDescItemGet(EnumTaskDescItem.Created);
			deviceType.Items.GetOrCreate<DataValueDateTime>(ConstantItems.Device.InfoGroups.DeviceTypeDataNames.DateTime).Value = timeOfTask.DateTimeStart;

			InfoGroup taskType = measureData.Device.InfoGroups.GetOrCreate(ConstantItems.Device.InfoGroups.Names.TaskType);
			taskType.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.TaskTypeDataNames.Name).Value = GetTextLanguage("Title");
			taskType.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.TaskTypeDataNames.NameShort).Value = GetTextLanguage("TitleShort");
			taskType.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.TaskTypeDataNames.SubTaskType).Value = "...";
			InfoGroup taskParams = measureData.Device.InfoGroups.GetOrCreate(ConstantItems.Device.InfoGroups.Names.TaskParams);
			// The first line went through the property getter, so measureData exists here.
			taskParams.Items.GetOrCreate<DataValueDateTime>(ConstantItems.Device.InfoGroups.TaskParamsDataNames.DateTime).Value = MeasureData.TimeStart;
			taskParams.Items.GetOrCreate<DataValueTimeSpan>(ConstantItems.Device.InfoGroups.TaskParamsDataNames.TimeDuration).Value = timeOfTask.TimeTotal;

			var userIdent = measureData.Device.InfoGroups.GetOrCreate(ConstantItems.Device.InfoGroups.Names.UserIdent);
			userIdent.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.UserIdentDataNames.Area).Value = InfoUserStatic.Info.TargetArea;
			userIdent.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.UserIdentDataNames.Location).Value = InfoUserStatic.Info.TargetLocation;
			userIdent.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.UserIdentDataNames.Ident).Value = UserIdentAndPsw.GetOnlyValidItems(InfoUserStatic.Info.Ident);

			// Supervisor details are added only on request, and only when present.
			if (supVisor && measureData.supVision != null)
			{
				InfoGroup supVisorItem = measureData.Device.InfoGroups.GetOrCreate(ConstantItems.Device.InfoGroups.Names.SupVisor);
				supVisorItem.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.SupVisorDataNames.Name).Value = measureData.supVision.NameXML;
				supVisorItem.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.SupVisorDataNames.Address).Value = measureData.supVision.AddressXML;
				supVisorItem.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.SupVisorDataNames.Contact).Value = measureData.supVision.ContactXML;
			}
		}



		protected bool DBSelectPatient()
		{
			UniversalStorageV4.AppExt.UniStoreSimple.Storage.SelectPatient();
			// Patient data is taken only when the storage reports a selected patient. Cancelling
			// the selection leaves the current data unchanged.
			if (UniversalStorageV4.AppExt.UniStoreSimple.Storage.actualPatientDataValue != null)
			{
				MeasureData.UserFromPatient(UniversalStorageV4.AppExt.UniStoreSimple.Storage.actualPatientDataValue);
				infoItemPatient.Value = UniversalStorageV4.AppExt.UniStoreSimple.Storage.GetActualPatientName();
				return true;
			}
			return false;
		}



		protected DataValueInfoDevice[] DBSelectDeviceToLoad(string deviceName)
		{
			UniversalStorageV4.AppExt.UniStoreSimple.Storage.DeviceName = deviceName;
			var measureDatas = UniversalStorageV4.AppExt.UniStoreSimple.Storage.SelectData();
			// Null is returned with no patient selected, with an empty selection, or when the
			// first record belongs to another device. Only the first record is checked.
			if (UniversalStorageV4.AppExt.UniStoreSimple.Storage.actualPatientDataValue == null)
			{
				return null;
			}
			if (measureDatas == null || measureDatas.Length == 0)
			{
				return null;
			}
			if (measureDatas[0].Name != deviceName)
			{
				MessageBox.Show("Vybraná data nejsou pro " + deviceName + "!\nOpakujte výběr znova!", "!!! Chybný výběr dat !!!");
				return null;
			}
			return measureDatas;
		}



		protected void MeasureSendData()
		{
			infoItemTextGlobal.Color = Colors.Green;
			// A two-second countdown is shown first. Upload happens afterwards only if server
			// contact is allowed, a network is up, communication is enabled and the user is a
			// TestManager; otherwise the message is cleared.
			timeOfTask.TimeToZero(TimeSpan.FromSeconds(2),
				(timeElapsed) => { infoItemTextGlobal.Value = "Úloha ůspěšně dokončena [ Pokračování za " + ((int)(timeElapsed.TotalSeconds + 1)).ToString() + "s ]"; },
				(tag) =>
				{
					if (!iFramework.ConfigMain.settingsServer.HasFlag(FrameworkConstants.EnumCommunWithServer.LocalOnly) && NetworkInterface.GetIsNetworkAvailable() && iFramework.ServerCommunEnabled && InfoUserStatic.Info.UserType == UserIdentAndPsw.EnumUserType.TestManager)
					{
						// Device and user info is filled in right before sending so it reflects
						// the finished run.
						MeasureSetAppAndTaskInfo();
						infoItemTextGlobal.Value = "Odesilaji se vysledky ulohy";
						iFramework.DataToServerClass<DataValueInfoDevice>( FrameworkConstants.EnumCommunWithServer.TaskData
																		 , TaskDescItemGet(EnumTaskDescItem.Name).ToString()
																		 , measureData.Device);
						timeOfTask.TimeToZero(TimeSpan.FromSeconds(2),
							(timeElapsed) => { infoItemTextGlobal.Value = "Výsledky úlohy odeslány pod kodem: '" + UserIdentAndPsw.GetOnlyValidItems(InfoUserStatic.Info.Ident) + "' [ Pokračování za " + ((int)(timeElapsed.TotalSeconds + 1)).ToString() + "s ]"; },
							(tag2) =>
							{
								infoItemTextGlobal.Clear();
							});
					}
					else infoItemTextGlobal.Clear();
				});
		}
		#endregion MeasureData HeartRate
	}
}
