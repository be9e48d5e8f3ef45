/*
 * Moves a single stimulus image over a WPF canvas, either along a straight line or around an
 * ellipse centred on the canvas. A left-button drag sets the path. TaskOnNew then lays out the
 * path, the stimulus and optional distance marks. TaskOnStart either builds key-frame animations
 * of Canvas.Left and Canvas.Top for one storyboard, or lets arrow keys step the stimulus. The
 * fields userPositionStart and userPositionEnd hold pixel offsets from the canvas centre, and the
 * drawing, mark, animation and stepping code all read them. StoryBoardCompleted restarts the
 * storyboard after every pass, swaps in the next stimulus image and, for ellipses, reverses
 * direction every fifth pass.
 */
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using FrameworkUtils.ColorGlasses;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using XUtils.Collections;
using XUtils.DialogsSimple;
using XUtils.Graphics;
using XUtils.Resources;

namespace Module.Tasks.TaskTrainer
{
#pragma warning disable 109
    /// <summary>
    /// TaskSetup, typed by the first generic argument, supplies every persistent setting read here:
    /// speeds, colours, sizes, move type and grid options.
    /// </summary>
    public class TaskTrainerMain : TaskClassBase<TaskTrainerSetup, TaskParamsBase>
    {
        #region Statické položky

        /// <summary>
        /// Used as the task's description name and as the text scope when the speed info item looks
        /// up its caption.
        /// </summary>
        public const string TaskInternalName = "Trainer";

        /// <summary>
        /// Exposes one entry, which starts the task with the Line path type.
        /// </summary>
        public static TaskEntry[] TaskEntries = {
            new TaskEntry
            {
                pictureName = "Tasks/Trainer/01TaskButtonsPics/TrainerPic",
                taskParam = new TaskParamsBase(EnumTaskType.Line)
            }
        };

        #endregion

        #region Enumerátory

        /// <summary>
        /// The member names are also the stimulus button identifiers, and TaskOnUserButton turns a
        /// pressed identifier back into a member with Enum.Parse. Renaming a member therefore
        /// changes which button selects it.
        /// </summary>
        [Flags]
        public enum EnumStimulType
        {
            Point,
            MouseCheese,
            Pictures,
            SeparaceA,
            SeparaceB
        }

        /// <summary>
        /// TaskOnUserButton parses the member names from the buttonLine and buttonEllipse
        /// constants, so "Line" and "Ellipse" must stay equal to those strings.
        /// </summary>
        [Flags]
        public enum EnumTaskType : byte
        {
            Line = 0x01,
            Ellipse = 0x02
        }

        /// <summary>
        /// Step kinds for manual movement: Zero resets the stimulus, while Plus and Minus move it
        /// by one keypress worth of speed.
        /// </summary>
        private enum EnumStep
        {
            Zero,
            Plus,
            Minus
        }

        #endregion

        #region Privátní proměnné

        /// <summary>
        /// Picks the branch in nearly every method below, so changing it without a following IntNew
        /// leaves the canvas showing the other path.
        /// </summary>
        public EnumTaskType taskType = EnumTaskType.Line;
        public EnumStimulType stimulType;

        /// <summary>
        /// Characters 4 and 5 of each time identifier hold the minutes, which TaskOnUserButton
        /// parses; for example "Time05Min" yields "05", so 5 minutes.
        /// </summary>
        private const string button2min = "Time02Min";
        private const string button5min = "Time05Min";
        private const string button10min = "Time10Min";
        private const string buttonLine = "Line";
        private const string buttonEllipse = "Ellipse";
        /// <summary>
        /// Built from the enum names so that Enum.Parse in TaskOnUserButton maps a button straight
        /// back to a stimulus type.
        /// </summary>
        private string buttonPoint = EnumStimulType.Point.ToString();
        private string buttonMouse = EnumStimulType.MouseCheese.ToString();
        private string buttonPictures = EnumStimulType.Pictures.ToString();
        private string buttonSeparaceA = EnumStimulType.SeparaceA.ToString();
        private string buttonSeparaceB = EnumStimulType.SeparaceB.ToString();
        private string buttonMarks = "Marks";

        /// <summary>
        /// Both points are pixel offsets from the canvas centre. For a line they are the two ends.
        /// For an ellipse, userPositionStart holds the horizontal and vertical radii, which
        /// InitSetStimulPositionAndPath makes non-negative.
        /// </summary>
        private Point userPositionStart;
        private Point userPositionEnd;

        /// <summary>
        /// Both shapes are reused across rounds, and TaskOnNew adds only the one matching taskType
        /// to the canvas.
        /// </summary>
        private Line stimulLinePath = new Line();
        private Ellipse stimulEllipsePath = new Ellipse();

        /// <summary>
        /// Shows the current speed and also feeds ChangeSpeed, which divides by it to get animation
        /// durations. A larger value gives faster movement.
        /// </summary>
        private InfoItemGener<int> infoSpeed = new InfoItemGener<int>
        {
            Name = FrameworkCommon.GetText("X1Speed", TaskInternalName, null, null),
            Value = 10
        };
        /// <summary>
        /// Run length in seconds; it starts at 600 and is replaced when a time button is pressed.
        /// </summary>
        private TimeSpan timeTotal = TimeSpan.FromSeconds(600);

        private BitmapImage stimulPoint;
        /// <summary>
        /// Lazily loaded stimulus caches, where null means "load on the next StimulNext".
        /// TaskOnInit and TaskOnSettingChange set them back to null so that new settings take
        /// effect.
        /// </summary>
        private BitmapImage[] stimulMouseCheese;
        /// <summary>
        /// Flipped on every MouseCheese StimulNext call, so the two images alternate from pass to
        /// pass.
        /// </summary>
        private bool simulMouseOrCheese;
        /// <summary>
        /// A null Source marks the picture set as not yet loaded; StimulNext fills it from the
        /// task's data folder and draws from it with Next().
        /// </summary>
        private RandomCollection<BitmapImage> stimulPictures = new RandomCollection<BitmapImage>(true);
        // ReSharper disable once IdentifierTypo
        private Color[] colorsPoint = { Colors.Red, Colors.Green, Colors.Blue, Colors.Yellow, Colors.Brown, Colors.Orange, Colors.Purple, Colors.Salmon, Colors.Pink, Colors.Magenta };
        /// <summary>
        /// Recoloured bitmaps for the two separation stimuli; each is built once and kept until the
        /// caches are cleared.
        /// </summary>
        private XUtils.Graphics.WorkingBitmap stimulSeparaceA;
        private XUtils.Graphics.WorkingBitmap stimulSeparaceB;
        /// <summary>
        /// The one Image element that moves, whatever the stimulus type. StimulNext swaps its
        /// Source and size, and the storyboard animates its Canvas.Left and Canvas.Top.
        /// </summary>
        private Image stimulActual = new Image { Stretch = Stretch.Uniform };

        /// <summary>
        /// Toggled by the marks button; marks are built and shown only when this is set and the
        /// path is a line.
        /// </summary>
        private bool marksYes;

