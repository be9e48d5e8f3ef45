/*
 * Runs a fixation exercise on one canvas: a blue cross is drawn, and each space press records the
 * hidden pointer's offset from the cross centre and scores it. The framework drives it through
 * TaskAction. TaskOnNew builds the cross and red dot from the level and resets the score. The
 * first pointer move in Ready starts the run, and TaskOnStart opens the measurement lists. Each
 * space press goes through TaskOnNext, which records the angle and offset and then redraws the
 * cross. TaskOnData sends the data and redraws every recorded offset around a centred cross. Cross
 * position, angle, last pointer position and chybaTotal are fields shared by these steps, and all
 * geometry is measured from the canvas centre.
 */
using System;
using XUtils.DialogsSimple;
using UniversalDataV4.Constants;
using UniversalDataV4.Measure;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesItems;
using XUtils.Graphics;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using xUtilsGraphicsBrushes = XUtils.Graphics.Brushes;

namespace Module.Tasks.TaskFixation
{
    /// <summary>part of task for class TaskFixation</summary>
    public class TaskFixationMain : TaskClassBase<TaskFixationSetup, TaskParamsBase>
    {
        #region Init - new task created
        ///<summary>task constructor, set description items text and default values</summary>
        protected override void TaskOnCreate()
           {
            TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
            TaskDescItemAdd(EnumTaskDescItem.Created, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
            TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 0, 0, 0));
            //---
            ControlButtonsSet(EnumNumber.First, FrameworkConstants.ControlButtonsDefaultNoStop);
            InfoItemsDefault = TaskConstants.EnumInfoItemDefault.Level | TaskConstants.EnumInfoItemDefault.Round | TaskConstants.EnumInfoItemDefault.ScorePercent | TaskConstants.EnumInfoItemDefault.Time;
            // pointNumber is shown as an info item and counts answered points from 1 up to
            // TaskSetup.Points during a run.
            InfoItemsAdd(1, pointNumber);
            // The first slot is the drawing canvas used by every method here; the second slot has
            // no item and zero height.
            taskGUIItems[EnumNumber.First] = new TaskGUIItem() { number = EnumNumber.First, guiItem = EnumGUIItem.Canvas }; 
            taskGUIItems[EnumNumber.Second] = new TaskGUIItem() { number = EnumNumber.Second, guiItem = EnumGUIItem.None, height = 0 };
            TabConfigItemsAdd(new[] { new TabControlItemInfo() { tabName = Text("APDlgCfgTit"), tabContent = "/src/Module/Tasks/TaskFixation/FixationConfig.xaml", mainControlName = "FixationTabConfigBase" } });
            // Declares the two value lists that TaskOnStart fills: cross angles under
            // listNameCrossAngle and pointer offsets under "User".
            MeasureData.AddListNames(new[] { listNameCrossAngle, "User" });
        }
        #endregion

        #region TaskOnInit -  task id loaded into memory
        ///<summary>at the very beginning of the tasks</summary>
        protected override void TaskOnInit()
        {
            // The canvas is sized before the first IntNew because TaskOnNew and DrawKross place
            // the cross at half the canvas width and height.
            TaskOnSizeChange();
            // Level 4 gives, through TaskOnNew, 180 px cross arms, a 6 px stroke and a 16 px dot.
            infoItemLevel.Value = 4;
            TaskAction(TaskConstants.EnumTaskAction.IntNew);
        }
        #endregion

        #region TaskOnClose - task is closed or will be unloaded from memory
        ///<summary>at the end of the task</summary>
        protected override void TaskOnClose()
        {
            // Restores the cursor that TaskOnNew hides.
            taskGUIItems[EnumNumber.First].canvas.Cursor = System.Windows.Input.Cursors.Arrow;
            taskGUIItems[EnumNumber.First].canvas.Children.Clear();
        }
        #endregion

        #region TaskOnSizeChange - size of the windows with task was changed
        ///<summary>inside the task</summary>
        protected override void TaskOnSizeChange()
        {
            // The transform in DrawKross is computed from these sizes only when it runs, so after
            // a resize the cross moves only at the next draw.
            taskGUIItems[EnumNumber.First].canvas.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
            taskGUIItems[EnumNumber.First].canvas.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;
            taskGUIItems[EnumNumber.First].canvas.Background = xUtilsGraphicsBrushes.GetSolidColorBrush(Colors.White);
        }
        #endregion

