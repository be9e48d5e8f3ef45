/*
 * Runs a matching exercise: a grid of user pictures fills most of the screen, with a one-row strip
 * of model pictures below it. The user selects a model in the strip, then clicks grid cells
 * showing its counterpart, and each correct cell turns over to the model picture. A type button
 * loads a picture set through LoadPictures and starts a round. TaskOnNew sizes and randomly fills
 * the grid, the click handlers log clicks into MeasureData and count mistakes, and TaskOnStart
 * stores the round's layout. An optional help mode tints unfinished cells with a green set by
 * helpLevel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using FrameworkClasses.Utils;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesItems;
using WorkingBitmap = XUtils.Graphics.WorkingBitmap;

namespace Module.Tasks.TaskLittlePictures
{
    public class TaskLittlePicturesMain : TaskClassBase<TaskLittlePicturesSetup, TaskParamsBase>
    {
        public const string TaskInternalName = "LittlePictures";

        public static TaskEntry[] TaskEntries = new TaskEntry[]
        {
            new TaskEntry { pictureName = "Tasks/LittlePictures/01TaskButtonsPics/LittlePicturesPic" }
        };

        /// <summary>
        /// Declared as flags, but the code only assigns single values parsed from the type buttons;
        /// each member name also serves as a button identifier and as an image folder name.
        /// </summary>
        [Flags]
        public enum EnumTaskType : byte
        {
            None = 0,
            Colors = 1,
            Shapes = 2,
            Numbers = 4,
            Characters = 8,
        }

        private Brush brushAktivace;
        private Brush brushSpatne;
        private Brush brushNapoveda;
        private Brush brushNic;
        private Brush brushHelp;
        private string buttonColors;
        private string buttonShapes;
        private string buttonNumbers;
        private string buttonCharacters;
        private string buttonHelpLevelMinus;
        private string buttonHelpLevelPlus;
        /// <summary>
        /// Starts as None, so the first type button always differs from it and triggers
        /// LoadPictures.
        /// </summary>
        public EnumTaskType taskType;
        /// <summary>
        /// Cell edge in pixels, recomputed in TaskOnNew from the user grid's height and row count.
        /// </summary>
        private int kostickaSize;
        /// <summary>
        /// Filled in parallel by LoadPictures, so index i of picturesTask is the model for index i
        /// of picturesUser; item Idents are these indexes, which is how a click is judged.
        /// </summary>
        private List<WorkingBitmap> picturesTask;
        private List<WorkingBitmap> picturesUser;
        private InfoItemGener<int> infoItemMistakes;
        private ItemMatrix<ItemOne> itemMatrixUser;
        private ItemMatrix<ItemOne> itemMatrixTask;
        private bool helpActive;

        public TaskLittlePicturesMain()
        {
            brushAktivace = XUtils.Graphics.Brushes.GetSolidColorBrush(Color.FromArgb(255, 200, 200, 255));
            brushSpatne = XUtils.Graphics.Brushes.GetSolidColorBrush(Color.FromArgb(255, 255, 200, 200));
            brushNapoveda = XUtils.Graphics.Brushes.GetSolidColorBrush(Color.FromArgb(255, 200, 255, 200));
            brushNic = XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.White);
            // Replaced in TaskOnInit by a brush derived from the setup's helpLevel.
            brushHelp = XUtils.Graphics.Brushes.GetSolidColorBrush(Color.FromArgb(255, 200, 255, 200));
            buttonColors = EnumTaskType.Colors.ToString();
            buttonShapes = EnumTaskType.Shapes.ToString();
            buttonNumbers = EnumTaskType.Numbers.ToString();
            buttonCharacters = EnumTaskType.Characters.ToString();
            buttonHelpLevelMinus = "HelpLevelMinus";
            buttonHelpLevelPlus = "HelpLevelPlus";
            kostickaSize = 100;
            picturesTask = new List<WorkingBitmap>();
            picturesUser = new List<WorkingBitmap>();
            infoItemMistakes = new InfoItemGener<int>
            {
                Name = FrameworkCommon.GetText("Mistakes", TaskInternalName, null, null)
            };
            // The user grid reacts to clicks with actions, while the task strip only selects; both
            // handlers are attached in TaskOnCreate.
            itemMatrixUser = new ItemMatrix<ItemOne>(EnumPieceType.Image, EnuItemStatePossible.Action);
            itemMatrixTask = new ItemMatrix<ItemOne>(EnumPieceType.Image, EnuItemStatePossible.Select);
        }

        protected override void TaskOnCreate()
        {
            TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
            TaskDescItemAdd(EnumTaskDescItem.Created, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
            TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 0, 0, 0));
            InfoItemsDefault = TaskConstants.EnumInfoItemDefault.Level
                | TaskConstants.EnumInfoItemDefault.Time;
            InfoItemsAdd(2, new InfoItemBase[] { infoItemMistakes });
            ControlButtonsSet(EnumNumber.First, FrameworkConstants.ControlButtonsDefaultWithHelpNoStop);
            // The second button row holds the four picture-type buttons and the two help-level
            // buttons, whose identifiers come back through TaskOnUserButton.
            ControlButtonsSet(EnumNumber.Second, new string[]
            {
                buttonColors, buttonShapes, buttonNumbers, buttonCharacters, "XXXXX", buttonHelpLevelMinus, buttonHelpLevelPlus
            });
            taskGUIItems[EnumNumber.First] = new TaskGUIItem
            {
                number = EnumNumber.First,
                guiItem = EnumGUIItem.Grid,
                param = EnumGUIItemsParams.None
            };
            taskGUIItems[EnumNumber.Second] = new TaskGUIItem
            {
                number = EnumNumber.Second,
                guiItem = EnumGUIItem.Grid,
                height = 150
            };
            // These list names are the ones the click handlers and TaskOnStart write to.
            MeasureData.AddListNames(new string[] { "Task", "Stimul", "User" });
            itemMatrixTask.onAction += OnActionPoleTask;
            itemMatrixUser.onAction += OnActionPoleUser;
        }

        protected override void TaskOnInit()
        {
            brushHelp = CreateHelpBrush();
            infoItemLevel.Value = 1;
            infoItemLevel.ValueMax = 20;
            helpActive = false;
            // Starts on the Colors set; because taskType is still None, this loads pictures and
            // begins a new round.
            TaskOnUserButton(buttonColors);
        }

        protected override void TaskOnClose()
        {
        }

        protected override void TaskOnSizeChange()
        {
            // The user grid sits in column 0, row 0 of the global grid and the task strip in row
            // 2; each is rescaled to its cell's current size.
            itemMatrixUser.SizeChanged(taskGUIItems[EnumNumber.First].grid,
                (int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth,
                (int)TaskGridGlobal.RowDefinitions[0].ActualHeight);
            itemMatrixTask.SizeChanged(taskGUIItems[EnumNumber.Second].grid,
                (int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth,
                (int)TaskGridGlobal.RowDefinitions[2].ActualHeight);
        }

        protected override void TaskOnUserButton(string buttonIdent)
        {
            if (buttonIdent == "Help")
            {
                // Toggling help re-styles only unfinished cells, so matched cells keep their
                // turned-over look.
                helpActive = !helpActive;
                itemMatrixUser.All((item, x, y) =>
                {
                    if (item.Data.Ok != true)
                        SetHelpLook(item);
                });
                iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst,
                    new string[] { helpActive ? "Help" : "", "Help" });
                return;
            }

            // helpLevel moves in steps of 20 and only while help is shown; starting from 100,
            // minus stops at 60 and plus stops at 200.
            bool helpLevelChanged = false;
            if (buttonIdent == buttonHelpLevelMinus && helpActive && TaskSetup.helpLevel > 60)
            {
                TaskSetup.helpLevel -= 20;
                helpLevelChanged = true;
            }
            if (buttonIdent == buttonHelpLevelPlus && helpActive && TaskSetup.helpLevel < 200)
            {
                TaskSetup.helpLevel += 20;
                helpLevelChanged = true;
            }
            if (helpLevelChanged)
            {
                // The brush is rebuilt first so SetHelpLook applies the new shade.
                brushHelp = CreateHelpBrush();
                itemMatrixUser.All((item, x, y) =>
                {
                    if (item.Data.Ok != true)
                        SetHelpLook(item);
                });
            }

            EnumTaskType newType = EnumTaskType.None;
            // Only the four type buttons parse here; the help-level identifiers fail and end the
            // method. Pictures reload only on a real type change, but a new round always starts.
            if (Enum.TryParse(buttonIdent, out newType))
            {
                if (taskType != newType)
                {
                    taskType = newType;
                    LoadPictures();
                }
                iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst,
                    new string[] { buttonIdent, buttonColors, buttonShapes, buttonNumbers, buttonCharacters });
                TaskAction(TaskConstants.EnumTaskAction.IntNew);
            }
        }

        protected override void TaskOnSettingChange()
        {
            TaskAction(TaskConstants.EnumTaskAction.IntNew);
        }

        protected override void TaskOnLevelChange(TaskConstants.EnumLevelChange action)
        {
            TaskAction(TaskConstants.EnumTaskAction.IntNew);
        }

        private Brush CreateHelpBrush()
        {
            // A higher helpLevel gives a stronger green: 100 gives RGB(155,255,155) and 200 gives
            // RGB(55,255,55).
            byte component = (byte)(255 - TaskSetup.helpLevel);
            return XUtils.Graphics.SolidColorBrushes.GetByColor(Color.FromRgb(component, 255, component));
        }

        private void SetHelpLook(ItemOne item)
        {
            item.Data.ItemVzhledLocal = helpActive ? EnumPieceVzhled.Background : EnumPieceVzhled.Default;
            item.Data.BackgroundBrushFront = helpActive ? brushHelp : null;
        }

        private EnumActionNext OnActionPoleTask(ItemOne itemOne)
        {
            // The first click in the strip starts a Ready task; clicks in any other state are
            // refused.
            if (TaskStateActual == TaskConstants.EnumTaskState.Ready)
                TaskAction(TaskConstants.EnumTaskAction.IntStart);
            if (TaskStateActual != TaskConstants.EnumTaskState.Run)
                return EnumActionNext.Abort;

            // Logs the selected strip cell and the remaining time under "Stimul".
            MeasureData.AddItemTimeSpanValue("Stimul", 0,
                new ItemTimeSpanPoint2DInt32(itemMatrixTask.SelectedX, itemMatrixTask.SelectedY, timeOfTask.TimeLeft));
            return EnumActionNext.Continue;
        }

        private EnumActionNext OnActionPoleUser(ItemOne itemOne)
        {
            // A grid click does nothing until a model is selected in the strip.
            if (itemMatrixTask.SelectedItem == null)
                return EnumActionNext.Abort;
            if (TaskStateActual == TaskConstants.EnumTaskState.Ready)
                TaskAction(TaskConstants.EnumTaskAction.IntStart);
            if (TaskStateActual != TaskConstants.EnumTaskState.Run)
                return EnumActionNext.Abort;

            MeasureData.AddItemTimeSpanValue("User", 0,
                new ItemTimeSpanPoint2DInt32(itemMatrixUser.SelectedX, itemMatrixUser.SelectedY, timeOfTask.TimeLeft));

            // A task item's Ident is its strip index, and a user item's Ident is its picturesUser
            // index, so equal Idents mean the clicked picture belongs to the selected model.
            if (itemOne.Data.Ident == itemMatrixTask.SelectedItem.Data.Ident)
            {
                // The cell turns over. At 90 degrees it takes the model's bitmap, and at 180
                // degrees it is marked Ok and another step is requested.
                itemMatrixTask.Rotate(EnumOrientation.Back, itemOne, ItemMatrixBase.TimeStartZero,
                    item90 =>
                    {
                        itemOne.Data.Bitmap = itemMatrixTask.SelectedItem.Data.Bitmap;
                        itemOne.Data.ItemVzhledLocal = EnumPieceVzhled.Default;
                    },
                    item180 =>
                    {
                        itemOne.Data.Ok = true;
                        TaskAction(TaskConstants.EnumTaskAction.IntNext);
                    });
            }
            else
            {
                infoItemMistakes.Value++;
            }
            // Every click, right or wrong, requests the next step, which runs TaskOnNext.
            TaskAction(TaskConstants.EnumTaskAction.IntNext);
            return EnumActionNext.Continue;
        }

        protected override TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
        {
            // The user grid gets (80 + level) stars, capped at 90, and the strip gets the rest;
            // level 1 gives 81 to 19, and level 10 or higher gives 90 to 10.
            int userPercent = 80 + infoItemLevel.Value;
            if (userPercent > 90)
                userPercent = 90;
            TaskGridGlobal.RowDefinitions[0].Height = new GridLength(userPercent, GridUnitType.Star);
            TaskGridGlobal.RowDefinitions[2].Height = new GridLength(100 - userPercent, GridUnitType.Star);
            infoItemMistakes.Value = 0;

            // Rows grow with the level, and the cell size is the row-0 height minus both margins,
            // divided by rows; for example, with a height of 600, Okraj 10 and level 1, that is
            // 580 / 4 = 145 pixels.
            int rows = infoItemLevel.Value + 3;
            kostickaSize = (int)((TaskGridGlobal.RowDefinitions[0].ActualHeight - 2f * itemMatrixUser.Okraj) / rows);
            // Below 10 pixels the size is clamped, a message box is shown and the level is stepped
            // back by one.
            if (kostickaSize < 10)
            {
                kostickaSize = 10;
                Xceed.Wpf.Toolkit.MessageBox.Show("Menší to již bohužel nejde.", "!!!");
                infoItemLevel.Value--;
            }
            // Columns are whatever fits at that cell size; a width of 1000 gives 980 / 145 = 6.
            int columns = (int)((TaskGridGlobal.ColumnDefinitions[0].ActualWidth - 2f * itemMatrixUser.Okraj) / kostickaSize);

            itemMatrixUser.CreateMatrixWith(columns, rows, null);
            itemMatrixUser.ToGrig(taskGUIItems[EnumNumber.First].grid,
                (int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth,
                (int)TaskGridGlobal.RowDefinitions[0].ActualHeight);
            // The strip gets one cell per loaded picture.
            itemMatrixTask.CreateMatrixWith(picturesTask.Count, 1, null);
            itemMatrixTask.ToGrig(taskGUIItems[EnumNumber.Second].grid,
                (int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth,
                (int)TaskGridGlobal.RowDefinitions[2].ActualHeight);
            itemMatrixUser.AllItemsReset();

            itemMatrixTask.All((item, x, y) =>
            {
                // The strip index becomes the Ident that user clicks are compared with.
                item.Data.Ident = x;
                item.Data.Bitmap = picturesTask[x].WriteableBitmap;
                item.imageName = picturesTask[x].Ident;
            });

            Random random = new Random();
            byte[] lastIdents = new byte[2];
            // Cells are filled row by row. Each ident must differ from the two most recently
            // placed (carried across row ends), from the cell above and from the cell above-left.
            // That excludes at most four values, so with five or more pictures the retry loop can
            // always finish.
            for (int y = 0; y < itemMatrixUser.items.GetLength(1); y++)
            {
                for (int x = 0; x < itemMatrixUser.items.GetLength(0); x++)
                {
                    byte ident;
                    bool suitable;
                    do
                    {
                        ident = (byte)random.Next(picturesUser.Count);
                        suitable = Array.IndexOf(lastIdents, ident) < 0;
                        if (suitable)
                        {
                            if (y > 0 && itemMatrixUser.items[x, y - 1].Data.Ident == ident)
                                suitable = false;
                            else if (x > 0 && y > 0 && itemMatrixUser.items[x - 1, y - 1].Data.Ident == ident)
                                suitable = false;
                        }
                    } while (!suitable);

                    // Shifts the history left and appends the new ident; for example, [3,1]
                    // followed by 4 becomes [1,4].
                    Array.Copy(lastIdents, 1, lastIdents, 0, lastIdents.Length - 1);
                    lastIdents[lastIdents.Length - 1] = ident;

                    ItemOne item = itemMatrixUser.items[x, y];
                    item.Data.Ident = ident;
                    item.Data.Bitmap = picturesUser[ident].WriteableBitmap;
                    item.imageName = picturesUser[ident].Ident;
                    item.Data.Ok = false;
                    item.Data.ItemVzhledLocal = EnumPieceVzhled.Default;
                    // Clears the front background so SetHelpLook starts from a plain cell and
                    // re-tints it only if help is on.
                    item.Data.GraphicsLocal.BackgroundBrushFront = null;
                    SetHelpLook(item);
                }
            }
            // Redraws the whole user grid once after all cells are set.
            itemMatrixUser.ShowOrUpdateAll(EnumToChange.All);
            return TaskConstants.EnumTaskOnReturn.OK;
        }

        protected override TaskConstants.EnumTaskOnReturn TaskOnStart(TaskConstants.EnumTaskAction action)
        {
            // A start while already running keeps the existing measurement data.
            if (TaskStateActual == TaskConstants.EnumTaskState.Run)
                return TaskConstants.EnumTaskOnReturn.OK;

            MeasureData.Count = 1;
            MeasureData.Start();
            MeasureData.AddSet("1");

            // Stores the image name of every strip and grid cell so the logged click coordinates
            // can be mapped back to pictures.
            DataValueMatrix2DString matricTask = new DataValueMatrix2DString("Task",
                (ushort)itemMatrixTask.items.GetLength(0), (ushort)itemMatrixTask.items.GetLength(1));
            itemMatrixTask.All((item, x, y) =>
            {
                matricTask.Values[x, y] = item.imageName;
            });
            MeasureData.AddValueToList("Task", matricTask);

            DataValueMatrix2DString matricUser = new DataValueMatrix2DString("User",
                (ushort)itemMatrixUser.items.GetLength(0), (ushort)itemMatrixUser.items.GetLength(1));
            itemMatrixUser.All((item, x, y) =>
            {
                matricUser.Values[x, y] = item.imageName;
            });
            MeasureData.AddValueToList("Task", matricUser);

            // Empty click-point lists that the click handlers append to during the round.
            MeasureData.AddValueToList("Stimul", new DataValueItemsTimeSpanPoint2DInt32("Stimul"));
            MeasureData.AddValueToList("User", new DataValueItemsTimeSpanPoint2DInt32("User"));
            return TaskConstants.EnumTaskOnReturn.OK;
        }

        protected override TaskConstants.EnumTaskOnReturn TaskOnNext(TaskConstants.EnumTaskAction action)
        {
            // TaskOnNext returns None when the user grid's TestEnd reports true, and OK otherwise.
            if (itemMatrixUser.TestEnd(null))
                return TaskConstants.EnumTaskOnReturn.None;
            return TaskConstants.EnumTaskOnReturn.OK;
        }

        private void LoadPictures()
        {
            // Numbers use 9 pictures, Characters 8 and all other types 5.
            int count = 5;
            switch (taskType)
            {
                case EnumTaskType.Numbers:
                    count = 9;
                    break;
                case EnumTaskType.Characters:
                    count = 8;
                    break;
            }

            picturesTask.Clear();
            picturesUser.Clear();
            // Each type has its own folder, named after the type, with numbered "Vzor" model
            // images and "Pacient" user images starting at 1.
            string folder = "0Images/LittlePictures/" + taskType.ToString() + "/";
            for (int i = 0; i < count; i++)
            {
                picturesTask.Add(new WorkingBitmap(
                    XUtils.Resources.ResourceHelper.GetLocalFileAsBytes(folder + "Vzor" + (i + 1).ToString() + "ICO.png", null))
                {
                    // Idents such as "Task_Colors_00" are what TaskOnStart records as image names.
                    Ident = "Task_" + taskType.ToString() + "_" + i.ToString("D2")
                });
                picturesUser.Add(new WorkingBitmap(
                    XUtils.Resources.ResourceHelper.GetLocalFileAsBytes(folder + "Pacient" + (i + 1).ToString() + "ICO.png", null))
                {
                    Ident = "User_" + taskType.ToString() + "_" + i.ToString("D2")
                });
            }
        }
    }

    public class ItemOne : ItemOneBase
    {
        public int spatne;
        public string imageName = string.Empty;

        /// <summary>
        /// Clears this class's own fields before the base reset, so no image name survives from a
        /// previous round.
        /// </summary>
        public override void Reset()
        {
            spatne = 0;
            imageName = string.Empty;
            base.Reset();
        }
    }

    public class TaskLittlePicturesSetup : TaskSetupBase
    {
        /// <summary>
        /// Serialized under the XML element names given here.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Sound")]
        public bool sound;

        [System.Xml.Serialization.XmlElement("HelpLevel")]
        public byte helpLevel = 100;
    }

    public class TaskLittlePicturesConsts
    {
        public const byte helpLevelMin = 40;
        public const byte helpLevelMax = 220;
        public const byte helpLevelStep = 20;
    }
}
