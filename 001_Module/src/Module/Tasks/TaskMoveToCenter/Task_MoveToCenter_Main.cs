/*
 * Runs a pointer-driven game on one canvas in three modes: catching falling pictures with a user
 * image that follows the mouse, shooting them with a crosshair, or clicking away objects launched
 * toward a central target. The framework drives the lifecycle. TaskOnNew clears and lays out a
 * round for the current mode, TaskOnStart spawns the first object and starts the timers, and
 * TaskOnStop tears objects down. timerCreateObject spawns objects at a level-dependent interval,
 * and timerTargetCheck scores catches or drains the defence score. Score is the percentage of
 * objects caught, except in defence mode, where it starts at 100 and only falls.
 */
using System.IO;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using FrameworkClasses.TaskBase;
using FrameworkClasses.ModuleBase;

using Xceed.Wpf.Toolkit;
using System.Collections.Generic;


namespace Module.Tasks.TaskMoveToCenter
{
	public class TaskMoveToCenterMain : TaskClassBase<TaskSetupBase, TaskParamsBase>
	{
		public static TaskEntry[] TaskEntries = new TaskEntry[]
		{
			new TaskEntry
			{
				pictureName = "Tasks/MoveToCenter/01TaskButtonsPics/MoveToCenterPic"
			}
		};

		public const string TaskInternalName = "MoveToCenter";
		

		/// <summary>
		/// Wires both timer handlers before the await, so the handlers are in place even though the
		/// crosshair picture arrives later; being async void, the framework's call returns at the
		/// await.
		/// </summary>
		protected override async void TaskOnCreate()
		{
			TaskDescItemAdd(FrameworkClasses.TaskBase.EnumTaskDescItem.Name, TaskInternalName);
			TaskDescItemAdd(FrameworkClasses.TaskBase.EnumTaskDescItem.Created, DateTime.ParseExact("2015y03m30d", "yyyy'y'MM'm'dd'd'", null));
			TaskDescItemAdd(FrameworkClasses.TaskBase.EnumTaskDescItem.Version, new Version(1, 2, 0, 0));

			InfoItemsDefault = FrameworkClasses.TaskBase.TaskConstants.EnumInfoItemDefault.Level | FrameworkClasses.TaskBase.TaskConstants.EnumInfoItemDefault.ScorePercent |
				FrameworkClasses.TaskBase.TaskConstants.EnumInfoItemDefault.Errors | FrameworkClasses.TaskBase.TaskConstants.EnumInfoItemDefault.Time;
			InfoItemsAdd(2, infoItemObjectsTotal);

			// The identifiers given here are the strings TaskOnUserButton switches on.
			ControlButtonsSet(FrameworkClasses.Common.EnumNumber.First, "Time05min", "Time10min", "Time15min", "Time20min", "XXXXX", "Stop", "XXXXX", buttonFallingCatch, buttonFallingShot, buttonTarget, "XXXXX", "LevelMinus", "LevelPlus", "XXXXX", "Info", "XXXXX", "Back");

			taskGUIItems[FrameworkClasses.Common.EnumNumber.First] = new FrameworkClasses.Common.TaskGUIItem { number = FrameworkClasses.Common.EnumNumber.First, guiItem = FrameworkClasses.Common.EnumGUIItem.Canvas };


			// Each tick adds one object for the current mode; ticks in other modes do nothing.
			timerCreateObject.Tick += delegate (object sender, EventArgs e)
			{
				switch (mode)
				{
					case EnumMode.FallingToCatch:
					case EnumMode.FallingToShot:
						CreateNewFallingObject();
						break;

					case EnumMode.DefenceTarget:
						CreateNewObjectToTarget();
						break;
				}
			};

			timerTargetCheck.Tick += delegate (object sender, EventArgs e)
			{
				switch (mode)
				{
					case EnumMode.FallingToCatch:
						lock (fallingObjects)
						{
							// The key count is read once and the index walks down, so removing a
							// caught object never runs through a live dictionary enumerator.
							int i = fallingObjects.Keys.Count;
							while (--i >= 0)
							{
								FallingObject fallingObject = fallingObjects[fallingObjects.Keys.ElementAt(i)];

								// Canvas.Top stays NaN until the storyboard first sets it, so
								// objects whose animation has not yet started are skipped.
								double objectBottom = (double)fallingObject.image.GetValue(Canvas.TopProperty) + fallingObject.image.Height;
								double userTop = (double)userImage.GetValue(Canvas.TopProperty);
								if (double.IsNaN(objectBottom) || objectBottom <= userTop)
									continue;

								// A catch needs the object's left or right edge strictly inside
								// the user image's span. For example, with the user at left 100
								// and width 60 the span is 100 to 160; an object at left 90 with
								// width 40 ends at 130, which is inside, so it counts.
								if (((double)fallingObject.image.GetValue(Canvas.LeftProperty) > (double)userImage.GetValue(Canvas.LeftProperty) && (double)fallingObject.image.GetValue(Canvas.LeftProperty) < (double)userImage.GetValue(Canvas.LeftProperty) + userImage.Width) ||
									((double)fallingObject.image.GetValue(Canvas.LeftProperty) + fallingObject.image.Width > (double)userImage.GetValue(Canvas.LeftProperty) && (double)fallingObject.image.GetValue(Canvas.LeftProperty) + fallingObject.image.Width < (double)userImage.GetValue(Canvas.LeftProperty) + userImage.Width))
								{
									objectCatch++;
									// The score is the percent of spawned objects caught: 3 caught
									// out of 4 spawned gives 75.
									infoItemScore.Value = 100d * objectCatch / infoItemObjectsTotal.Value;

									RemoveFallingObject(fallingObject);

									System.Media.SystemSounds.Beep.Play();
								}
							}
						}
						break;

					case EnumMode.DefenceTarget:
						lock (objectsToTarget)
						{
							if (objectsToTarget.onTargetCount > 0)
							{
								// Each 500 ms check takes a third of a point per object on target.
								// Two objects on target cost about 0.67 per tick, or about 1.33
								// per second.
								infoItemScore.Value = infoItemScore.Value - (float)objectsToTarget.onTargetCount / 3;

								// The score is clamped at zero, and reaching it ends the run.
								if (infoItemScore.Value < 0)
								{
									infoItemScore.Value = 0;

									TaskAction(FrameworkClasses.TaskBase.TaskConstants.EnumTaskAction.IntStop);
								}
							}
						}
						break;
				}
			};


			byte[] image = await iFramework.ServerAppDataFiles.LoadFileAsBinary(GetDataPathFile(FrameworkClasses.Common.FrameworkConstants.EnumDataPathType.ProgDataTask), "GunCross.png");

			// The bytes become the crosshair picture used in the shooting and defence modes.
			puskaImage.Source = XUtils.Graphics.ImageCommon.BitmapImageFromBytes(image);
		}