        #region TaskOnLevelChange - level was changed
        /// <summary>Inside the task the level was changed</summary>
        /// <param name="action">type of action level change</param>
        protected override void TaskOnLevelChange(TaskConstants.EnumLevelChange action)
        {
            // Cross length, stroke and dot size all depend on the level, so the task is rebuilt.
            TaskAction(TaskConstants.EnumTaskAction.IntNew);
        }
        #endregion

        #region TaskOnCanvasMousePosition
        ///<summary>see TaskClassBase</summary>
        protected override void TaskOnCanvasMousePosition(FrameworkConstants.EnumMouseAction mouseAction, System.Windows.Point position, EnumNumber number)
        {
            switch (mouseAction)
            {
                case FrameworkConstants.EnumMouseAction.Move:
                    // Any pointer movement while Ready starts the run with IntStart.
                    if (TaskStateActual == TaskConstants.EnumTaskState.Ready)
                    {
                        TaskAction(TaskConstants.EnumTaskAction.IntStart);
                    }
                    if (TaskStateActual == TaskConstants.EnumTaskState.Run)
                    {
                        // Only the latest position is kept. TaskOnNext turns it into an offset
                        // from the cross centre when the user presses space (Keys).
                        userPosition = position;
                    }
                    break;
                case FrameworkConstants.EnumMouseAction.LeftDown:
                    // A left click moves the red dot so that its centre lies on the click; clicks
                    // with Y not above half the dot height are ignored, e.g. Y of 8 or less for a
                    // 16 px dot.
                    if (position.Y > userPoint.ActualHeight / 2)
                    {
                        userPoint.SetValue(Canvas.LeftProperty, (double)(position.X - userPoint.ActualWidth / 2));
                        userPoint.SetValue(Canvas.TopProperty, (double)(position.Y - userPoint.ActualHeight / 2));
                    }
                    break;
            }
        }
        #endregion

        #region Keys - space takes the point
        ///<summary>see TaskClassBase</summary>
        protected override bool Keys(FrameworkConstants.EnumKeyAction action, System.Windows.Input.Key key)
        {
            // Only a key-down space press in Run counts, so presses before the start are ignored.
            if (action == FrameworkConstants.EnumKeyAction.Down && key == System.Windows.Input.Key.Space
                && TaskStateActual == TaskConstants.EnumTaskState.Run)
            {
                TaskAction(TaskConstants.EnumTaskAction.IntNext); //grafically draw user answer 
            }
            // Returns false for every key, including a space press that was acted on.
            return false;
        }
        #endregion

        #region TaskOnSettingChange - new run attributes available (TaskSetup)
        /// <summary>Inside the task the task settings were changed by operator</summary>
        protected override void TaskOnSettingChange()
        {
            // Points and the jump limits feed TaskOnNew and DrawKross, so the task is rebuilt.
            TaskAction(TaskConstants.EnumTaskAction.IntNew);
        }
        #endregion

        #region TaskOnNew - create new experiment available (TaskParams) - return action result
        ///<summary>inside the task, for new task before measurement</summary>
        protected override TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
        {
            //---
            taskGUIItems[EnumNumber.First].canvas.Cursor = System.Windows.Input.Cursors.None;
            // Clear also removes the dot and the cross, which is why both are re-added below only
            // after a Contains check.
            taskGUIItems[EnumNumber.First].canvas.Children.Clear();
            //---
            //--- set size and possition of cross
            int crossLen = (10 - infoItemLevel.Value) * 30;
            // crossLen is the length of each arm from the centre, (10 - level) * 30; at level 4
            // that is 180 px with a 6 px stroke. The stroke is kept at 1 px or more, which matters
            // from level 10 up.
            int crossWidth = 10 - infoItemLevel.Value;
            if (crossWidth < 1)
                crossWidth = 1;

            // Both lines are centred on (0,0), so the path origin is the cross centre that
            // DrawKross translates and rotates.
            GeometryGroup crossGroup = new GeometryGroup();
            crossGroup.Children.Add(new LineGeometry() { StartPoint = new System.Windows.Point(-crossLen, 0), EndPoint = new System.Windows.Point(crossLen, 0) });
            crossGroup.Children.Add(new LineGeometry() { StartPoint = new System.Windows.Point(0, -crossLen), EndPoint = new System.Windows.Point(0, crossLen) });
            crossPath = new Path();
            crossPath.Stroke = xUtilsGraphicsBrushes.GetSolidColorBrush(Colors.Blue);
            crossPath.StrokeThickness = crossWidth;
            crossPath.Fill = xUtilsGraphicsBrushes.GetSolidColorBrush(Colors.Blue);
            crossPath.Data = crossGroup;
            //--- position
            userPoint.Width = userPoint.Height = 4 + 2 * (10 - infoItemLevel.Value);
            userPoint.Fill = xUtilsGraphicsBrushes.GetSolidColorBrush(Colors.Red);
            //---
            pointNumber.Value = 1;
            infoItemScore.Value = 0;
            // TaskOnNext stops drawing new crosses once pointNumber reaches this maximum.
            pointNumber.ValueMax = TaskSetup.Points;
            //---    
            if (!taskGUIItems[EnumNumber.First].canvas.Children.Contains(userPoint))
                taskGUIItems[EnumNumber.First].canvas.Children.Add(userPoint);
            //---
            HodnoceniReset(); //--- result evaluation
            //---
            DrawKross(true);
            //---
            return TaskConstants.EnumTaskOnReturn.OK;
        }
        #endregion