        /// <summary>
        /// Elapsed time shown to the user in minutes and seconds; TaskOnTimer updates it and
        /// TaskOnStop resets it to zero.
        /// </summary>
        private InfoItemTimeNew infoTime = new InfoItemTimeNew { items = InfoItemTimeNew.EnumItems.Minutes | InfoItemTimeNew.EnumItems.Seconds };

        /// <summary>
        /// True from a left press made in the Ready state until the left release; mouse moves
        /// change the path only while it is set.
        /// </summary>
        private bool pohyb;
        private Point mousePosTemp;

        /// <summary>
        /// Holds the X and Y key-frame animations. Its Completed handler, attached once in
        /// TaskOnCreate, restarts it after each pass.
        /// </summary>
        private Storyboard storyBoard = new Storyboard();
        /// <summary>
        /// Lets ChangeSpeed and StoryBoardCompleted tell whether the storyboard should be running.
        /// Clearing it before a stop keeps a late Completed from beginning it again.
        /// </summary>
        private bool animRunning;
        private DoubleAnimationUsingKeyFrames animDoubleKeyFramesX = new DoubleAnimationUsingKeyFrames();
        private DoubleAnimationUsingKeyFrames animDoubleKeyFramesY = new DoubleAnimationUsingKeyFrames();

        /// <summary>
        /// Ellipse travel direction, passed to ChangeSpeed as its back argument;
        /// StoryBoardCompleted flips it.
        /// </summary>
        private bool direction;
        /// <summary>
        /// Number of completed ellipse passes between direction flips; countToChangeDirActual
        /// counts down from it and is reset after each flip.
        /// </summary>
        private int countToChangeDir = 5;
        private int countToChangeDirActual = 5;

        #region proměnné pro line ===========================================

        /// <summary>
        /// One distance mark: the shape, plus the top-left canvas position computed in
        /// MarksCreateLine and applied in MarksShow.
        /// </summary>
        private class MarkOne
        {
            public FrameworkElement ell;
            public Point pos;
        }

        /// <summary>
        /// Mark shapes currently built for the line. The list outlives canvas clears, so MarksShow
        /// can put the same shapes back.
        /// </summary>
        private readonly List<MarkOne> marks = new List<MarkOne>();

        #endregion proměnné pro line ===========================================

        #region proměnné pro ellipse =========================================

        /// <summary>
        /// Current angle in degrees for manual ellipse stepping; 0 places the stimulus straight
        /// below the centre.
        /// </summary>
        private double angle;

        #endregion proměnné pro ellipse =========================================

        #region proměnné pro line & ellipse ==================================

        /// <summary>
        /// kroku is the number of manual steps along the line, one per 10 pixels of length. krok is
        /// the current step, kept between 0 and kroku.
        /// </summary>
        private int kroku;
        private double krok;
        #endregion proměnné pro line & ellipse ==================================

        /// <summary>
        /// Used only to choose a random point colour.
        /// </summary>
        private Random random = new Random();

        #endregion

        #region Init OnCreate, OnInit, OnFinish

        /// <summary>
        /// Registers the task description, the info items, the control buttons, the two-part GUI
        /// layout and the config tab. The Completed handler is attached here rather than in
        /// TaskOnStart, so repeated starts do not attach it again.
        /// </summary>
        protected override void TaskOnCreate()
        {
            TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
            TaskDescItemAdd(EnumTaskDescItem.Created, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
            TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 0, 0, 0));

            // Only the state and task name are kept from the default info items; speed and time
            // are added next.
            InfoItemsDefault =
                TaskConstants.EnumInfoItemDefault.State | TaskConstants.EnumInfoItemDefault.TaskName;    // jaké jsou defaultní infoitems k přidání k items
            InfoItemsAdd(1, infoSpeed, infoTime);

            // Each identifier listed here comes back as buttonIdent in TaskOnUserButton, which
            // acts on the time, path, stimulus and marks entries.
            ControlButtonsSet(EnumNumber.First, new[]
            {
                button2min,
                button5min,
                button10min,
                "XXXXX",

                "Stop",
                "XXXXX",

                buttonLine,
                buttonEllipse,
                "XXXXX",

                buttonPoint,
                buttonMouse,
                buttonPictures,
                "XXXXX",

                buttonMarks,
                "XXXXX",

                "LevelMinus",
                "LevelPlus",
                "XXXXX",

                "Settings",
                "Info",
                "XXXXX",
                "FullScr",
                "Back"
            });

            // The first GUI slot is the canvas that every drawing method in this class uses.
            taskGUIItems[EnumNumber.First] = new TaskGUIItem
            {
                number = EnumNumber.First,
                guiItem = EnumGUIItem.Canvas
            };

            // The second slot has no control and zero height, so the canvas gets the whole task
            // area.
            taskGUIItems[EnumNumber.Second] = new TaskGUIItem
            {
                number = EnumNumber.Second,
                guiItem = EnumGUIItem.None,
                height = 0
            };

            // Adds one configuration tab, whose content is loaded from the XAML page given here.
            TabConfigItemsAdd(new[]
            {
                new TabControlItemInfo
                {
                    tabName = Text("APDlgCfgTit"),
                    tabContent = "/src/Module/Tasks/TaskTrainer/TaskTrainerConfig.xaml",
                    mainControlName = "TrainerTabConfigBase"
                }
            });

            storyBoard.Completed += StoryBoardCompleted;
        }

        /// <summary>
        /// Applies the path colour and stroke to both shapes, resets the stimulus to Point with
        /// empty caches, and ends by acting as if the Ellipse button were pressed. That press
        /// selects the ellipse path and triggers IntNew.
        /// </summary>
        protected override void TaskOnInit()
        {
            stimulEllipsePath.StrokeThickness = stimulLinePath.StrokeThickness = 10;
            stimulLinePath.Stroke = stimulEllipsePath.Stroke = XUtils.Graphics.Brushes.GetSolidColorBrush(TaskSetup.SetPathColor);

            stimulType = EnumStimulType.Point;
            stimulMouseCheese = null;
            stimulPictures.Source = null;
            stimulSeparaceA = null;
            stimulSeparaceB = null;
            iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst, buttonPoint, buttonPoint, buttonMouse, buttonPictures);

            // stimulSizePoint is passed to CmsToPixelsX, so it is in centimetres; any value above
            // 10 is reset to 2.
            if (TaskSetup.stimulSizePoint > 10f)
            {
                TaskSetup.stimulSizePoint = 2f;
            }