		protected override void TaskOnInit()
		{
			infoItemScore.DesDigits = 0;

			// Both data sets read from subfolders of the task's data directory, one for the
			// falling modes and one for defence.
			dataPossibleFalling.Directory = Path.GetFullPath(iFramework.ServerAppDataFiles.GetDirFilePath(GetDataPathFile(FrameworkClasses.Common.FrameworkConstants.EnumDataPathType.ProgDataTask, "Falling")));
			dataPossibleDefence.Directory = Path.GetFullPath(iFramework.ServerAppDataFiles.GetDirFilePath(GetDataPathFile(FrameworkClasses.Common.FrameworkConstants.EnumDataPathType.ProgDataTask, "Defence")));

			// Starting in catch mode overrides the field's DefenceTarget default and also opens
			// the first round through IntNew.
			TaskOnUserButton(buttonFallingCatch);
		}

		protected override void TaskOnClose()
		{
			timerCreateObject.Stop();
			timerTargetCheck.Stop();

			// Removing every child drops the game pictures; the cursor is restored because
			// TaskOnStart hides it.
			taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Children.Clear();

			taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Cursor = Cursors.Arrow;
		}

		protected override void TaskOnTimer()
		{
			// The run ends when the time chosen with the Time buttons is used up.
			if (TaskStateActual == TaskConstants.EnumTaskState.Run && timeOfTask.TimeTotal >= timeTotal)
				TaskAction(TaskConstants.EnumTaskAction.IntStop);
		}

		protected override void TaskOnSizeChange()
		{
			// The canvas takes the size of the first grid cell.
			taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
			taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;

			taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Background = XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.White);

			taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.UpdateLayout();

			// The clip hides objects that start above the top edge or fall below the bottom.
			RectangleGeometry clipRectangle = new RectangleGeometry();
			clipRectangle.Rect = new Rect(0, 0, taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Width, taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Height);

			taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Clip = clipRectangle;

			// Re-running the level logic resizes the pictures to the new canvas and starts a fresh
			// round.
			TaskOnLevelChange(FrameworkClasses.TaskBase.TaskConstants.EnumLevelChange.None);
		}

		protected override void TaskOnLevelChange(FrameworkClasses.TaskBase.TaskConstants.EnumLevelChange action)
		{
			// The size unit k comes from the shorter canvas side and shrinks as the level rises. A
			// canvas of 800 by 600 at level 1 gives 600 / 6 = 100, so the target is 80, the user
			// image 120 and the crosshair 70.
			double k = (int)Math.Min(taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.ActualWidth, taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.ActualHeight) / (5 + infoItemLevel.Value);

			targetImage.Width = targetImage.Height = 0.8f * k;

			userImage.Width = userImage.Height = 1.2f * k;

			puskaImage.Width = puskaImage.Height = 0.7f * k;
			
			// Higher levels spawn faster: level 1 gives 6000 ms and level 5 gives 2000 ms.
			timerCreateObject.Interval = TimeSpan.FromMilliseconds(1000 + 5000 / infoItemLevel.Value);

			// Any change of level or size discards the running round.
			TaskAction(FrameworkClasses.TaskBase.TaskConstants.EnumTaskAction.IntNew);
		}

		protected override void TaskOnCanvasMousePosition(FrameworkClasses.Common.FrameworkConstants.EnumMouseAction mouseAction, Point position, FrameworkClasses.Common.EnumNumber number)
		{
			switch (mouseAction)
			{
				case FrameworkClasses.Common.FrameworkConstants.EnumMouseAction.LeftDown:
					switch (mode)
					{
						// Removes at most one object per click, the first one found whose centre
						// is closer than half its width.
						case EnumMode.FallingToShot:
							lock (fallingObjects)
							{
								int i = fallingObjects.Keys.Count;
								while (--i >= 0)
								{
									FallingObject fallingObject = fallingObjects[fallingObjects.Keys.ElementAt(i)];

									double x = (double)fallingObject.image.GetValue(Canvas.LeftProperty) + fallingObject.image.Width / 2;
									double y = (double)fallingObject.image.GetValue(Canvas.TopProperty) + fallingObject.image.Height / 2;
									// A click at (110, 210) on an object centred at (100, 200)
									// with width 40 is about 14.1 from the centre, which is under
									// 20, so it hits.
									if (Math.Sqrt((position.X - x) * (position.X - x) + (position.Y - y) * (position.Y - y)) < fallingObject.image.Width / 2)
									{
										objectCatch++;
										infoItemScore.Value = 100d * objectCatch / infoItemObjectsTotal.Value;

										RemoveFallingObject(fallingObject);

										break;
									}
								}
							}
							break;

						case EnumMode.DefenceTarget:
							// Every object under the click is marked Kill and acted on, so
							// overlapping objects can all go with one click.
							lock (objectsToTarget.objects)
							{
								foreach (ObjectToTarget objectToTarget in objectsToTarget.objects)
								{
									double x = (double)objectToTarget.image.GetValue(Canvas.LeftProperty) + objectToTarget.image.ActualWidth / 2;
									double y = (double)objectToTarget.image.GetValue(Canvas.TopProperty) + objectToTarget.image.ActualHeight / 2;
									if (Math.Sqrt((position.X - x) * (position.X - x) + (position.Y - y) * (position.Y - y)) < objectToTarget.image.ActualWidth / 2)
									{
										objectToTarget.action = ObjectToTarget.EnumAction.Kill;
										objectToTarget.Action();
									}
								}
							}
							break;
					}
					break;

				case FrameworkClasses.Common.FrameworkConstants.EnumMouseAction.Move:
					switch (mode)
					{
						case EnumMode.FallingToCatch:
							// Only the horizontal position follows the mouse; the user image stays
							// on the bottom edge.
							Canvas.SetLeft(userImage, position.X - userImage.Width / 2);
							break;

						case EnumMode.FallingToShot:
						case EnumMode.DefenceTarget:
							// The crosshair is centred on the pointer.
							puskaImage.SetValue(Canvas.LeftProperty, (double)(position.X - puskaImage.ActualWidth / 2));
							puskaImage.SetValue(Canvas.TopProperty, (double)(position.Y - puskaImage.ActualHeight / 2));
							break;
					}
					break;
			}
		}