        #region TaskOnStart - before measurement (MeasureData) - return action result
        ///<summary>inside the task, before measurement</summary>
        protected override TaskConstants.EnumTaskOnReturn TaskOnStart(TaskConstants.EnumTaskAction action)
        {
            // A run uses a single dataset for all points.
            MeasureData.Count = 1; //--- one cross = one dataset
            MeasureData.Start(); //--- start new data measurement
            // Dataset "1" receives the two lists added below, and Points is also written into the
            // TaskParams info group of the device.
            MeasureData.AddSet("1"); //--- dataset 1
            (MeasureData.Device.InfoGroups.GetOrCreate(ConstantItems.Device.InfoGroups.Names.TaskParams).Items.GetOrCreate<DataValuePrimitiveInt32>(ConstantItems.Device.InfoGroups.TaskParamsDataNames.Points)).Value = TaskSetup.Points;
            // Each list holds one value item, and both TaskOnNext and Show address it as index 0.
            MeasureData.AddValueToList(listNameCrossAngle, new DataValueItemsTimeSpanPrimitiveInt32("Angle") { Name = "Angle" });
            MeasureData.AddValueToList("User", new DataValueItemsTimeSpanPoint2DInt32() { Name = "User" });
            return TaskConstants.EnumTaskOnReturn.OK;
        }
        #endregion

        #region TaskOnNext - next - user press space - return action result
        ///<summary>inside the task, during measurement</summary>
        protected override TaskConstants.EnumTaskOnReturn TaskOnNext(TaskConstants.EnumTaskAction action)
        {
            //---
            MeasureData.AddItemTimeSpanValue(listNameCrossAngle, 0, new ItemTimeSpanPrimitiveInt32(crossRotateAngle, timeOfTask.TimeLeft));
            //--- calculated user possition to relative cross position - cross in 0,0
            double userRelativePosX = userPosition.X - (taskGUIItems[EnumNumber.First].canvas.Width / 2 + crossPosition.X);
            // The offset is taken from the cross centre, which is the canvas centre plus
            // crossPosition, as DrawKross places it. Example: with a canvas of 800×600,
            // crossPosition (30, -20) and the pointer at (440, 290), the centre is (430, 280) and
            // the offset is (10, 10). The angle stored above belongs to the cross still on screen,
            // because the redraw comes later.
            double userRelativePosY = userPosition.Y - (taskGUIItems[EnumNumber.First].canvas.Height / 2 + crossPosition.Y);
            //---
            MeasureData.AddItemTimeSpanValue("User", 0, new ItemTimeSpanPoint2DInt32((int)userRelativePosX, (int)userRelativePosY, timeOfTask.TimeLeft));
            // Scoring gets the unrounded offsets, while the stored point was truncated toward zero
            // by the int casts.
            HodnoceniUpdate(userRelativePosX, userRelativePosY); //--- result evaluation
            //---
            if (pointNumber.Value == pointNumber.ValueMax)
                return TaskConstants.EnumTaskOnReturn.None;
            // After the last point the method returns None before incrementing or redrawing, so
            // pointNumber stays at ValueMax. Otherwise DrawKross(false) sets the next angle and,
            // if jumps are on, a new position.
            pointNumber.Value++;
            DrawKross(false);
            return TaskConstants.EnumTaskOnReturn.OK;
        }
        #endregion

