/*
 * Runs a fusion exercise that draws two coloured copies of one cross picture on a canvas and
 * shifts them apart horizontally, in one of four modes picked with buttons. Mouse presses and keys
 * set a held direction, an auto-mode stage or a Test distance. The timer then steps the shared
 * distance field, and PictureMoveAction turns distance and distanceStart into image positions and
 * info panel angles. TaskOnNew clears the canvas and rebuilds the bitmaps through UpravObrazky.
 * PictureMoveAction does nothing until those bitmaps exist, so that rebuild must come before any
 * movement shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using FrameworkUtils.ColorGlasses;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Controls;
using XUtils.DialogsSimple;
using XUtils.Graphics;
using XUtils.Resources;
using System.Windows.Media;

namespace Module.Tasks.TaskFuse
{
	public class TaskFuseMain : TaskClassBase<TaskFuseSetup, TaskParamsBase>
	{
		/// <summary>
		/// Also used as the text group when FrameworkCommon.GetText names the info items.
		/// </summary>
		public const string TaskInternalName = "Fuse";

		/// <summary>
		/// Pen stroke state in AutoFromUser mode: None until the button goes down, Progress while
		/// points are collected, and Done after release, so later presses start no new stroke until
		/// TaskOnNew resets it.
		/// </summary>
		private enum EnumDrawing
		{
			None,
			Progress,
			Done
		}

		/// <summary>
		/// Requests for PictureMoveAction: Center resets distance according to the mode, the
		/// convergence variants lower distance by one and the divergence variants raise it by one.
		/// </summary>
		private enum EnumMoveAction
		{
			Center,
			ConvergenceManual,
			DivergenceManual,
			ConvergenceAuto,
			DivergenceAuto
		}

		/// <summary>
		/// Direction held while a key or mouse button is down in Manual mode; TaskOnTimer steps
		/// distance once per tick while it is not None.
		/// </summary>
		private enum EnumMoveDir
		{
			None,
			Diver,
			Conver
		}

		/// <summary>
		/// The auto modes advance this one step per arrow key press in Keys; TaskOnTimer moves the
		/// pictures only in Move, and reaching End wraps back to Center.
		/// </summary>
		private enum EnumMoveStage
		{
			None,
			Center,
			Move,
			Stop,
			End
		}

		/// <summary>
		/// The names must match the button keys exactly, because TaskOnUserButton turns the pressed
		/// key into this enum with Enum.Parse.
		/// </summary>
		public enum EnumTaskType
		{
			Manual,
			AutoFromZero,
			AutoFromUser,
			Test
		}


		#region vars, initial

		//
		// button keys
		//
		private const string buttonManual = "Manual";
		private const string buttonAutoFromZero = "AutoFromZero";
		private const string buttonAutoFromUser = "AutoFromUser";
		private const string buttonTest = "Test";
		private const string buttonBackColor = "BackColor";

		public static FrameworkClasses.ModuleBase.TaskEntry[] TaskEntries = new FrameworkClasses.ModuleBase.TaskEntry[] {
			new FrameworkClasses.ModuleBase.TaskEntry()
			{
				pictureName = "Tasks/Fuse/01TaskButtonsPics/FusePic"
			},
		};

		/// <summary>
		/// Current mode, changed only by TaskOnUserButton; TaskOnInit selects Manual.
		/// </summary>
		public EnumTaskType taskType = EnumTaskType.Manual;

		// vars - picture
		private WorkingBitmap bitmapLoaded = null;

		// dalsi vars - picture
		private Image imageStimulDown = new Image()	// stimul, v dolní vrsvé (stejné, jako u patienta)
		{
			VerticalAlignment = VerticalAlignment.Center,
			HorizontalAlignment = HorizontalAlignment.Center,
			Stretch = System.Windows.Media.Stretch.None
		};
		/// <summary>
		/// Stretch None keeps each bitmap at its pixel size, so the positioning code can centre a
		/// picture by subtracting half its pixel width and height.
		/// </summary>
		private Image imagePatientUp = new Image()	// zadání pacienta, v horní vrstvě
		{
			VerticalAlignment = VerticalAlignment.Center,
			HorizontalAlignment = HorizontalAlignment.Center,
			Stretch = System.Windows.Media.Stretch.None
		};
		/// <summary>
		/// Scaled and recoloured copies built by UpravObrazky; both images are placed using the
		/// stimulus bitmap's size.
		/// </summary>
		private WorkingBitmap bitmalStimul = null;
		private WorkingBitmap bitmalUser = null;


		/// <summary>
		/// distance is the horizontal separation of the two pictures; distanceStart is the centre
		/// offset the user draws in AutoFromUser, and the actual angle is measured from it.
		/// </summary>
		private int distance = 0, distanceStart = 0;
		private InfoItemGener<int> angleStart = new InfoItemGener<int>() { Name = FrameworkCommon.GetText("X1AngleStart", TaskInternalName), Value = 0 };
		private InfoItemDouble angleActual = new InfoItemDouble() { Name = FrameworkCommon.GetText("X1AngleActual", TaskInternalName), Value = 0, DesDigits = 2 };
		/// <summary>
		/// Has no name because PictureMoveAction fills its value with the Divergence or Konvergence
		/// label.
		/// </summary>
		private InfoItemGener<string> angleType = new InfoItemGener<string>() { Name = string.Empty };
		/// <summary>
		/// Mirrors TaskSetup.speed through SetSpeed, but in Test mode NumPad1 and NumPad2 change it
		/// directly.
		/// </summary>
		private InfoItemGener<int> speedActual = new InfoItemGener<int>() { Name = FrameworkCommon.GetText("X1Speed", TaskInternalName), Value = 10 };

		/// <summary>
		/// Dot that follows the mouse in AutoFromUser mode; penLine collects the stroke whose
		/// average point becomes the user's centre.
		/// </summary>
		private Ellipse userPoint = new Ellipse();
		private EnumDrawing drawing = EnumDrawing.None;
		private Polyline penLine = new Polyline();

		/// <summary>
		/// In Test mode, chooses which picture moves by distance times speed percent and which
		/// moves one-to-one with distance; NumPad5 flips it.
		/// </summary>
		private bool testSmer = true;
		private EnumMoveDir moveDir = EnumMoveDir.None;
		private EnumMoveStage moveStage = EnumMoveStage.None;
		/// <summary>
		/// Set by the last auto-mode key: Left makes TaskOnTimer converge, and any other key except
		/// Down makes it diverge.
		/// </summary>
		private bool patientVlevo = true;

		/// <summary>
		/// Flipped between White and Black by the BackColor button, which then requests a new task.
		/// </summary>
		private GlassesColors.EnumBackType backColor;

		#endregion

		#region Framework events

		//
		// called once on task creation
		// 
		protected override void TaskOnCreate()
		{

			// task properties
			TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
			TaskDescItemAdd(EnumTaskDescItem.Created, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
			TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 0, 0, 0));

			// Infopanel items
			InfoItemsAdd(0, new InfoItemBase[] {
				angleStart,
				angleActual,
				angleType,
				speedActual
			});

			// buttons
			ControlButtonsSet(EnumNumber.First, FrameworkConstants.ControlButtonsDefaultNoStart);
			// Keys missing from TaskOnUserButton's checks, such as the fifth entry, are ignored
			// when pressed.
			ControlButtonsSet(EnumNumber.Second, new string[] { buttonManual, buttonAutoFromZero, buttonAutoFromUser, buttonTest, "XXXXX", buttonBackColor });

			// panel 1 - bitmap
			taskGUIItems[EnumNumber.First] = new TaskGUIItem()
			{
				number = EnumNumber.First,
				guiItem = EnumGUIItem.Canvas,
			};

			// bitmap
			bitmapLoaded = new WorkingBitmap(ResourceHelper.GetLocalFileAsBytes("Tasks/Fuse/FuseCrossPic.png"));

			// config page
			TabConfigItemsAdd(new TabControlItemInfo[] {
				new TabControlItemInfo()
				{
					tabName = Text("APDlgCfgTit"),
					tabContent = "/src/Module/Tasks/TaskFuse/TaskFuseConfig.xaml",
					mainControlName = "FuseTabConfigBase"
				},
			});
		}

		//
		// called after loading config file
		//
		protected override void TaskOnInit()
		{
			// Replaces the loaded speed and vertical shift with fixed values, then selects Manual,
			// which also requests a new task.
			TaskSetup.speed = 10;
			TaskSetup.ImageShiftY = 0;
			TaskOnUserButton(buttonManual);
		}

		//
		// called on clear
		//
		protected override void TaskOnClose()
		{
			// Only the canvas children go; the field objects stay and are added again by TaskOnNew
			// and UpravObrazky.
			taskGUIItems[EnumNumber.First].canvas.Children.Clear();
		}

		//
		// graphics sizes on change
		//
		protected override void TaskOnSizeChange()
		{
			// Fits the canvas to the first grid cell, which is why the centre maths elsewhere uses
			// the canvas ActualWidth and ActualHeight.
			taskGUIItems[EnumNumber.First].canvas.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
			taskGUIItems[EnumNumber.First].canvas.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;
			taskGUIItems[EnumNumber.First].canvas.Background = XUtils.Graphics.Brushes.GetSolidColorBrush(GlassesColors.GetColor(GlassesColors.EnumTargetType.Back));
		}

		//
		// Button was presseddd
		//
		protected override void TaskOnUserButton(string buttonIdent)
		{
			if (buttonIdent == buttonBackColor)
			{
				// Any value other than White, including the initial one, switches to White.
				if (backColor == GlassesColors.EnumBackType.White)
					backColor = GlassesColors.EnumBackType.Black;
				else
					backColor = GlassesColors.EnumBackType.White;
				TaskAction(TaskConstants.EnumTaskAction.IntNew);
				return;
			}

			// Filters out every other key first, because Enum.Parse throws for names outside
			// EnumTaskType.
			if (!(
				buttonIdent == buttonManual ||
				buttonIdent == buttonAutoFromZero ||
				buttonIdent == buttonAutoFromUser ||
				buttonIdent == buttonTest)
			)
			{
				return;
			}
			taskType = (EnumTaskType)Enum.Parse(typeof(EnumTaskType), buttonIdent);
			iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst, buttonIdent, buttonManual, buttonAutoFromZero, buttonAutoFromUser, buttonTest);
			TaskAction(TaskConstants.EnumTaskAction.IntNew);
		}

		//
		// Maouse was pressed on working panel
		//
		protected override void TaskOnCanvasMousePosition(FrameworkConstants.EnumMouseAction mouseAction, Point position, EnumNumber number)
		{
			if (taskType == EnumTaskType.Manual)
			{
				switch (mouseAction)
				{
					case FrameworkConstants.EnumMouseAction.LeftDown:
						{
							// On a canvas 900 wide, a press with X below 300 diverges and one with
							// X above 600 converges. This is the opposite of the arrow keys, where
							// Left converges.
							var widthCanvas = taskGUIItems[EnumNumber.First].canvas.ActualWidth;
							// The canvas is split into thirds: a press in the left third diverges,
							// in the right third converges, and in the middle recentres, as the
							// Down key does.
							if (position.X < widthCanvas / 3)
							{
								moveDir = EnumMoveDir.Diver;
							}
							else if (position.X > widthCanvas / 3 * 2)
							{
								moveDir = EnumMoveDir.Conver;
							}
							else
							{
								moveDir = EnumMoveDir.None;
								distance = 0;
								PictureMoveAction(EnumMoveAction.Center);
							}
						}
						break;

					case FrameworkConstants.EnumMouseAction.LeftUp:
						// Releasing the button anywhere stops the per-tick stepping.
						moveDir = EnumMoveDir.None;
						break;
				}
				// Manual returns here; AutoFromZero and Test do not react to the mouse.
				return;
			}
			//
			// user set to center
			//
			if (taskType == EnumTaskType.AutoFromUser)
			{
				switch (mouseAction)
				{
					case FrameworkConstants.EnumMouseAction.LeftDown:
						// One stroke per task: once drawing is Done, new presses are ignored until
						// TaskOnNew sets it back to None.
						if (drawing == EnumDrawing.None)
						{
							drawing = EnumDrawing.Progress;
							// The stroke starts where the button goes down, so a click without a
							// move still marks a point.
							penLine.Points.Add(position);
						}
						break;
					case FrameworkConstants.EnumMouseAction.LeftUp:
						if (drawing == EnumDrawing.Progress)
						{
							drawing = EnumDrawing.Done;
							// nastavime prave nalezenou jako soucasnou
							var cent = GetCenter(penLine.Points);
							// Offset of the stroke centre from the canvas middle: a centre X of
							// 520 on a canvas 1000 wide gives 20. The stroke holds at least the
							// press point, so the average is defined.
							distanceStart = (int)(cent.X - taskGUIItems[EnumNumber.First].canvas.ActualWidth / 2);
							// Rebuilding the pictures ends with a Center move, which in this mode
							// sets distance to the new distanceStart, so the actual angle starts
							// at zero.
							if (taskType == EnumTaskType.AutoFromUser)
							{
								// podle podle user centrovani
								UpravObrazky();
							}
							PictureMoveAction(EnumMoveAction.Center);
							if (taskType == EnumTaskType.AutoFromUser)
							{
								// Brings back the cursor hidden in TaskOnNew and removes the dot
								// and stroke, which ends the drawing step.
								taskGUIItems[EnumNumber.First].canvas.Cursor = System.Windows.Input.Cursors.Arrow;
							}
							if (taskGUIItems[EnumNumber.First].canvas.Children.Contains(userPoint))
							{
								taskGUIItems[EnumNumber.First].canvas.Children.Remove(userPoint);
							}
							if (taskGUIItems[EnumNumber.First].canvas.Children.Contains(penLine))
							{
								taskGUIItems[EnumNumber.First].canvas.Children.Remove(penLine);
							}
						}
						break;

					case FrameworkConstants.EnumMouseAction.Move:
						if (taskType == EnumTaskType.AutoFromUser)
						{
							// The dot follows only points lower than half its height from the top,
							// and only those points are added to the stroke.
							if (position.Y > (userPoint.ActualHeight / 2))
							{
								userPoint.SetValue(Canvas.LeftProperty, position.X - userPoint.ActualWidth / 2);
								userPoint.SetValue(Canvas.TopProperty, position.Y - userPoint.ActualWidth / 2);
								if (drawing == EnumDrawing.Progress)
								{
									penLine.Points.Add(position);
								}
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Every path returns false.
		/// </summary>
		protected override bool Keys(FrameworkConstants.EnumKeyAction action, Key key)
		{
			// In Manual mode, a key press sets a held direction for TaskOnTimer (Left converges,
			// Right diverges, Down recentres), and any key release stops.
			if (taskType == EnumTaskType.Manual)
			{
				if (action == FrameworkConstants.EnumKeyAction.Down)
				{
					switch (key)
					{
						case Key.Left:
							moveDir = EnumMoveDir.Conver;
							break;
						case Key.Right:
							moveDir = EnumMoveDir.Diver;
							break;
						case Key.Down:
							moveDir = EnumMoveDir.None;
							distance = 0;
							PictureMoveAction(EnumMoveAction.Center);
							break;
					}
				}
				if (action == FrameworkConstants.EnumKeyAction.Up)
				{
					moveDir = EnumMoveDir.None;
				}
				return false;
			}
			// Keys is called on key down and on key up; the auto and test modes act on the press only.
			if (action != FrameworkConstants.EnumKeyAction.Down)
				return false;
			if (taskType == EnumTaskType.AutoFromZero || taskType == EnumTaskType.AutoFromUser)
			{
				// Down recentres without advancing the stage.
				if (key == Key.Down)
				{
					PictureMoveAction(EnumMoveAction.Center);
					return false;
				}
				// Any key other than Left and Down selects divergence and advances the stage.
				if (key == Key.Left)
				{
					patientVlevo = true;
				}
				else
				{
					patientVlevo = false;
				}

				// Successive presses from None work like this: the first reaches Center and
				// recentres; the second reaches Move and returns, so the timer starts stepping;
				// the third reaches Stop; the fourth reaches End, wraps to Center and recentres.
				switch (++moveStage)
				{
					case EnumMoveStage.None:
					case EnumMoveStage.Center:
						break;
					case EnumMoveStage.End:
						moveStage = EnumMoveStage.Center;
						break;
					default:
						return false;
				}
				PictureMoveAction(EnumMoveAction.Center);
			}
			else if (taskType == EnumTaskType.Test)
			{
				// Test mode works without the timer: keys change distance, speed or testSmer
				// directly, and both pictures are placed here.
				switch (key)
				{
					case Key.Down:
						distance = 0;
						break;
					case Key.Left:
						distance++;
						break;
					case Key.Right:
						distance--;
						break;
					case Key.Up:
						break;
					case Key.NumPad1:
						speedActual.Value--;
						break;
					case Key.NumPad2:
						speedActual.Value++;
						break;
					case Key.NumPad5:
						testSmer = !testSmer;
						break;
					case Key.NumPad3:
						break;
					case Key.NumPad4:
						break;
				}
				// Width 800, distance 10, speed 10 and testSmer true give posLeft 400 - 1 = 399
				// and posRight 400 - 10 = 390.
				int posLeft = (int)(taskGUIItems[EnumNumber.First].canvas.ActualWidth / 2 - distance * (testSmer ? speedActual.Value / 100.0 : 1));
				int posRight = (int)(taskGUIItems[EnumNumber.First].canvas.ActualWidth / 2 - distance * (!testSmer ? speedActual.Value / 100.0 : 1));
				// For a negative distance the two positions swap, so the stimulus takes the other
				// picture's formula.
				if (distance < 0)
				{
					int tmp = posLeft; posLeft = posRight; posRight = tmp;
				}
				// ImageShiftY in centimetres is converted to pixels and subtracted, so a positive
				// shift raises both pictures.
				int posTop = (int)(taskGUIItems[EnumNumber.First].canvas.ActualHeight / 2 - ScreenMath.CmsToPixelsY(TaskSetup.ImageShiftY));
				Canvas.SetLeft(imageStimulDown, posLeft - bitmalStimul.WriteableBitmap.PixelWidth / 2);
				Canvas.SetTop(imageStimulDown, posTop - bitmalStimul.WriteableBitmap.PixelHeight / 2);
				Canvas.SetLeft(imagePatientUp, posRight - bitmalStimul.WriteableBitmap.PixelWidth / 2);
				Canvas.SetTop(imagePatientUp, posTop - bitmalStimul.WriteableBitmap.PixelHeight / 2);
			}
			return false;
		}

		//
		// called after user change settings
		//
		protected override void TaskOnSettingChange()
		{
			// Any settings change rebuilds the scene through a new task request.
			TaskAction(TaskConstants.EnumTaskAction.IntNew);
		}

		//
		// called on Key & or Key& from remote controler
		//
		protected override void TaskOnLevelChange(TaskConstants.EnumLevelChange action)
		{
			// Speed stays within 1 to 19: Up acts only below 19 and Down only above 1, and
			// SetSpeed then applies the new value to the timer.
			switch (action)
			{
				case TaskConstants.EnumLevelChange.Up:
					if (TaskSetup.speed < 19)
					{
						TaskSetup.speed++;
						SetSpeed();
					}
					break;

				case TaskConstants.EnumLevelChange.Down:
					if (TaskSetup.speed > 1)
					{
						TaskSetup.speed--;
						SetSpeed();
					}
					break;
			}
		}

		//
		// called from timer
		//
		protected override void TaskOnTimer()
		{
			// Manual steps one unit per tick while a direction is held; the auto modes step only
			// in the Move stage, in the direction patientVlevo picks.
			if (taskType == EnumTaskType.Manual)
			{
				if (moveDir == EnumMoveDir.Diver)
				{
					PictureMoveAction(EnumMoveAction.DivergenceManual);
				}
				if (moveDir == EnumMoveDir.Conver)
				{
					PictureMoveAction(EnumMoveAction.ConvergenceManual);
				}
			}
			else
			{
				if (moveStage == EnumMoveStage.Move)
				{
					PictureMoveAction(patientVlevo ? EnumMoveAction.ConvergenceAuto : EnumMoveAction.DivergenceAuto);
				}
			}
		}

		//
		// initialise new task
		// 
		protected override TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
		{
			// The reset order matters: the canvas is cleared and refitted first, the AutoFromUser
			// dot and stroke are added next, and the bitmaps are rebuilt last, so they are added
			// on top of the cleared canvas.
			moveDir = EnumMoveDir.None;
			moveStage = EnumMoveStage.None;

			taskGUIItems[EnumNumber.First].canvas.Children.Clear();

			TaskOnSizeChange();
			//
			// drawing stuff
			//
			if (taskType == EnumTaskType.AutoFromUser)
			{
				var col = GlassesColors.GetColor(GlassesColors.EnumTargetType.Right);
				// The dot is 1.2 times the pen thickness; with the default 0.5 cm pen it is 0.6 cm
				// across.
				userPoint.Width = userPoint.Height = ScreenMath.CmsToPixelsX(TaskSetup.PenSizeCm) * 1.2f;
				userPoint.Fill = XUtils.Graphics.Brushes.GetSolidColorBrush(col);
				if (!taskGUIItems[EnumNumber.First].canvas.Children.Contains(userPoint))
				{
					taskGUIItems[EnumNumber.First].canvas.Children.Add(userPoint);
				}
				penLine.Stroke = XUtils.Graphics.Brushes.GetSolidColorBrush(col);
				penLine.StrokeThickness = ScreenMath.CmsToPixelsX(TaskSetup.PenSizeCm);
				if (!taskGUIItems[EnumNumber.First].canvas.Children.Contains(penLine))
				{
					taskGUIItems[EnumNumber.First].canvas.Children.Add(penLine);
				}
				// The mouse cursor is hidden while drawing, and the dot shows the position
				// instead; the cursor comes back when the stroke ends.
				taskGUIItems[EnumNumber.First].canvas.Cursor = System.Windows.Input.Cursors.None;
				drawing = EnumDrawing.None;
			}
			// Clearing distanceStart here means AutoFromUser starts centred until a stroke is
			// finished.
			distance = distanceStart = 0;
			SetSpeed();
			penLine.Points.Clear();
			UpravObrazky();

			PictureMoveAction(EnumMoveAction.Center);
			return TaskConstants.EnumTaskOnReturn.OK;
		}

		//
		// initialise new start
		//
		protected override TaskConstants.EnumTaskOnReturn TaskOnStart(TaskConstants.EnumTaskAction action)
		{
			// Start and stop need no work here; movement is driven by keys, mouse and timer.
			return TaskConstants.EnumTaskOnReturn.OK;
		}

		//
		// initialise start
		//
		protected override TaskConstants.EnumTaskOnReturn TaskOnStop(TaskConstants.EnumTaskAction action)
		{
			return TaskConstants.EnumTaskOnReturn.OK;
		}

		#endregion

		#region private

		private void SetSpeed()
		{
			speedActual.Value = (int)TaskSetup.speed;
			// Timer interval = 10 + (20 - speed) * 10, with speed truncated to int: speed 10 gives
			// 110, speed 19 gives 20 and speed 1 gives 200, so a higher speed gives a shorter
			// interval.
			TimerSpeed(10 + (20 - (int)TaskSetup.speed) * 10);
		}

		private void PictureMoveAction(EnumMoveAction moveAction)
		{
			// Before the first UpravObrazky this returns at once, leaving distance untouched even
			// for step requests.
			if (bitmalStimul == null || bitmalUser == null)
				return;
			switch (moveAction)
			{
				case EnumMoveAction.Center:
					// For Center, Manual and AutoFromZero set both distances to zero, AutoFromUser
					// returns to distanceStart, and Test keeps its distance but still gets the
					// symmetric placement below.
					if (taskType == EnumTaskType.Manual)
						distance = distanceStart = 0;

					if (taskType == EnumTaskType.AutoFromZero)
						distance = distanceStart = 0;

					if (taskType == EnumTaskType.AutoFromUser)
						distance = distanceStart;
					break;
				case EnumMoveAction.ConvergenceManual:
					distance--;
					break;
				case EnumMoveAction.DivergenceManual:
					distance++;
					break;
				case EnumMoveAction.ConvergenceAuto:
					distance--;
					break;
				case EnumMoveAction.DivergenceAuto:
					distance++;
					break;
			}
			// distance / 2 is integer division: with distance 5 on a canvas 800 wide, distL is 398
			// and distP is 402, so odd distances round toward zero.
			int distL = (int)(taskGUIItems[EnumNumber.First].canvas.ActualWidth / 2 - distance / 2);
			int distP = (int)(taskGUIItems[EnumNumber.First].canvas.ActualWidth / 2 + distance / 2);
			int distV = (int)(taskGUIItems[EnumNumber.First].canvas.ActualHeight / 2 - ScreenMath.CmsToPixelsY(TaskSetup.ImageShiftY));
			Canvas.SetLeft(imageStimulDown, distL - bitmalStimul.WriteableBitmap.PixelWidth / 2);
			Canvas.SetTop(imageStimulDown, distV - bitmalStimul.WriteableBitmap.PixelHeight / 2);
			Canvas.SetLeft(imagePatientUp, distP - bitmalStimul.WriteableBitmap.PixelWidth / 2);
			Canvas.SetTop(imagePatientUp, distV - bitmalStimul.WriteableBitmap.PixelHeight / 2);

			// Only the first item of the converted angle is used; NaN shows as 0, and the start
			// angle is truncated to int.
			var angleS = ScreenMath.ScreenPixelsToPacAngles(distanceStart, 0, 0).Item1;
			if (double.IsNaN(angleS))
				angleS = 0;
            angleStart.Value = (int)angleS;

            var angleA = ScreenMath.ScreenPixelsToPacAngles(distance - distanceStart, 0, 0).Item1;
            if (double.IsNaN(angleA))
                angleA = 0;
            // The actual angle is shown negated, while the label uses the sign before negation:
            // zero or positive reads Divergence, negative reads Konvergence.
            angleActual.Value = -angleA;

			angleType.Value = angleA >= 0 ? "Divergence" : "Konvergence";
		}

		private void UpravObrazky(bool both = true)
		{
			// Scale = target size in pixels divided by the smaller side of the source picture,
			// rounded to one decimal: a target of 380 px on a 200 x 250 source gives 1.9.
			double korekce = ScreenMath.CmsToPixelsX(TaskSetup.ImageSizeCm) / Math.Min(bitmapLoaded.WriteableBitmap.PixelWidth, bitmapLoaded.WriteableBitmap.PixelHeight);
			korekce = (float)Math.Round(korekce, 1);
			// obrazek pro levou polovinu - stimul
			// a pro pravou
			// velikost je stejna, proto je jen snizim na velikost lepsi - korekce

			bitmalStimul = JedenObrazek(true, korekce, GlassesColors.GetColor(GlassesColors.EnumTargetType.Left));
			// The two pictures differ only in colour (left and right glasses targets) and in the
			// flag passed to TransparentLines.
			bitmalUser = JedenObrazek(false, korekce, GlassesColors.GetColor(GlassesColors.EnumTargetType.Right));

			imageStimulDown.Source = bitmalStimul.WriteableBitmap;
			if (!taskGUIItems[EnumNumber.First].canvas.Children.Contains(imageStimulDown))
			{
				taskGUIItems[EnumNumber.First].canvas.Children.Add(imageStimulDown);
			}
			// With both false the patient picture keeps its old source; every call shown here uses
			// the default true.
			if (both)
			{
				imagePatientUp.Source = bitmalUser.WriteableBitmap;
				if (!taskGUIItems[EnumNumber.First].canvas.Children.Contains(imagePatientUp))
				{
					taskGUIItems[EnumNumber.First].canvas.Children.Add(imagePatientUp);
				}
			}
			// The final Center places the new bitmaps, and in AutoFromUser it moves them to
			// distanceStart.
			PictureMoveAction(EnumMoveAction.Center);
		}

		private WorkingBitmap JedenObrazek(bool stimul, double scale, Color color)
		{
			WorkingBitmap retVal = new WorkingBitmap(bitmapLoaded.Transform(WorkingBitmap.EnumTransform.ScaleXY, scale, scale, 0), false);
			retVal.NoTransparentColorToColor(WorkingBitmap.ColorFromColor(color));
			retVal.TransparentLines(stimul);
			return retVal;
		}

		#endregion
		/// <summary>
		/// Averages the points in float: (0,0) and (10,4) give (5,2). An empty collection divides
		/// by zero and gives NaN coordinates.
		/// </summary>
		public Point GetCenter(PointCollection points)
		{
			var tmpL = 0f;
			var tmpT = 0f;
			foreach (var p in points)
			{
				tmpL += (float)p.X;
				tmpT += (float)p.Y;
			}
			return new Point(tmpL / points.Count, tmpT / points.Count);
		}
	}

	/// <summary>
	/// XML-serialised settings with constructor defaults; TaskOnInit overwrites speed with 10 and
	/// ImageShiftY with 0 after loading.
	/// </summary>
	public class TaskFuseSetup: TaskSetupBase
 	{
		[XmlElement("TaskType")]
		public TaskFuseMain.EnumTaskType taskType = TaskFuseMain.EnumTaskType.Manual;
		/// <summary>
		/// Stored as double, but SetSpeed truncates it to int for the timer and the info panel.
		/// </summary>
		[XmlElement("MoveSpeed")]
		public double speed = 1;
		public TaskFuseSetup()
		{
			ImageSizeCm = 10;
			ImageShiftY = 0;
			PenSizeCm = 0.5d;
		}

		[XmlElement("ImageSizeCm")]
		public double ImageSizeCm { get; set; }
		/// <summary>
		/// Centimetres of upward shift for both pictures, converted with CmsToPixelsY before use.
		/// </summary>
		[XmlElement("ShiftY")]
		public int ImageShiftY { get; set; }
		[XmlElement("PenSizeCm")]
		public double PenSizeCm { get; set; }
	}
}