		protected override void TaskOnUserButton(string buttonIdent)
		{
			switch (buttonIdent)
			{
				case "Time05min":
				case "Time10min":
				case "Time15min":
				case "Time20min":
					// Characters 4 and 5 of the identifier give the minutes: "Time10min" gives
					// "10", so 600 seconds.
					timeTotal = TimeSpan.FromSeconds(60 * byte.Parse(buttonIdent.Substring(4, 2)));

					iFramework.ControlButtonsState(FrameworkClasses.Common.EnumControlButtonState.SelectFirst, buttonIdent, "Time05min", "Time10min", "Time15min", "Time20min");

					// Choosing a time starts the run, and the return skips the mode handling
					// below.
					TaskAction(FrameworkClasses.TaskBase.TaskConstants.EnumTaskAction.IntStart);

					return;

				case buttonFallingCatch: mode = EnumMode.FallingToCatch; break;
				case buttonFallingShot: mode = EnumMode.FallingToShot; break;
				case buttonTarget: mode = EnumMode.DefenceTarget; break;
				// "ModeSet" keeps the current mode but still reselects its button and starts a new
				// round.
				case "ModeSet": break;

				// Identifiers not listed here are left alone by this method.
				default:
					return;
			}

			iFramework.ControlButtonsState(FrameworkClasses.Common.EnumControlButtonState.SelectFirst, buttonIdent, buttonFallingCatch, buttonFallingShot, buttonTarget);

			TaskAction(FrameworkClasses.TaskBase.TaskConstants.EnumTaskAction.IntNew);
		}

		/// <summary>
		/// Stops everything from the previous round before building the scene for the current mode,
		/// so it is safe to call at any time.
		/// </summary>
		protected override TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
		{
			timerCreateObject.Stop();
			timerTargetCheck.Stop();

			foreach (FallingObject fallingObject in fallingObjects.Values)
				fallingObject.storyboard.Stop();
			fallingObjects.Clear();

			objectsToTarget.Clear();

			// Both counters restart at zero, so object names and score percentages start over.
			objectCatch = infoItemObjectsTotal.Value = 0;

			taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Children.Clear();

			switch (mode)
			{
				case EnumMode.FallingToCatch:
					// Next advances the falling data set; the "A-" entry is the user's picture and
					// the "B-" entry the falling pictures.
					dataPossibleFalling.Next();

					userImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(dataPossibleFalling[IdentFileA], UriKind.RelativeOrAbsolute));

					taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Children.Add(userImage);
					// The user image starts at the right edge, out of view, until the mouse moves
					// it.
					Canvas.SetLeft(userImage, taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.ActualWidth);
					Canvas.SetTop(userImage, taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.ActualHeight - userImage.Height);
					Panel.SetZIndex(userImage, 1000);

					infoItemScore.Value = 0;

					break;

				case EnumMode.FallingToShot:
					taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Children.Add(puskaImage);
					Panel.SetZIndex(puskaImage, 2000);

					infoItemScore.Value = 0;

					// Shooting mode reuses the catch setup, so it also gets the user image and a
					// new data set.
					goto case EnumMode.FallingToCatch;

				case EnumMode.DefenceTarget:
					dataPossibleDefence.Next();

					// In defence the "B-" entry is the central target and the "A-" entry the
					// incoming objects.
					targetImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(dataPossibleDefence[IdentFileB], UriKind.RelativeOrAbsolute));

					taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Children.Add(targetImage);
					targetImage.SetValue(Canvas.LeftProperty, (double)(taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.ActualWidth / 2 - targetImage.Width / 2));
					targetImage.SetValue(Canvas.TopProperty, (double)(taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.ActualHeight / 2 - targetImage.Height / 2));

					taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Children.Add(puskaImage);
					Panel.SetZIndex(puskaImage, 2000);

					// Defence starts at full score because the check timer only ever subtracts.
					infoItemScore.Value = 100;

