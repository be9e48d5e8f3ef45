/*
 * Runs a mosaic exercise: the upper grid holds a random pattern of activated cells, and the user
 * rebuilds it by clicking cells of an equal-sized lower grid, either directly, mirrored
 * horizontally, vertically or both, or with the two states swapped. TaskOnNew sizes both grids
 * from the level and the space available and activates half of the upper cells; TaskOnStart then
 * records that pattern as measurement data. Each click in the lower grid goes through
 * OnActionUser, which toggles the cell, counts mistakes, logs position and time, and asks for the
 * next step. In that step TaskOnNext checks the cells with TestShody, which reads the variant held
 * in taskType.
 */
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using FrameworkClasses.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using UniversalDataV4.Measure;
using UniversalDataV4.ValuesItems;
using UniversalDataV4.Values;

namespace Module.Tasks.TaskMosaic
{
    /// <summary>
    /// Мозаика: повторить узор верхнего поля на нижнем – прямо, зеркально или с заменой черных и белых клеток.
    /// </summary>
    public class TaskMosaicMain : TaskClassBase<TaskSetupBase, TaskParamsBase>
    {
        /// <summary>
        /// Flags so the combined mirror value sets both mirror bits; TestShody checks only
        /// MirrorHor, MirrorVer and Inverse, so Normal alone means plain cell-by-cell equality.
        /// </summary>
        [Flags]
        private enum EnumTaskType
        {
            None = 0,
            Normal = 1,
            MirrorHor = 2,
            MirrorVer = 4,
            Inverse = 8,
            MirrorHorVer = MirrorHor | MirrorVer,
        }
        //-------------------------------------------------------------
        public const string TaskInternalName = "Mosaic";
        /// <summary>
        /// Picture used for this task's entry button.
        /// </summary>
        public static TaskEntry[] TaskEntries =
        {
                new TaskEntry{ pictureName = "Tasks/Mosaic/01TaskButtonsPics/MosaicPic"}
        };

        /// <summary>
        /// Button identifiers are the enum names, so TaskOnUserButton can turn a pressed button
        /// back into an EnumTaskType with Enum.TryParse.
        /// </summary>
        private readonly string buttonNormal = EnumTaskType.Normal.ToString();
        private readonly string buttonMirrorX = EnumTaskType.MirrorHor.ToString();
        private readonly string buttonMirrorY = EnumTaskType.MirrorVer.ToString();
        private readonly string buttonMirrorXY = EnumTaskType.MirrorHorVer.ToString();
        private readonly string buttonInverse = EnumTaskType.Inverse.ToString();
        /// <summary>
        /// Selected variant; TestShody reads it on every comparison.
        /// </summary>
        private EnumTaskType taskType; // текущие задание (вариация)
        //-------------------------------------------------------------
        private InfoItemGener<int> mistakes = new InfoItemGener<int> { Name = FrameworkCommon.GetText("Mistakes", TaskInternalName, null, null) };    // кол-во неправильных ответов

        // Матрица элементов в задании верхнего поля
        private ItemMatrix<ItemOne> itemMatrixTask = new ItemMatrix<ItemOne>(EnumPieceType.Rectangle, EnuItemStatePossible.None) { itemVzhledGlobal = EnumPieceVzhled.Border };
        // Матрица элементов в ответе нижнего поля
        private ItemMatrix<ItemOne> itemMatrixUser = new ItemMatrix<ItemOne>(EnumPieceType.Rectangle, EnuItemStatePossible.Action) { itemVzhledGlobal = EnumPieceVzhled.Border };
        //----------------------------------
        private bool activeHelp;
        //-------------------------------------------------------------

        #region Task Creation/Initialization

        /// <summary>
        ///  задача создать задачу...
        /// </summary>
        protected override void TaskOnCreate()
        {
            // Наименование, дата создания и версия
            TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
            TaskDescItemAdd(EnumTaskDescItem.Created, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
            TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 0, 0, 0));

            // Поля и свойства задания
            InfoItemsDefault = TaskConstants.EnumInfoItemDefault.State | TaskConstants.EnumInfoItemDefault.TaskName | TaskConstants.EnumInfoItemDefault.Pacient
                | TaskConstants.EnumInfoItemDefault.Level | TaskConstants.EnumInfoItemDefault.Time;
            // Adds the mistake counter as an extra info field at position 1, next to the default
            // fields chosen above.
            InfoItemsAdd(1, mistakes); // добавка поля