        #region TaskOnStop - only manualy stopped (not all data are collected) - return action result
        ///<summary>inside the task, during measurement, when user want to stop the measurement (data are not finished) because r.t. is over</summary>
        protected override TaskConstants.EnumTaskOnReturn TaskOnStop(TaskConstants.EnumTaskAction action)
        {
            // Returns OK combined with ToFinish and clears nothing here.
            return TaskConstants.EnumTaskOnReturn.OK | TaskConstants.EnumTaskOnReturn.ToFinish;
        }
        #endregion

        #region TaskOnFinish - measurement is successfully - return action result
        ///<summary>with task after measurement - ok - data were colected (standard event - all data collected)</summary>
        protected override TaskConstants.EnumTaskOnReturn TaskOnFinish(TaskConstants.EnumTaskAction action)
        {
            // Shows the cursor again, which has been hidden since TaskOnNew.
            taskGUIItems[EnumNumber.First].canvas.Cursor = System.Windows.Input.Cursors.Arrow;
            return TaskConstants.EnumTaskOnReturn.OK;
        }
        #endregion

        #region TaskOnData - data sending - return action result
        /// <summary>inside the task, send data to receiver</summary>
        protected override TaskConstants.EnumTaskOnReturn TaskOnData(TaskConstants.EnumTaskAction action)
        {
            //--- proceed result from MeasureData, evaluation, - evaluate in app, must send data by app internaly
            MeasureSetAppAndTaskInfo(true);
            //---
            MeasureSendData();
            // Show clears the canvas, including the red dot, so a new run needs TaskOnNew to add
            // the dot back.
            Show(0);
            return TaskConstants.EnumTaskOnReturn.OK;
        }
        #endregion

        #region -------------------------------------------------------------------------------

        #region Functions and variables specific for Task

        public const string TaskInternalName = "Fixation";
        private const string listNameCrossAngle = "CrossAngle";
        //
        private Path crossPath = new Path();
        private Ellipse userPoint = new Ellipse();
        //
        private Point crossPosition;
        /// <summary>
        /// userPosition is the last pointer position in canvas coordinates, taken from Move events
        /// in Run; crossPosition is the cross centre's offset from the canvas centre in px.
        /// </summary>
        private Point userPosition;
        /// <summary>
        /// Whole degrees used both for the RotateTransform and for the stored angle list.
        /// </summary>
        private int crossRotateAngle;
        private InfoItemIntFromInt pointNumber = new InfoItemIntFromInt() { Name = FrameworkCommon.GetText("Point", TaskInternalName) };
        Random random = new Random();
        /// <summary>
        /// chybaTotal is the sum of the capped distances since HodnoceniReset and feeds the score
        /// percentage.
        /// </summary>
        private double chybaTotal;

        private void DrawKross(bool inCentre = false)
        {
            // In centre mode the offset and angle are reset to zero, which is also where the cross
            // stays in later draws when jumps are off.
            if (inCentre)
            {
                crossPosition.X = crossPosition.Y = crossRotateAngle = 0;
            }
            else
            {
                // The angle steps evenly through a full turn: with 10 points the step is 36°, so
                // point 3 is at 72°; with 7 points the int cast makes point 2 sit at 51° instead
                // of 51.43°.
                double rotateAngle = 360f / TaskSetup.Points;
                crossRotateAngle = (int)((pointNumber.Value - 1) * rotateAngle);
                if (TaskSetup.CrossJumpYes)
                {
                    double lastPosX = (int)crossPosition.X;
                    double lastPosY = (int)crossPosition.Y;
                    int bw = TaskSetup.crossJumpMin;
                    // Each pass draws X and Y from -crossJumpMax to crossJumpMax - 1 and repeats
                    // while the candidate is closer than crossJumpMin to the position held at the
                    // start of that pass. With limits 50 and 100, a move from (0,0) to (30,20) is
                    // about 36 px and is drawn again.
                    do
                    {
                        lastPosX = crossPosition.X;
                        lastPosY = crossPosition.Y;
                        crossPosition.X = random.Next(2 * TaskSetup.crossJumpMax);
                        crossPosition.X -= TaskSetup.crossJumpMax;
                        crossPosition.Y = random.Next(2 * TaskSetup.crossJumpMax);
                        crossPosition.Y -= TaskSetup.crossJumpMax;
                    } while (Math.Sqrt((crossPosition.X - lastPosX) * (crossPosition.X - lastPosX) + (crossPosition.Y - lastPosY) * (crossPosition.Y - lastPosY)) < bw);
                }
            }
            //---
            if (!taskGUIItems[EnumNumber.First].canvas.Children.Contains(crossPath))
                taskGUIItems[EnumNumber.First].canvas.Children.Add(crossPath);
            // The translation moves the path origin to the canvas centre plus the offset, and
            // rotating about that same point turns the cross in place by crossRotateAngle.
            TransformGroup transformGroup = new TransformGroup();
            transformGroup.Children.Add(new TranslateTransform() { X = taskGUIItems[EnumNumber.First].canvas.Width / 2 + crossPosition.X, Y = taskGUIItems[EnumNumber.First].canvas.Height / 2 + crossPosition.Y });
            transformGroup.Children.Add(new RotateTransform() { CenterX = taskGUIItems[EnumNumber.First].canvas.Width / 2 + crossPosition.X, CenterY = taskGUIItems[EnumNumber.First].canvas.Height / 2 + crossPosition.Y, Angle = crossRotateAngle, });
            crossPath.RenderTransform = transformGroup;
        }