					break;
			}

			return FrameworkClasses.TaskBase.TaskConstants.EnumTaskOnReturn.OK;
		}

		protected override TaskConstants.EnumTaskOnReturn TaskOnStart(TaskConstants.EnumTaskAction action)
		{
			// The cursor is hidden because the crosshair or user image follows the pointer
			// instead.
			taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Cursor = Cursors.None;

			switch (mode)
			{
				case EnumMode.FallingToCatch:
					timerTargetCheck.Interval = TimeSpan.FromMilliseconds(200);

					// The first object appears at once; the create timer's first tick comes only
					// after one full interval.
					CreateNewFallingObject();

					timerCreateObject.Start();
					timerTargetCheck.Start();

					break;

				// Shooting needs no check timer, because hits come from clicks.
				case EnumMode.FallingToShot:
					CreateNewFallingObject();

					timerCreateObject.Start();

					break;

				case EnumMode.DefenceTarget:
					timerTargetCheck.Interval = TimeSpan.FromMilliseconds(500);

					CreateNewObjectToTarget();

					timerCreateObject.Start();
					timerTargetCheck.Start();

					break;
			}

			return TaskConstants.EnumTaskOnReturn.OK;
		}

		protected override TaskConstants.EnumTaskOnReturn TaskOnStop(TaskConstants.EnumTaskAction action)
		{
			timerCreateObject.Stop();
			timerTargetCheck.Stop();

			foreach (FallingObject fallingObject in fallingObjects.Values)
				fallingObject.storyboard.Stop();
			fallingObjects.Clear();

			objectsToTarget.Clear();

			// An empty identifier clears the selection among the time buttons.
			iFramework.ControlButtonsState(FrameworkClasses.Common.EnumControlButtonState.SelectFirst, string.Empty, "Time05min", "Time10min", "Time15min", "Time20min");

			return FrameworkClasses.TaskBase.TaskConstants.EnumTaskOnReturn.OK;
		}

		/// <summary>
		/// Spawns one picture at a random spot along the top and drops it over the full canvas
		/// height in 5 seconds; objects that reach the bottom count as missed.
		/// </summary>
		private void CreateNewFallingObject()
		{
			// Counting first makes the new total part of the object's name and its dictionary key.
			infoItemObjectsTotal.Value++;

			FallingObject fallingObject = new FallingObject();

			fallingObject.image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(dataPossibleFalling[IdentFileB], UriKind.RelativeOrAbsolute));

			int k = (int)Math.Min(taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.ActualWidth, taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.ActualHeight) / (5 + infoItemLevel.Value);
			
			// The size varies by up to a third of k: with k = 100, random.Next(-33, 33) gives 67
			// to 132.
			fallingObject.image.Width = fallingObject.image.Height = k + random.Next(-(int)(k / 3d), (int)(k / 3d));

			taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Children.Add(fallingObject.image);

			// Keeps a 10-pixel margin; a canvas narrower than the picture plus 20 (or not yet laid
			// out) gives the left margin.
			double x = fallingObject.image.Width / 2 + random.Next(10, Math.Max(10, (int)(taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.ActualWidth - fallingObject.image.Width - 10)));
			Canvas.SetLeft(fallingObject.image, x - fallingObject.image.Width / 2);

			// Starting one height above the top lets the picture slide in from out of view.
			fallingObject.animation.From = -fallingObject.image.Height;
			fallingObject.animation.To = taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Height;
			fallingObject.animation.Duration = fallingObject.storyboard.Duration = TimeSpan.FromSeconds(5);

			Storyboard.SetTarget(fallingObject.animation, fallingObject.image);
			Storyboard.SetTargetProperty(fallingObject.animation, new PropertyPath("(Canvas.Top)"));
			fallingObject.storyboard.Children.Add(fallingObject.animation);

			// The name is the dictionary key: the object's number, unique within the round.
			fallingObject.storyboard.Name = "A" + infoItemObjectsTotal.Value;

			lock (fallingObjects)
				fallingObjects.Add(fallingObject.storyboard.Name, fallingObject);

			// The sender is the storyboard's clock group, whose Timeline is the storyboard itself,
			// so its Name finds the object.
			fallingObject.storyboard.Completed += delegate (object sender, EventArgs e)
			{
				var clockGroup = (ClockGroup)sender;
				var storyboard = (Storyboard)clockGroup.Timeline;

				FallingObject completedObject = fallingObjects[storyboard.Name];

				RemoveFallingObject(completedObject);

				// Reaching the bottom lowers the percentage, since the total grew but the catch
				// count did not.
				infoItemScore.Value = 100d * objectCatch / infoItemObjectsTotal.Value;
			};

			fallingObject.storyboard.Begin();

			// In shooting mode the user image jumps to each new object's column.
			if (mode == EnumMode.FallingToShot)
				userImage.SetValue(Canvas.LeftProperty, (double)(x - userImage.Width / 2));
		}

		/// <summary>
		/// Stops the animation first, then drops the object from the dictionary and its picture
		/// from the canvas.
		/// </summary>
		private void RemoveFallingObject(FallingObject fallingObject)
		{
			fallingObject.storyboard.Stop();

			lock (fallingObjects)
				fallingObjects.Remove(fallingObject.storyboard.Name);

			taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Children.Remove(fallingObject.image);
		}

		/// <summary>
		/// Builds an object tied to the current level, the shared collection and the canvas, and
		/// lists it before Start sets it moving.
		/// </summary>
		private void CreateNewObjectToTarget()
		{
			infoItemObjectsTotal.Value++;

			ObjectToTarget objectToTarget = new ObjectToTarget { level = infoItemLevel.Value, objects = objectsToTarget };

			objectToTarget.image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(dataPossibleDefence[IdentFileA], UriKind.RelativeOrAbsolute));

			objectToTarget.canvas = taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas;

			taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.Children.Add(objectToTarget.image);

			objectsToTarget.objects.Add(objectToTarget);

			// The canvas size is passed as whole pixels.
			objectToTarget.Start((int)taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.ActualWidth, (int)taskGUIItems[FrameworkClasses.Common.EnumNumber.First].canvas.ActualHeight);
		}


		// Fields

		public enum EnumMode { FallingToCatch, FallingToShot, DefenceTarget }
		/// <summary>
		/// TaskOnInit switches to catch mode, so this default is replaced before the first round.
		/// </summary>
		private EnumMode mode = EnumMode.DefenceTarget;

		/// <summary>
		/// These identifiers also serve as the mode buttons' names in ControlButtonsSet.
		/// </summary>
		const string buttonFallingCatch = "FallingCatch";
		const string buttonFallingShot = "FallingShot";
		const string buttonTarget = "Target";

		Image targetImage = new Image();
		Image userImage = new Image();
		Image puskaImage = new Image();

		/// <summary>
		/// Dispatcher timers tick on the UI thread, so their handlers can change canvas children
		/// directly.
		/// </summary>
		DispatcherTimer timerCreateObject = new DispatcherTimer();
		DispatcherTimer timerTargetCheck = new DispatcherTimer();

		/// <summary>
		/// Keyed by storyboard name, so the Completed handler can find its object from the
		/// storyboard alone.
		/// </summary>
		Dictionary<string, FallingObject> fallingObjects = new Dictionary<string, FallingObject>();

		Random random = new Random();

		/// <summary>
		/// Ten minutes until a time button picks another value.
		/// </summary>
		TimeSpan timeTotal = TimeSpan.FromSeconds(600);

		ObjectsToTarget objectsToTarget = new ObjectsToTarget();

		FrameworkClasses.TaskBase.InfoItemGener<int> infoItemObjectsTotal = new FrameworkClasses.TaskBase.InfoItemGener<int> { Name = "Objeků" };

		int objectCatch;

		/// <summary>
		/// Prefixes that select a file from each data set's entries.
		/// </summary>
		const string IdentFileA = "A-";
		const string IdentFileB = "B-";

		Utils.SourceDirsAndFiles dataPossibleFalling = new Utils.SourceDirsAndFiles { Mode = Utils.SourceDirsAndFiles.EnumMode.AutoReload, Idents = new string[] { IdentFileA, IdentFileB } };
		Utils.SourceDirsAndFiles dataPossibleDefence = new Utils.SourceDirsAndFiles { Mode = Utils.SourceDirsAndFiles.EnumMode.AutoReload, Idents = new string[] { IdentFileA, IdentFileB } };
	}



	/// <summary>
	/// One falling picture together with the storyboard and animation that drive its Canvas.Top.
	/// </summary>
	public class FallingObject
	{
		/// <summary>
		/// The 100-pixel size is replaced on spawn; Uniform keeps the picture's aspect ratio.
		/// </summary>
		public Image image = new Image { Width = 100, Height = 100, Stretch = Stretch.Uniform };
		public Storyboard storyboard = new Storyboard();
		public DoubleAnimation animation = new DoubleAnimation();
	}
}