            TaskOnUserButton(buttonEllipse);
        }

        /// <summary>
        /// animRunning is cleared together with the stop, so a Completed event arriving afterwards
        /// returns before calling Begin again.
        /// </summary>
        protected override void TaskOnClose()
        {
            storyBoard.Stop();
            animRunning = false;
            taskGUIItems[EnumNumber.First].canvas.Children.Clear();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Fits the canvas to the first grid cell, shades its background, and for the current path
        /// type writes a default path that keeps the stimulus inside the canvas.
        /// </summary>
        protected override void TaskOnSizeChange()
        {
            taskGUIItems[EnumNumber.First].canvas.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
            taskGUIItems[EnumNumber.First].canvas.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;

            // Maps backgroundLevel onto a grey value; for example, level 1 gives 255 (white) and
            // level 9 gives 255 - 8*255/8 = 0 (black).
            byte c = (byte)(255 - (TaskSetup.backgroundLevel - 1) * 255 / 8);
            taskGUIItems[EnumNumber.First].canvas.Background = XUtils.Graphics.Brushes.GetSolidColorBrush(Color.FromArgb(255, c, c, c));

            // The default line is horizontal, centred and symmetric. For a 1000-pixel-wide cell
            // and a 50-pixel stimulus, the end X is 500 - 25 = 475 and the start X is -475.
            if (taskType == EnumTaskType.Line)
            {
                userPositionEnd.X = TaskGridGlobal.ColumnDefinitions[0].ActualWidth / 2 - stimulActual.Width / 2;
                userPositionEnd.Y = 0;
                userPositionStart.X = -userPositionEnd.X;
                userPositionStart.Y = -userPositionEnd.Y;
            }

            // The default ellipse radii are half the cell size minus half the stimulus, so the
            // stimulus just touches the edges.
            if (taskType == EnumTaskType.Ellipse)
            {
                userPositionStart.X = TaskGridGlobal.ColumnDefinitions[0].ActualWidth / 2 - stimulActual.Width / 2;
                userPositionStart.Y = TaskGridGlobal.RowDefinitions[0].ActualHeight / 2 - stimulActual.Height / 2;
            }

            // The default path is redrawn only in the Ready state, so resizing does not rebuild a
            // running task.
            if(TaskStateActual == TaskConstants.EnumTaskState.Ready)
            {
                TaskAction(TaskConstants.EnumTaskAction.IntNew);
            }
            
        }

        /// <summary>
        /// Drops the image caches so the next StimulNext rebuilds them with the new colours and
        /// sizes, then restyles both paths and rebuilds the layout.
        /// </summary>
        protected override void TaskOnSettingChange()
        {
            stimulMouseCheese = null;
            stimulPictures.Source = null;
            stimulSeparaceA = null;
            stimulSeparaceB = null;
            stimulLinePath.Stroke = stimulEllipsePath.Stroke = XUtils.Graphics.Brushes.GetSolidColorBrush(TaskSetup.SetPathColor);

            TaskAction(TaskConstants.EnumTaskAction.IntNew);
        }

        /// <summary>
        /// Up raises the speed of the current path type by one. Down lowers it but never below 1,
        /// so a speed of 1 stays 1. Both then rebuild the animation through ChangeSpeed, which does
        /// nothing unless the move type is MaximalLimits.
        /// </summary>
        protected override void TaskOnLevelChange(TaskConstants.EnumLevelChange action)
        {
            switch (action)
            {
                case TaskConstants.EnumLevelChange.Up:
                    if (taskType == EnumTaskType.Line)
                    {
                        TaskSetup.stimulLineSpeed += 1;
                        infoSpeed.Value = TaskSetup.stimulLineSpeed;
                        // Marks the setup as changed, so the new speed is treated as a modified
                        // setting.
                        TaskSetup.changed = true;
                    }

                    if (taskType == EnumTaskType.Ellipse)
                    {
                        TaskSetup.stimulEllipseSpeed += 1;
                        infoSpeed.Value = TaskSetup.stimulEllipseSpeed;
                        TaskSetup.changed = true;
                    }

                    // If the storyboard is running, ChangeSpeed stops it itself, rebuilds the key
                    // frames and begins it again.
                    ChangeSpeed(direction);
                    break;
                case TaskConstants.EnumLevelChange.Down:
                    if (taskType == EnumTaskType.Line && TaskSetup.stimulLineSpeed > 1)
                    {
                        TaskSetup.stimulLineSpeed -= 1;
                        infoSpeed.Value = TaskSetup.stimulLineSpeed;
                        TaskSetup.changed = true;
                    }

                    if (taskType == EnumTaskType.Ellipse && TaskSetup.stimulEllipseSpeed > 1)
                    {
                        TaskSetup.stimulEllipseSpeed -= 1;
                        infoSpeed.Value = TaskSetup.stimulEllipseSpeed;
                        TaskSetup.changed = true;
                    }

                    ChangeSpeed(direction);
                    break;
            }
        }

        /// <summary>
        /// Each branch handles one button group and returns. Time buttons start the run; path and
        /// stimulus buttons change the type and rebuild through IntNew; the marks button toggles
        /// marks and rebuilds.
        /// </summary>
        protected override void TaskOnUserButton(string buttonIdent)
        {
            if (buttonIdent == button2min || buttonIdent == button5min || buttonIdent == button10min)
            {
                // The minutes come from the identifier text; for example, "Time10Min" gives "10",
                // so 600 seconds.
                timeTotal = TimeSpan.FromSeconds(60 * short.Parse(buttonIdent.Substring(4, 2)));
                iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst, buttonIdent, button2min, button5min, button10min);
                TaskAction(TaskConstants.EnumTaskAction.IntStart);
                return;
            }
            if (buttonIdent == buttonLine || buttonIdent == buttonEllipse)
            {
                taskType = (EnumTaskType)Enum.Parse(typeof(EnumTaskType), buttonIdent);
                iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst, buttonIdent, buttonLine, buttonEllipse);
                // An empty identifier matches none of the time buttons, so choosing a path also
                // clears the time selection.
                iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst, string.Empty, button2min, button5min, button10min);
                TaskAction(TaskConstants.EnumTaskAction.IntNew);

                return;
            }
            if (buttonIdent == buttonPoint || buttonIdent == buttonMouse || buttonIdent == buttonPictures || buttonIdent == buttonSeparaceA || buttonIdent == buttonSeparaceB)
            {
                stimulType = (EnumStimulType)Enum.Parse(typeof(EnumStimulType), buttonIdent);
                iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst, buttonIdent, buttonPoint, buttonMouse, buttonPictures, buttonSeparaceA, buttonSeparaceB);
                TaskAction(TaskConstants.EnumTaskAction.IntNew);
                return;
            }

            if (buttonIdent == buttonMarks)
            {
                marksYes = !marksYes;
                // Passing null when marks are off matches nothing, which deselects the marks
                // button.
                iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst, marksYes ? buttonIdent : null, buttonMarks);
                TaskAction(TaskConstants.EnumTaskAction.IntNew);
            }
        }

        /// <summary>
        /// A left press in the Ready state starts a zero-length path at the click point, as offsets
        /// from the centre. Moves during a drag then update the end point and redraw the path and
        /// marks. Release ends the drag.
        /// </summary>
        protected override void TaskOnCanvasMousePosition(FrameworkConstants.EnumMouseAction mouseAction, Point position, EnumNumber number)
        {
            switch (mouseAction)
            {
                case FrameworkConstants.EnumMouseAction.LeftDown:
                    if (TaskStateActual == TaskConstants.EnumTaskState.Ready)
                    {
                        // TaskOnSizeChange sizes the canvas from the same grid cell used in the
                        // Move branch, so both branches measure from the same centre.
                        userPositionStart.X = position.X - taskGUIItems[EnumNumber.First].canvas.ActualWidth / 2;
                        userPositionStart.Y = position.Y - taskGUIItems[EnumNumber.First].canvas.ActualHeight / 2;
                        userPositionEnd = userPositionStart;
                        InitSetStimulPositionAndPath();
                        pohyb = true;

                        MarksClear();
                    }

                    break;

                case FrameworkConstants.EnumMouseAction.LeftUp:
                    pohyb = false;

                    break;

                case FrameworkConstants.EnumMouseAction.Move:
                    if (pohyb)
                    {
                        // In around-centre mode, and always for ellipses, the path is kept
                        // symmetric about the centre: the pointer gives the end, and the start is
                        // its mirror.
                        if (TaskSetup.AroundCenter || taskType == EnumTaskType.Ellipse)
                        {
                            mousePosTemp = position;
                            mousePosTemp.X = mousePosTemp.X - TaskGridGlobal.ColumnDefinitions[0].ActualWidth / 2;
                            mousePosTemp.Y = mousePosTemp.Y - TaskGridGlobal.RowDefinitions[0].ActualHeight / 2;

                            // Positions within 20 pixels of the centre line snap to 0. For
                            // example, a pointer 15 pixels right of centre gives X = 0, which
                            // makes a vertical line or a zero-width ellipse.
                            if (Math.Abs(mousePosTemp.X) > 20)
                            {
                                userPositionEnd.X = mousePosTemp.X;
                            }
                            else
                            {
                                userPositionEnd.X = 0;
                            }

                            if (Math.Abs(mousePosTemp.Y) > 20)
                            {
                                userPositionEnd.Y = mousePosTemp.Y;
                            }
                            else
                            {
                                userPositionEnd.Y = 0;
                            }

                            // For an ellipse only the absolute values matter, because
                            // InitSetStimulPositionAndPath turns userPositionStart into radii.
                            userPositionStart.X = -userPositionEnd.X;
                            userPositionStart.Y = -userPositionEnd.Y;
                        }
                        else
                        {
                            // Free mode leaves the start where the press put it and moves only the
                            // end.
                            userPositionEnd.X = position.X - TaskGridGlobal.ColumnDefinitions[0].ActualWidth / 2;
                            userPositionEnd.Y = position.Y - TaskGridGlobal.RowDefinitions[0].ActualHeight / 2;
                        }

                        InitSetStimulPositionAndPath();

                        // Marks are rebuilt from scratch on every move, because both their spacing
                        // and their positions depend on the new ends.
                        MarksClear();
                        MarksCreate();
                    }

                    break;
            }
        }

        /// <summary>
        /// Arrow keys step the stimulus only when the move type is MaunalFromCenter, regardless of
        /// task state. Right and Left step forward and back, and Down resets to the start position
        /// of StimulUpDatePosition.
        /// </summary>
        protected override bool Keys(FrameworkConstants.EnumKeyAction action, Key key)
        {
            if (TaskSetup.trainerMoveType == TaskTrainerSetup.EnumTrainerMoveType.MaunalFromCenter)
            {
                switch (key)
                {
                    case Key.Right:
                        StimulUpDatePosition(EnumStep.Plus);
                        break;
                    case Key.Left:
                        StimulUpDatePosition(EnumStep.Minus);
                        break;
                    case Key.Down:
                        StimulUpDatePosition(EnumStep.Zero);
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// While running, the displayed time is timeTotal minus timeOfTask.TimeLeft, and the task
        /// stops through IntStop once TimeLeft exceeds timeTotal.
        /// </summary>
        protected override void TaskOnTimer()
        {
            if (TaskStateActual == TaskConstants.EnumTaskState.Run)
            {
                infoTime.Value = timeTotal - timeOfTask.TimeLeft;

                if (timeOfTask.TimeLeft > timeTotal)
                {
                    TaskAction(TaskConstants.EnumTaskAction.IntStop);
                }
            }
        }

        #endregion

        #region Actions

        /// <summary>
        /// Rebuilds the idle view: an empty canvas, the stimulus, the default path, the optional
        /// grid, the matching path shape and the marks.
        /// </summary>
        protected override TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
        {
            taskGUIItems[EnumNumber.First].canvas.Children.Clear();

            // StimulNext runs first so that stimulActual has its size before TaskOnSizeChange
            // derives the default path positions from that size.
            StimulNext(true);
            TaskOnSizeChange();

            if (TaskSetup.ShowGridInStop)
            {
                KalibAndInfoGrid();
            }

            if (taskType == EnumTaskType.Line)
            {
                // The line's end points are offsets from the centre, so a translation by half the
                // cell size moves them into canvas coordinates. The ellipse gets its own
                // translation in InitSetStimulPositionAndPath.
                var t = new TransformGroup();
                t.Children.Add(new TranslateTransform { X = TaskGridGlobal.ColumnDefinitions[0].ActualWidth / 2, Y = TaskGridGlobal.RowDefinitions[0].ActualHeight / 2 });
                stimulLinePath.RenderTransform = t;
                taskGUIItems[EnumNumber.First].canvas.Children.Add(stimulLinePath);
                infoSpeed.Value = TaskSetup.stimulLineSpeed;
            }

            if (taskType == EnumTaskType.Ellipse)
            {
                taskGUIItems[EnumNumber.First].canvas.Children.Add(stimulEllipsePath);
                infoSpeed.Value = TaskSetup.stimulEllipseSpeed;
            }

            InitSetStimulPositionAndPath();

            MarksClear();
            MarksCreate();

            return TaskConstants.EnumTaskOnReturn.OK;
        }

        /// <summary>
        /// Clears the canvas, which removes the path, grid and marks, then re-adds only the
        /// stimulus, the optional run grid and the marks. The path shape is not shown during a run.
        /// </summary>
        protected override TaskConstants.EnumTaskOnReturn TaskOnStart(TaskConstants.EnumTaskAction action)
        {
            taskGUIItems[EnumNumber.First].canvas.Children.Clear();
            StimulNext();
            if (TaskSetup.ShowGridInRun)
            {
                KalibAndInfoGrid();
            }

            // For automatic movement: the key frames are rebuilt from the current path, both
            // animations are attached once, and the storyboard starts.
            if (TaskSetup.trainerMoveType == TaskTrainerSetup.EnumTrainerMoveType.MaximalLimits)
            {
                direction = false;
                if (taskType == EnumTaskType.Line)
                {
                    krok = 0;
                }

                if (taskType == EnumTaskType.Ellipse)
                {
                    krok = -TaskSetup.stimulEllipseSpeed;
                }

                // ChangeSpeed is called here while animRunning may still be false, so it only
                // fills the key frames and leaves starting the storyboard to the Begin below.
                ChangeSpeed(false);

                // The Contains checks keep repeated starts from adding the same animation to the
                // storyboard twice.
                if (!storyBoard.Children.Contains(animDoubleKeyFramesX))
                {
                    storyBoard.Children.Add(animDoubleKeyFramesX);
                }

                if (!storyBoard.Children.Contains(animDoubleKeyFramesY))
                {
                    storyBoard.Children.Add(animDoubleKeyFramesY);
                }

                Storyboard.SetTarget(animDoubleKeyFramesX, stimulActual);
                Storyboard.SetTarget(animDoubleKeyFramesY, stimulActual);

                // Parentheses mark attached-property syntax, so the animations drive the
                // Canvas.Left and Canvas.Top values of stimulActual.
                Storyboard.SetTargetProperty(animDoubleKeyFramesX, new PropertyPath("(Canvas.Left)"));
                Storyboard.SetTargetProperty(animDoubleKeyFramesY, new PropertyPath("(Canvas.Top)"));

                storyBoard.Begin();
                animRunning = true;
            }

            if (TaskSetup.trainerMoveType == TaskTrainerSetup.EnumTrainerMoveType.MaunalFromCenter)
            {
                // Manual mode places the stimulus at its start position and sets up the step
                // counters.
                StimulUpDatePosition(EnumStep.Zero);
            }

            // Puts back the marks that the canvas clear removed, at their stored positions.
            MarksShow();

            return TaskConstants.EnumTaskOnReturn.OK;
        }

        /// <summary>
        /// Resets the time display, stops any animation, and clears the time button selection by
        /// passing an identifier that matches none of them.
        /// </summary>
        protected override TaskConstants.EnumTaskOnReturn TaskOnStop(TaskConstants.EnumTaskAction action)
        {
            infoTime.Value = TimeSpan.FromSeconds(0);

            if (animRunning)
            {
                storyBoard.Stop();
                animRunning = false;
            }

            iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst, string.Empty, button2min, button5min, button10min);

            return TaskConstants.EnumTaskOnReturn.OK;
        }

        #endregion

        #region Funkce

        /// <summary>
        /// Runs at the end of each pass. It loads the next stimulus image and stops the storyboard
        /// so that Begin replays from time zero. When animation is still wanted, it begins the next
        /// pass, flipping ellipse direction whenever the countdown reaches zero; with
        /// countToChangeDir at 5, this happens after passes 5, 10 and so on.
        /// </summary>
        private void StoryBoardCompleted(object sender, EventArgs e)
        {
            StimulNext();
            storyBoard.Stop();

            if (!animRunning)
            {
                return;
            }

            // ReSharper disable once SwitchStatementMissingSomeCases
            switch (taskType)
            {
                case EnumTaskType.Ellipse:
                    if (--countToChangeDirActual <= 0)
                    {
                        direction = !direction;
                        ChangeSpeed(direction);
                        countToChangeDirActual = countToChangeDir;
                    }

                    break;
            }

            storyBoard.Begin();
        }

        /// <summary>
        /// Rebuilds the X and Y key frames from the current path and infoSpeed, but only in
        /// MaximalLimits mode. A running storyboard is stopped around the rebuild and begun again
        /// afterwards. Key-frame values subtract half the stimulus size, because Canvas.Left and
        /// Canvas.Top place its top-left corner.
        /// </summary>
        private void ChangeSpeed(bool back = false)
        {
            if (TaskSetup.trainerMoveType != TaskTrainerSetup.EnumTrainerMoveType.MaximalLimits)
            {
                return;
            }

            var beg = false;
            if (animRunning)
            {
                storyBoard.Stop();
                beg = true;
            }

            animDoubleKeyFramesX.KeyFrames.Clear();
            animDoubleKeyFramesY.KeyFrames.Clear();
            if (taskType == EnumTaskType.Line)
            {
                // The one-way time in milliseconds is 30 * length / speed. For example, a
                // 950-pixel line at speed 10 gives 30000*950/2000/5 = 2850 ms, so one
                // start-end-start round trip takes 5700 ms.
                var l = 30000.0f * (float)Math.Sqrt((userPositionEnd.X - userPositionStart.X) * (userPositionEnd.X - userPositionStart.X) + (userPositionEnd.Y - userPositionStart.Y) * (userPositionEnd.Y - userPositionStart.Y)) / 2000.0f / (infoSpeed.Value / 2.0f);
                // The three frames at 0, l and 2l carry the stimulus from start to end and back.
                // Without a KeySpline, each segment is interpolated linearly.
                animDoubleKeyFramesX.KeyFrames.Add(new SplineDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(0), Value = userPositionStart.X + taskGUIItems[EnumNumber.First].canvas.ActualWidth / 2 - stimulActual.Width / 2 });
                animDoubleKeyFramesY.KeyFrames.Add(new SplineDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(0), Value = userPositionStart.Y + taskGUIItems[EnumNumber.First].canvas.ActualHeight / 2 - stimulActual.Height / 2 });

                animDoubleKeyFramesX.KeyFrames.Add(new SplineDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(l), Value = userPositionEnd.X + taskGUIItems[EnumNumber.First].canvas.ActualWidth / 2 - stimulActual.Width / 2 });
                animDoubleKeyFramesY.KeyFrames.Add(new SplineDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(l), Value = userPositionEnd.Y + taskGUIItems[EnumNumber.First].canvas.ActualHeight / 2 - stimulActual.Height / 2 });

                animDoubleKeyFramesX.KeyFrames.Add(new SplineDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(2 * l), Value = userPositionStart.X + taskGUIItems[EnumNumber.First].canvas.ActualWidth / 2 - stimulActual.Width / 2 });
                animDoubleKeyFramesY.KeyFrames.Add(new SplineDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(2 * l), Value = userPositionStart.Y + taskGUIItems[EnumNumber.First].canvas.ActualHeight / 2 - stimulActual.Height / 2 });
            }

            if (taskType == EnumTaskType.Ellipse)
            {
                // One lap takes 120000 / speed milliseconds; for example, speed 10 gives 12000 ms
                // for the 181 frames placed every 2 degrees.
                var l = 60000.0f / (infoSpeed.Value / 2.0f);
                var p = 0.0f;
                int a;
                for (var i = 0; i <= 360; i += 2)
                {
                    a = i;
                    if (back)
                    {
                        // Running the angle from 360 down to 0 reverses the travel direction. The
                        // key time still comes from i, so times always increase.
                        a = 360 - i;
                    }

                    // x = horizontal radius * sin(a) and y = vertical radius * cos(a), so a = 0 is
                    // straight below the centre on a downward-growing canvas Y axis.
                    var w = (int)(userPositionStart.X * Math.Sin(ScreenMath.DegToRad(a)));
                    var h = (int)(userPositionStart.Y * Math.Cos(ScreenMath.DegToRad(a)));

                    p = l / 360.0f * i;
                    animDoubleKeyFramesX.KeyFrames.Add(new SplineDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(p), Value = w + taskGUIItems[EnumNumber.First].canvas.ActualWidth / 2 - stimulActual.Width / 2 });
                    animDoubleKeyFramesY.KeyFrames.Add(new SplineDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(p), Value = h + taskGUIItems[EnumNumber.First].canvas.ActualHeight / 2 - stimulActual.Height / 2 });
                }
            }

            if (beg)
            {
                storyBoard.Begin();
            }
        }

        /// <summary>
        /// Writes the path geometry and puts the stimulus at its idle position. For a line that is
        /// the end point; for an ellipse it is the rightmost point of the curve.
        /// </summary>
        private void InitSetStimulPositionAndPath()
        {
            if (taskType == EnumTaskType.Line)
            {
                stimulLinePath.X1 = userPositionStart.X;
                stimulLinePath.Y1 = userPositionStart.Y;
                stimulLinePath.X2 = userPositionEnd.X;
                stimulLinePath.Y2 = userPositionEnd.Y;

                stimulActual.SetValue(Canvas.LeftProperty, taskGUIItems[EnumNumber.First].canvas.ActualWidth / 2 - stimulActual.Width / 2 + userPositionEnd.X);
                stimulActual.SetValue(Canvas.TopProperty, taskGUIItems[EnumNumber.First].canvas.ActualHeight / 2 - stimulActual.Height / 2 + userPositionEnd.Y);
            }

            if (taskType == EnumTaskType.Ellipse)
            {
                // Dragging left of or above the centre gives negative offsets, and taking absolute
                // values turns them into usable radii.
                userPositionStart.X = Math.Abs(userPositionStart.X);
                userPositionStart.Y = Math.Abs(userPositionStart.Y);
                stimulEllipsePath.Width = 2 * userPositionStart.X;
                stimulEllipsePath.Height = 2 * userPositionStart.Y;
                var t = new TransformGroup();
                // The ellipse is sized to twice each radius and shifted so that its centre lies on
                // the canvas centre.
                t.Children.Add(new TranslateTransform { X = taskGUIItems[EnumNumber.First].canvas.ActualWidth / 2 - stimulEllipsePath.Width / 2, Y = taskGUIItems[EnumNumber.First].canvas.ActualHeight / 2 - stimulEllipsePath.Height / 2 });
                stimulEllipsePath.RenderTransform = t;

                stimulActual.SetValue(Canvas.LeftProperty, taskGUIItems[EnumNumber.First].canvas.ActualWidth / 2 - stimulActual.Width / 2 + userPositionStart.X);
                stimulActual.SetValue(Canvas.TopProperty, taskGUIItems[EnumNumber.First].canvas.ActualHeight / 2 - stimulActual.Height / 2 + 0);
            }
        }

        /// <summary>
        /// Only lines have marks. Each mark is removed only if it is still on the canvas, because
        /// an earlier canvas clear may already have removed it; the list is then emptied.
        /// </summary>
        private void MarksClear()
        {
            if (taskType == EnumTaskType.Line)
            {
                foreach (var m in marks)
                {
                    if (taskGUIItems[EnumNumber.First].canvas.Children.Contains(m.ell))
                    {
                        taskGUIItems[EnumNumber.First].canvas.Children.Remove(m.ell);
                    }
                }

                marks.Clear();
            }
        }

        /// <summary>
        /// Turns the mark spacing and size from centimetres into pixels. In around-centre mode it
        /// lays two mark rows, from the centre out to each end, so counting starts at the centre;
        /// otherwise one row runs from start to end.
        /// </summary>
        private void MarksCreate()
        {
            if (marksYes && taskType == EnumTaskType.Line)
            {
                var d = ScreenMath.CmsToPixelsX(TaskSetup.MarksDist);
                var s = ScreenMath.CmsToPixelsX(TaskSetup.MarksSize);

                if (TaskSetup.AroundCenter)
                {
                    MarksCreateLine(d, s, 0, 0, (int)userPositionStart.X, (int)userPositionStart.Y);
                    MarksCreateLine(d, s, 0, 0, (int)userPositionEnd.X, (int)userPositionEnd.Y);
                }
                else
                {
                    MarksCreateLine(d, s, (int)userPositionStart.X, (int)userPositionStart.Y, (int)userPositionEnd.X, (int)userPositionEnd.Y);
                }

                MarksShow();
            }
        }

        /// <summary>
        /// Lays marks every distance1cm pixels from the start toward the end, stopping at the last
        /// whole step. The first mark is a rectangle; every tenth is full size, every fifth is 0.66
        /// of it, and the rest are 0.33 of it. Positions are stored but added to the canvas only by
        /// MarksShow.
        /// </summary>
        private void MarksCreateLine(double distance1cm, double size, int startX, int startY, int endX, int endY)
        {
            float w = (endX - startX);
            float h = (endY - startY);
            var l = Math.Sqrt(w * w + h * h);
            // For example, w = 250, h = 0 and spacing 40 give l = 250, c = 10, d = 240, x = 240
            // and n = 6, so marks sit at 0, 40, ..., 240 pixels from the start.
            var c = l % distance1cm;

            var d = l - c;
            var x = w - w * c / l;
            var y = h - h * c / l;

            // When the line is shorter than one step, or has zero length, n is 0 and the single
            // mark (i = 0) sits on the start point.
            var n = (int)(d / distance1cm);

            for (var i = 0; i <= n; i++)
            {
                var m = new MarkOne();
                if (i == 0)
                {
                    m.ell = new Rectangle { Fill = XUtils.Graphics.Brushes.GetSolidColorBrush(TaskSetup.MarksColor) };
                }
                else
                {
                    m.ell = new Ellipse { Fill = XUtils.Graphics.Brushes.GetSolidColorBrush(TaskSetup.MarksColor) };
                }

                if (i % 10 == 0)
                {
                    m.ell.Width = m.ell.Height = size;
                }
                else if (i % 5 == 0)
                {
                    m.ell.Width = m.ell.Height = size * 0.66f;
                }
                else
                {
                    m.ell.Width = m.ell.Height = size * 0.33f;
                }

                marks.Add(m);
                // Treating i == 0 separately keeps 0/0 out of the position: x and y are NaN for a
                // zero-length line, and i*x/n is NaN when n is 0.
                m.pos.X = taskGUIItems[EnumNumber.First].canvas.ActualWidth / 2 + startX + (i == 0 ? 0 : i * x / n) - m.ell.Width / 2;
                m.pos.Y = taskGUIItems[EnumNumber.First].canvas.ActualHeight / 2 + startY + (i == 0 ? 0 : i * y / n) - m.ell.Height / 2;
            }
        }

        /// <summary>
        /// Adds any mark not already on the canvas and writes its stored position. The same shapes
        /// are reused, so this works both after creation and after a canvas clear.
        /// </summary>
        private void MarksShow()
        {
            if (marksYes && taskType == EnumTaskType.Line)
            {
                foreach (var m in marks)
                {
                    if (!taskGUIItems[EnumNumber.First].canvas.Children.Contains(m.ell))
                    {
                        taskGUIItems[EnumNumber.First].canvas.Children.Add(m.ell);
                    }

                    Canvas.SetLeft(m.ell, m.pos.X);
                    Canvas.SetTop(m.ell, m.pos.Y);
                }
            }
        }

        /// <summary>
        /// Moves the stimulus one manual step, or resets it on Zero, and writes its Canvas.Left and
        /// Canvas.Top.
        /// </summary>
        private void StimulUpDatePosition(EnumStep step)
        {
            double stimX = 0;
            double stimY = 0;

            if (taskType == EnumTaskType.Line)
            {
                if (step == EnumStep.Zero)
                {
                    // Swapping the ends so that the start has the smaller X makes Right (Plus)
                    // move the stimulus rightwards.
                    if (userPositionStart.X > userPositionEnd.X)
                    {
                        var t = userPositionStart;
                        userPositionStart = userPositionEnd;
                        userPositionEnd = t;
                    }

                    // There is one step per 10 pixels of length, and the stimulus starts in the
                    // middle. For a 950-pixel line, kroku = 95 and krok = 95/2 = 47 by integer
                    // division.
                    kroku = (int)(Math.Sqrt((userPositionStart.X - userPositionEnd.X) * (userPositionStart.X - userPositionEnd.X) + (userPositionStart.Y - userPositionEnd.Y) * (userPositionStart.Y - userPositionEnd.Y)) / 10);
                    krok = kroku / 2;
                }
                else if (step == EnumStep.Plus)
                {
                    // Each keypress moves speed/10 steps; for example, speed 10 gives one step, or
                    // 10 pixels. krok is clamped to the 0..kroku range.
                    krok += TaskSetup.stimulLineSpeed / 10f;
                    if (krok > kroku)
                    {
                        krok = kroku;
                    }
                }
                else if (step == EnumStep.Minus)
                {
                    krok -= TaskSetup.stimulLineSpeed / 10f;
                    if (krok < 0)
                    {
                        krok = 0;
                    }
                }

                // The position is the start plus the fraction krok/kroku of the start-to-end
                // vector, truncated to whole pixels.
                stimX = (int)((userPositionEnd.X - userPositionStart.X) / kroku * krok);
                stimY = (int)((userPositionEnd.Y - userPositionStart.Y) / kroku * krok);

                stimX = (int)(taskGUIItems[EnumNumber.First].canvas.ActualWidth / 2 + userPositionStart.X - stimulActual.Width / 2 + stimX);
                stimY = (int)(taskGUIItems[EnumNumber.First].canvas.ActualHeight / 2 + userPositionStart.Y - stimulActual.Height / 2 + stimY);
            }

            if (taskType == EnumTaskType.Ellipse)
            {
                if (step == EnumStep.Zero)
                {
                    angle = 0;
                }
                else if (step == EnumStep.Plus)
                {
                    // Each keypress turns speed/10 degrees; for example, speed 10 gives 1 degree.
                    // The angle is not wrapped, which does not matter to sin and cos.
                    angle += TaskSetup.stimulEllipseSpeed / 10f;
                }
                else if (step == EnumStep.Minus)
                {
                    angle -= TaskSetup.stimulEllipseSpeed / 10f;
                }

                stimX = (int)(userPositionStart.X * Math.Sin(ScreenMath.DegToRad(angle)));
                stimY = (int)(userPositionStart.Y * Math.Cos(ScreenMath.DegToRad(angle)));
                stimX = (int)(taskGUIItems[EnumNumber.First].canvas.ActualWidth / 2 - stimulActual.ActualWidth / 2 + stimX);
                stimY = (int)(taskGUIItems[EnumNumber.First].canvas.ActualHeight / 2 - stimulActual.ActualHeight / 2 + stimY);
            }

            stimulActual.SetValue(Canvas.LeftProperty, stimX);
            stimulActual.SetValue(Canvas.TopProperty, stimY);
        }

        /// <summary>
        /// Keeps stimulActual on the canvas at z-index 1000, above the grid and marks, then sets
        /// its Source and size for the current stimulus type. The method is async void, so in the
        /// Pictures branch callers carry on while the files are still loading.
        /// </summary>
        private async void StimulNext(bool init = false)
        {
            if (!taskGUIItems[EnumNumber.First].canvas.Children.Contains(stimulActual))
            {
                taskGUIItems[EnumNumber.First].canvas.Children.Add(stimulActual);
                Panel.SetZIndex(stimulActual, 1000);
            }

            // For the idle view with ShowStimulInStop off, the point image is shown whatever
            // stimulus type is chosen.
            if ((init && !TaskSetup.ShowStimulInStop) || stimulType == EnumStimulType.Point)
            {
                if (stimulPoint == null)
                {
                    var color = TaskSetup.SetPointColor;
                    if (TaskSetup.SetPointColorRandom)
                    {
                        try
                        {
                            // random.Next(Length) returns an index from 0 to Length - 1, which
                            // covers every entry of colorsPoint.
                            color = colorsPoint[random.Next(colorsPoint.Length)];
                        }
                        catch
                        {
                            color = Colors.Black;
                        }
                    }

                    var img = new DrawingVisual();
                    var drc = img.RenderOpen();
                    drc.DrawEllipse(XUtils.Graphics.Brushes.GetSolidColorBrush(color), null, new Point(64, 64), 64, 64);
                    drc.Close();
                    // A 128-pixel square bitmap holds the circle of radius 64 drawn at (64, 64)
                    // exactly; the Uniform stretch then scales it to the size set below.
                    var bmp = new RenderTargetBitmap(128, 128, 96, 96, PixelFormats.Pbgra32);
                    bmp.Render(img);
                    stimulActual.Source = bmp;
                }

                stimulActual.Width = stimulActual.Height = ScreenMath.CmsToPixelsX(TaskSetup.stimulSizePoint);
            }
            else if (stimulType == EnumStimulType.MouseCheese)
            {
                if (stimulMouseCheese == null)
                {
                    stimulMouseCheese = new BitmapImage[2];
                    stimulMouseCheese[0] = XUtils.Graphics.ImageCommon.BitmapImageFromBytes(ResourceHelper.GetLocalFileAsBytes("0Images/01mys.png"));
                    stimulMouseCheese[1] = XUtils.Graphics.ImageCommon.BitmapImageFromBytes(ResourceHelper.GetLocalFileAsBytes("0Images/01syr.png"));
                }

                // Shows one of the two cached images and then flips the flag, so the next pass
                // shows the other.
                stimulActual.Source = stimulMouseCheese[simulMouseOrCheese ? 1 : 0];
                simulMouseOrCheese = !simulMouseOrCheese;

                stimulActual.Width = stimulActual.Height = ScreenMath.CmsToPixelsX(TaskSetup.stimulSizePicture);
            }
            else if (stimulType == EnumStimulType.Pictures)
            {
                if (stimulPictures.Source == null)
                {
                    // Set before the awaits, so a call made while the files load does not load
                    // them again.
                    stimulPictures.Source = new List<BitmapImage>();
                    var filenames = await iFramework.ServerAppDataFiles.GetFileNames(GetDataPathFile(FrameworkConstants.EnumDataPathType.ProgDataTask), "*.*", false);
                    foreach (var file in filenames)
                    {
                        var b = await iFramework.ServerAppDataFiles.LoadFileAsBinary(GetDataPathFile(FrameworkConstants.EnumDataPathType.ProgDataTask), file);
                        stimulPictures.AddToSourceList(XUtils.Graphics.ImageCommon.BitmapImageFromBytes(b));
                    }
                }

                // Next() draws from the loaded picture set; the shown size comes from the picture
                // size setting.
                stimulActual.Source = stimulPictures.Next();
                stimulActual.Width = stimulActual.Height = ScreenMath.CmsToPixelsX(TaskSetup.stimulSizePicture);
            }
            else if (stimulType == EnumStimulType.SeparaceA)
            {
                if (stimulSeparaceA == null)
                {
                    stimulSeparaceA = new XUtils.Graphics.WorkingBitmap(ResourceHelper.GetLocalFileAsBytes("Tasks/Trainer/Images/PicSeparaceA.png"));
                    // Pure red pixels are passed with the left target colour, and pure green
                    // pixels with the right target colour.
                    stimulSeparaceA.ChangeColor(WorkingBitmap.ColorFromRGBA(255, 0, 0, 255), WorkingBitmap.ColorFromColor(GlassesColors.GetColor(GlassesColors.EnumTargetType.Left)));
                    stimulSeparaceA.ChangeColor(WorkingBitmap.ColorFromRGBA(0, 255, 0, 255), WorkingBitmap.ColorFromColor(GlassesColors.GetColor(GlassesColors.EnumTargetType.Right)));
                }

                stimulActual.Source = stimulSeparaceA.WriteableBitmap;

                stimulActual.Width = stimulActual.Height = ScreenMath.CmsToPixelsX(TaskSetup.stimulSizePicture);
            }
            else if (stimulType == EnumStimulType.SeparaceB)
            {
                if (stimulSeparaceB == null)
                {
                    stimulSeparaceB = new XUtils.Graphics.WorkingBitmap(ResourceHelper.GetLocalFileAsBytes("Tasks/Trainer/ImagesB/PicPointCircle01.png"));
                    var c = (int)ScreenMath.CmsToPixelsX(TaskSetup.stimulSizePicture);
                    // The target size is rounded up to a multiple of 4. The image is then resized
                    // once and cached, so a later size change needs this cache cleared first.
                    var r = (double)((c + 3) / 4 * 4) / stimulSeparaceB.Width;
                    // For example, a target of 57 pixels rounds up to 60, so r = 60 / original
                    // width and the bitmap is rescaled to a width of 60.
                    stimulSeparaceB = new XUtils.Graphics.WorkingBitmap(stimulSeparaceB.Transform(WorkingBitmap.EnumTransform.Resize, r, r, 0));

                    stimulSeparaceB.ChangeColorAandB(WorkingBitmap.ColorBlack, WorkingBitmap.ColorFromColor(GlassesColors.GetColor(GlassesColors.EnumTargetType.Left)), WorkingBitmap.ColorFromColor(GlassesColors.GetColor(GlassesColors.EnumTargetType.Right)));
                }

                stimulActual.Source = stimulSeparaceB.WriteableBitmap;

                // The on-screen size follows the resized bitmap width rather than the centimetre
                // setting, so it stays a multiple of 4.
                stimulActual.Width = stimulActual.Height = stimulSeparaceB.Width;
            }
        }

        /// <summary>
        /// Draws a calibration grid of lines every centimetre, outward from the canvas centre in
        /// both directions, plus a 50-pixel blue square at the centre. It returns early while the
        /// canvas Width or Height is still NaN, that is, before TaskOnSizeChange has sized the
        /// canvas.
        /// </summary>
        private void KalibAndInfoGrid()
        {
            if (double.IsNaN(taskGUIItems[EnumNumber.First].canvas.Width) || double.IsNaN(taskGUIItems[EnumNumber.First].canvas.Height))
            {
                return;
            }

            double dx = 0;
            double dy = 0;
            double krok = ScreenMath.CmsToPixelsX(1.0);
            double size = 0;

            // Darker grid lines are used on light backgrounds (level below 4) and lighter ones on
            // dark backgrounds.
            Brush br = XUtils.Graphics.Brushes.GetSolidColorBrush(TaskSetup.backgroundLevel < 4 ? Colors.DarkGray : Colors.LightGray);

            // The loop runs up to half the monitor's sizeWidth setting. At i = 0, dx and dy are 0,
            // so both lines of each pair fall on the centre axis.
            for (var i = 0; i < FrameworkStatic.SetupMonitor.Items.MonTypeAParams.sizeWidth / 2f; i++)
            {
                // Lines are 6 pixels thick every 10 cm, 3 pixels every 5 cm and 1 pixel otherwise.
                if (i % 10 == 0)
                {
                    size = 6;
                }
                else if (i % 5 == 0)
                {
                    size = 3;
                }
                else
                {
                    size = 1;
                }

                // Horizontal lines stop once they would fall outside the canvas height; vertical
                // lines are added on every iteration.
                if (Math.Abs(dy) < taskGUIItems[EnumNumber.First].canvas.Height / 2)
                {
                    var lh1 = new Line { X1 = 0, Y1 = taskGUIItems[EnumNumber.First].canvas.Height / 2 + dy, X2 = taskGUIItems[EnumNumber.First].canvas.Width, Y2 = taskGUIItems[EnumNumber.First].canvas.Height / 2 + dy, Stroke = br, StrokeThickness = size };
                    taskGUIItems[EnumNumber.First].canvas.Children.Add(lh1);

                    var lh2 = new Line { X1 = 0, Y1 = taskGUIItems[EnumNumber.First].canvas.Height / 2 - dy, X2 = taskGUIItems[EnumNumber.First].canvas.Width, Y2 = taskGUIItems[EnumNumber.First].canvas.Height / 2 - dy, Stroke = br, StrokeThickness = size };
                    taskGUIItems[EnumNumber.First].canvas.Children.Add(lh2);
                }

                var lv1 = new Line { X1 = taskGUIItems[EnumNumber.First].canvas.Width / 2 + dx, Y1 = 0, X2 = taskGUIItems[EnumNumber.First].canvas.Width / 2 + dx, Y2 = taskGUIItems[EnumNumber.First].canvas.Height, Stroke = br, StrokeThickness = size };
                taskGUIItems[EnumNumber.First].canvas.Children.Add(lv1);

                var lv2 = new Line { X1 = taskGUIItems[EnumNumber.First].canvas.Width / 2 - dx, Y1 = 0, X2 = taskGUIItems[EnumNumber.First].canvas.Width / 2 - dx, Y2 = taskGUIItems[EnumNumber.First].canvas.Height, Stroke = br, StrokeThickness = size };
                taskGUIItems[EnumNumber.First].canvas.Children.Add(lv2);

                dx += krok;
                dy += krok;
            }

            // The square is centred using the grid cell size, which TaskOnSizeChange also gives to
            // the canvas.
            var rec = new Rectangle { Width = 50, Height = 50, Fill = XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.Blue) };
            rec.SetValue(Canvas.LeftProperty, TaskGridGlobal.ColumnDefinitions[0].ActualWidth / 2 - rec.Width / 2);
            rec.SetValue(Canvas.TopProperty, TaskGridGlobal.RowDefinitions[0].ActualHeight / 2 - rec.Height / 2);
            taskGUIItems[EnumNumber.First].canvas.Children.Add(rec);
        }

        #endregion
    }
}