        public static TaskEntry[] TaskEntries = new TaskEntry[]
        {
            new TaskEntry() { pictureName = "Tasks/Fixation/01TaskButtonsPics/FixationPic"},
        };

        private void Show(int dataSet)
        {
            // Redraws a cross at the centre with angle 0 as the reference for all answers.
            taskGUIItems[EnumNumber.First].canvas.Children.Clear();
            DrawKross(true);
            var userList = MeasureData.GetList("User");
            // With no "User" list or no items, only the centred cross is shown.
            if (userList == null || userList.Items.Count == 0)
            {
                return;
            }
            var p2 = (DataValueItemsTimeSpanPoint2DInt32)userList.Items[0];
            Brush brush = xUtilsGraphicsBrushes.GetSolidColorBrush(Colors.Red);
            // Each offset is drawn relative to the canvas centre rather than to where its cross
            // stood, so all answers gather around the centred cross; each dot copies userPoint's
            // last rendered size.
            foreach (var point in p2.Values)
            {
                Ellipse ellipse = new Ellipse();
                ellipse.Fill = brush;
                ellipse.Width = ellipse.Height = userPoint.ActualWidth;
                ellipse.SetValue(Canvas.LeftProperty, (double)(point.valueX - userPoint.ActualWidth / 2));
                ellipse.SetValue(Canvas.TopProperty, (double)(point.valueY - userPoint.ActualHeight / 2));
                ellipse.RenderTransform = new TranslateTransform() { X = taskGUIItems[EnumNumber.First].canvas.Width / 2, Y = taskGUIItems[EnumNumber.First].canvas.Height / 2 };
                taskGUIItems[EnumNumber.First].canvas.Children.Add(ellipse);
            }
        }

        /// <summary>Res</summary>
        private void HodnoceniReset()
        {
            //---
            chybaTotal = 0;
        }

        /// <summary>Hodnotí aktuální prostorovou chybu</summary>
        /// <param name="userX">absolutní chyba na ose x v px</param>
        /// <param name="userY">absolutní chyba na ose y v px</param>
        private void HodnoceniUpdate(double userX, double userY)
        {
            // The distance cap is the stroke plus ten dot widths, e.g. 6 + 16 * 10 = 166 px at
            // level 4.
            double maxPosition = crossPath.StrokeThickness + userPoint.Width * 10;
            double chyba = Math.Sqrt(userX * userX + userY * userY);
            if (chyba > maxPosition) chyba = maxPosition;
            chybaTotal += chyba;
            // Example: after two points at distances 10 and 30, chybaTotal is 40, and 40 / (166 *
            // 2) * 100 = 12.05 truncates to 12, giving a score of 88. Since each distance is
            // capped, the score stays between 0 and 100. pointNumber.Value equals the points
            // answered so far, because TaskOnNext increments it only after this call.
            infoItemScore.Value = 100 - (int)(chybaTotal / (maxPosition * pointNumber.Value) * 100);
        }
        #endregion
        #endregion
    }
}