            // The first button row holds the standard controls including Help; the second row
            // holds one button per variant.
            ControlButtonsSet(EnumNumber.First, FrameworkConstants.ControlButtonsDefaultWithHelpNoStop);
            ControlButtonsSet(EnumNumber.Second, buttonNormal, buttonMirrorX, buttonMirrorY, buttonMirrorXY, buttonInverse);

            taskGUIItems[EnumNumber.First] = new TaskGUIItem { number = EnumNumber.First, guiItem = EnumGUIItem.Grid };
            taskGUIItems[EnumNumber.Second] = new TaskGUIItem { number = EnumNumber.Second, guiItem = EnumGUIItem.Grid, param = EnumGUIItemsParams.None };

            // These list names must match the names used in TaskOnStart and OnActionUser when
            // values are added.
            MeasureData.AddListNames(new[] { "Task", "User" });
            // Routes every click in the lower grid to OnActionUser; the upper grid has no handler.
            itemMatrixUser.onAction += OnActionUser;
        }

        /// <summary>
        /// задача инициализировать задачу: игровые параметры установить в значения по умолчанию
        /// </summary>
        protected override void TaskOnInit()
        {
            // уровень по умолчанию
            infoItemLevel.Value = 3;

            // массив верхнего поля - цвет по умолчанию
            itemMatrixTask.GraphicsGlobal.BorderBrush = XUtils.Graphics.Brushes.GetSolidColorBrush(Color.FromArgb((byte)0xFF, (byte)80, (byte)80, (byte)80));
            itemMatrixTask.GraphicsGlobal.BorderThickness = new System.Windows.Thickness(3);
            itemMatrixTask.SetColorForBrush(EnumColors.BacgroundActive, XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.Black));
            itemMatrixTask.SetColorForBrush(EnumColors.BackgroundNormal, XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.LightGray));


            // массив нижнего поля - цвет по умолчанию
            itemMatrixUser.GraphicsGlobal.BorderBrush = XUtils.Graphics.Brushes.GetSolidColorBrush(Color.FromArgb((byte)0xFF, (byte)80, (byte)80, (byte)80));
            itemMatrixUser.GraphicsGlobal.BorderThickness = new System.Windows.Thickness(3);
            itemMatrixUser.SetColorForBrush(EnumColors.BacgroundActive, XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.Black));
            itemMatrixUser.SetColorForBrush(EnumColors.BackgroundNormal, XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.LightGray));
            // Only the lower grid gets selection colours, since only its cells react to clicks.
            itemMatrixUser.SetColorForBrush(EnumColors.BackgroundNormalSelect, XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.DarkGray));
            itemMatrixUser.SetColorForBrush(EnumColors.BackgroundActiveSelect, XUtils.Graphics.Brushes.GetSolidColorBrush(Color.FromArgb((byte)0xFF, (byte)30, (byte)30, (byte)30)));
            // Selecting the Normal variant here also starts the first task through the same path
            // as a button press.
            TaskOnUserButton(buttonNormal);
        }
        #endregion

        /// <summary>
        /// Both grids take the width of column 0; the upper grid takes the height of row 0 and the
        /// lower grid the height of row 2.
        /// </summary>
        protected override void TaskOnSizeChange()
        {
            itemMatrixTask.SizeChanged(taskGUIItems[EnumNumber.First].grid, (int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth, (int)TaskGridGlobal.RowDefinitions[0].ActualHeight);
            itemMatrixUser.SizeChanged(taskGUIItems[EnumNumber.Second].grid, (int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth, (int)TaskGridGlobal.RowDefinitions[2].ActualHeight);
        }

        //---------------------------------------------------------------------
        protected override void TaskOnUserButton(string buttonIdent)
        {
            if (buttonIdent == "Help")  // button "Help"
            {
                // Each press toggles the hint on or off; a second press clears the red marks.
                activeHelp = !activeHelp;
                itemMatrixUser.All((item, x, y) =>
                {
                    // Marks the lower cell at (x, y) red when TestShody(x, y) reports no match,
                    // with the upper cell at (x, y) as its reference; every other cell falls back
                    // to its normal look.
                    if (activeHelp && !TestShody(x, y))
                    {
                        item.Data.BackgroundBrushFront = XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.Red);
                        item.Data.ItemVzhledLocal = EnumPieceVzhled.Background;
                    }
                    else
                    {
                        item.Data.ItemVzhledLocal = EnumPieceVzhled.None;
                    }
                });
                return;
            }
            else
            if (Enum.TryParse(buttonIdent, out EnumTaskType et))  // button "Normal", ...
            {
                // Any identifier that parses as EnumTaskType switches the variant and builds a new
                // pattern, so a half-finished task is dropped.
                taskType = et;
                iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst, buttonIdent, buttonNormal, buttonMirrorX, buttonMirrorY, buttonMirrorXY, buttonInverse);
                // начать новое задание с теми же параметрами)
                TaskAction(TaskConstants.EnumTaskAction.IntNew);
                return;
            }
        }
        //-------------------------------------------------------------


        //------------------------------------------------------
        protected override void TaskOnLevelChange(TaskConstants.EnumLevelChange action)
        {
            // начать новое задание с теми же параметрами)
            TaskAction(TaskConstants.EnumTaskAction.IntNew);
        }
        //-------------------------------------------------------------
        /// <summary>
        /// Пользователь нажал на элемент в массиве ответа...
        /// </summary>
        private EnumActionNext OnActionUser(ItemOne itemOne)
        {
            // A click while the state is still None first calls TaskAction(None); the click is
            // handled only if the state is Run after that.
            if (TaskStateActual == TaskConstants.EnumTaskState.None)   // показывается всё (3,2,1 секунд..) и после - все сразу выключить...
            {
                TaskAction(TaskConstants.EnumTaskAction.None);
            }

            if (TaskStateActual != TaskConstants.EnumTaskState.Run)
                return EnumActionNext.Abort;

            // измерение данных
            MeasureData.AddItemTimeSpanValue("User", 0, new ItemTimeSpanPoint2DInt32(itemMatrixUser.SelectedX, itemMatrixUser.SelectedY, timeOfTask.TimeLeft));

            // Toggles the clicked cell: switching it on marks it Ok, while switching an activated
            // cell off marks it not Ok and adds one mistake to the cell and one to the total.
            if ((itemOne.Data.StateActual & EnuItemStateActual.Activated) == 0)  // это белые!
            {
                itemOne.Data.SetStatePart(EnuItemStateActual.Activated);   // item back Up        = White
                itemOne.Data.Ok = true;
            }
            else
            {
                itemOne.Data.ResetStatePart(EnuItemStateActual.Activated);
                itemOne.Data.Ok = false;
                itemOne.mistakes++;
                mistakes.Value++;
            }
            // After each click TaskOnNext is run through IntNext to check whether the pattern is
            // complete.
            waiwForLayoutUpdated = true;
            // закончить задание 
            TaskAction(TaskConstants.EnumTaskAction.IntNext);
            // Abort tells the matrix not to apply its own state change, since the cell was already
            // updated above.
            return EnumActionNext.Abort;            // этот элемент обработан и больше менять не надо!
        }
        //---------------------------------------------------------------------
        protected override TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
        {
            // установить размер элементов
            int Y = infoItemLevel.Value;
            // Row count equals the level, and the cell size follows from the upper row height less
            // the two margins; for example, with a height of 320, Okraj 10 and level 3, Size = 300
            // / 3 = 100. The row must be at least Y pixels taller than the two margins for Size to
            // be above zero.
            int Size = (int)(((int)TaskGridGlobal.RowDefinitions[0].ActualHeight - 2 * itemMatrixTask.Okraj) / Y);
            // The column count is however many cells of that size fit across the width; with a
            // width of 520 that gives (520 - 20) / 100 = 5 columns.
            int X = (int)((TaskGridGlobal.ColumnDefinitions[0].ActualWidth - 2 * itemMatrixTask.Okraj) / Size);
            // создаём матрицы заранее, что бы на всех размерах качество было одинаково

            itemMatrixTask.CreateMatrixWith(X, Y);
            // Both matrices get the same X by Y shape, which TestShody relies on when it indexes
            // one grid with coordinates from the other.
            itemMatrixUser.CreateMatrixWith(X, Y);

            // сохраняем матрицы на плоскости UniformGrid
            itemMatrixTask.ToGrig(taskGUIItems[EnumNumber.First].grid, (int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth, (int)TaskGridGlobal.RowDefinitions[0].ActualHeight);
            itemMatrixUser.ToGrig(taskGUIItems[EnumNumber.Second].grid, (int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth, (int)TaskGridGlobal.RowDefinitions[2].ActualHeight);

            // убрать кнопки - все в начальное состояние... 
            itemMatrixTask.AllItemsReset();

            // Every lower cell starts not Ok, so upper cells that are not activated already match
            // in the direct variants.
            itemMatrixUser.All((item, x, y) => { item.Reset(); item.Data.Ok = false; });

            // Together with the pre-decrement loop this activates Length / 2 cells, rounded down;
            // for 15 cells, max starts at 8 and the loop runs 7 times.
            int max = itemMatrixTask.items.Length / 2 + 1;
            Random r = new Random();

            // на верхнем поле убираем половину точек, или чуть меньше ...
            List<ItemOne> l = itemMatrixTask.AllItemsToList();
            while (--max > 0)
            {
                ItemOne i = l[r.Next(l.Count)];
                i.Data.SetStatePart(EnuItemStateActual.Activated);  // item 
                i.Data.Ok = true;
                // Removing the picked cell keeps later picks from choosing it again, so exactly
                // that many distinct cells are activated.
                l.Remove(i);
            }
            // оставшиеся
            l.All(item => { item.Data.Ok = false; return true; });

            // A new pattern always starts with the hint turned off.
            activeHelp = false;
            return TaskConstants.EnumTaskOnReturn.OK | TaskConstants.EnumTaskOnReturn.ToStart;
        }

        protected override TaskConstants.EnumTaskOnReturn TaskOnStart(TaskConstants.EnumTaskAction action)
        {
            // A start while already running leaves the measurement untouched.
            if (TaskStateActual == TaskConstants.EnumTaskState.Run)
            {
                return TaskConstants.EnumTaskOnReturn.OK;
            }

            MeasureData.Count = 1;
            MeasureData.Start();
            MeasureData.AddSet("1");

            // Stores the target pattern as a boolean matrix of the upper grid's dimensions; it
            // reads Ok.Value, so every upper cell must have Ok set, which TaskOnNew ensures.
            DataValueMatrix2DBool task = new DataValueMatrix2DBool("Task", (ushort)itemMatrixTask.items.GetLength(0), (ushort)itemMatrixTask.items.GetLength(1));
            // заносим задачу 
            itemMatrixTask.All((item, x, y) => task.Values[x, y] = item.Data.Ok.Value);
            MeasureData.AddValueToList("Task", task);
            // Creates the empty User list that OnActionUser later fills with one position and time
            // per click.
            MeasureData.AddValueToList("User", new DataValueItemsTimeSpanPoint2DInt32 { Name = "User" });
            return TaskConstants.EnumTaskOnReturn.OK;
        }
        //-------------------------------------------------------------
        protected override TaskConstants.EnumTaskOnReturn TaskOnNext(TaskConstants.EnumTaskAction action)
        {
            // Checks the upper cells against the lower grid with TestShody as the predicate; None
            // is returned when TestEnd reports true, otherwise OK.
            if (itemMatrixTask.TestEnd((item, x, y) => TestShody(x, y)))
                return TaskConstants.EnumTaskOnReturn.None;
            return TaskConstants.EnumTaskOnReturn.OK;
        }
        /// <summary>
        /// Decides whether upper cell (x, y) counts as reproduced by the lower grid under the
        /// current variant.
        /// </summary>
        private bool TestShody(int x, int y)
        {
            int _x = x;
            int _y = y;
            bool ret = false;

            // Mirroring flips the index within the lower grid; with 5 columns, x = 1 maps to 5 - 1
            // - 1 = 3. Both flags together flip both axes.
            if (taskType.HasFlag(EnumTaskType.MirrorHor))
                _x = itemMatrixUser.items.GetLength(0) - 1 - _x;

            if (taskType.HasFlag(EnumTaskType.MirrorVer))
                _y = itemMatrixUser.items.GetLength(1) - 1 - _y;


            // Compares the Ok flags of the upper cell and the mapped lower cell.
            if (itemMatrixTask.items[x, y].Data.Ok == itemMatrixUser.items[_x, _y].Data.Ok)
                ret = true;

            // In the Inverse variant the result is flipped, so a cell counts as matched only when
            // the lower cell differs from the upper one.
            if (taskType.HasFlag(EnumTaskType.Inverse))
                ret = !ret;

            return ret;
        }
        //-------------------------------------------
    }
}
