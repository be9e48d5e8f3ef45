/*
 * A letter-search exercise. A text drawn from a words, phrases or sentences file is laid out one
 * character per cell in a one-row task matrix, and its letters are hidden among distractor letters
 * in a larger user grid. The player clicks, letter by letter, a grid cell that matches the
 * highlighted task cell. A match turns the cell and moves on to the next non-space character, and
 * a miss adds a mistake. taskType holds both the text set and the Colored/Rotated style bits;
 * button presses change it, reload the text when the set changes and rebuild the round through
 * TaskOnNew. TaskOnStart snapshots both grids and opens the click logs that the two click handlers
 * fill, and TaskOnNext moves the highlight and reports the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using static FrameworkClasses.TaskBase.TaskConstants;
using FrameworkClasses.Utils;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesItems;
using XUtils.Collections;
using XUtils.Delegates;
using XUtils.DialogsSimple;
using XUtils.Graphics;

namespace Module.Tasks.TaskWordsAndMore
{
    public class TaskWordsAndMoreMain : TaskClassBase<TaskSetupBase, TaskParamsBase>
    {
        public const string TaskInternalName = "WordsAndMore";

        /// <summary>
        /// The low three bits choose one text set and 256/512 are independent style toggles; the
        /// two masks split a value into those parts, e.g. Phrases|Rotated = 514 gives 514 &amp; 7 =
        /// 2 and 514 &amp; 768 = 512.
        /// </summary>
        [Flags]
        private enum EnumTaskType
            {
            None = 0,
            Words = 1,
            Phrases = 2,
            Sentences = 4,
            MaskTaskType = 7,
            Colored = 256,
            Rotated = 512,
            MaskTaskParams = 768
            }

        private string buttonWords;
        private string buttonPhrases;
        private string buttonSentences;
        private string buttonColored;
        private string buttonRotated;
        private string buttonSizeMinus;
        private string buttonSizePlus;

        //Task variables
        private EnumTaskType taskType;
        private char[] znakyMozne;
        private RandomCollection<string> items;
        private string slovoActual;
        private int slovoActualPosition;

        /// <summary>
        /// Counts wrong clicks in the user grid; TaskOnNew resets it to zero for each round.
        /// </summary>
        private InfoItemGener<int> infoItemMistakes;
        /// <summary>
        /// The large grid of clickable letters holding the hidden text; TaskOnNew rebuilds it each
        /// round.
        /// </summary>
        private ItemMatrix<ItemOne> itemMatrixUser;
        /// <summary>
        /// The single row showing the text to find; its active cell is the letter currently sought.
        /// </summary>
        private ItemMatrix<ItemOne> itemMatrixTask;

        private Color[] randomColorValues;
        private Random random;

        public static TaskEntry[] TaskEntries = new TaskEntry[]
        {
            new TaskEntry() { pictureName = "Tasks/WordsAndMore/01TaskButtonsPics/WordsPic" }
        };

        protected override void TaskOnCreate()
        {
            TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
            TaskDescItemAdd(EnumTaskDescItem.Created, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
            TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 0, 0, 0));

            InfoItemsDefault = TaskConstants.EnumInfoItemDefault.TaskName | TaskConstants.EnumInfoItemDefault.Level | TaskConstants.EnumInfoItemDefault.Time;
            // Makes the mistake counter a shown info item next to the defaults set just above.
            InfoItemsAdd(2, infoItemMistakes);

            ControlButtonsSet(EnumNumber.First, FrameworkConstants.ControlButtonsDefaultWithHelpNoStop);
            // These idents are the same strings TaskOnUserButton compares against, so a press
            // arrives there under the same name.
            ControlButtonsSet(EnumNumber.Second, new string[]
            {
                buttonWords,
                buttonPhrases,
                buttonSentences,
                "XXXXX",
                buttonSizeMinus,
                buttonSizePlus,
                "XXXXX",
                buttonColored, 
                buttonRotated
            });

            // Grid one hosts the user matrix and grid two, given a fixed height of 150, hosts the
            // task row; TaskOnSizeChange and TaskOnNew use them in that pairing.
            taskGUIItems[EnumNumber.First] = new TaskGUIItem() { number = EnumNumber.First, guiItem = EnumGUIItem.Grid, param = EnumGUIItemsParams.None };
            taskGUIItems[EnumNumber.Second] = new TaskGUIItem() { number = EnumNumber.Second, guiItem = EnumGUIItem.Grid, height = 150 };

            TabConfigItemsAdd(new TabControlItemInfo[]
            {
                new TabControlItemInfo()
                {
                    tabName = Text("APDlgCfgTit"),
                    tabContent = "/src/Module/Tasks/WordsAndMore/WordsAndMoreConfig.xaml",
                    mainControlName = "WordsAndMoreTabConfigBase"
                }
            });

            // These three list names are the keys that TaskOnStart fills and that the click
            // handlers append to.
            MeasureData.AddListNames(new string[] { "Task" , "Stimul" , "User" });

            // A red selected background marks the task cell whose letter is currently sought.
            itemMatrixTask.SetColorForBrush(FrameworkClasses.Utils.EnumColors.BackgroundNormalSelect, XUtils.Graphics.Brushes.GetSolidColorBrush(System.Windows.Media.Colors.Red));

            // Both handlers gate on the task state and record every click before judging it.
            itemMatrixTask.onAction += OnActionTask;
            itemMatrixUser.onAction += OnActionUser;
        }

        protected override void TaskOnInit()
        {
            // The level runs from 1 to 20; TaskOnNew derives row split, margin and grid rows from
            // it.
            infoItemLevel.Value = 1;
            infoItemLevel.ValueMax = 20;
            // Sends a simulated press of the Words button. taskType is still None, so the text-set
            // branch sees a change, sets Words and loads Words.txt before the first round is
            // built.
            TaskOnUserButton(buttonWords);
        }

        protected override void TaskOnSizeChange()
        {
            // Row 0 of the global grid sizes the user matrix and row 2 sizes the task row,
            // matching the row heights TaskOnNew sets.
            itemMatrixUser.SizeChanged(taskGUIItems[EnumNumber.First].grid, (int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth, (int)TaskGridGlobal.RowDefinitions[0].ActualHeight);
            itemMatrixTask.SizeChanged(taskGUIItems[EnumNumber.Second].grid, (int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth, (int)TaskGridGlobal.RowDefinitions[2].ActualHeight);
            taskGUIItems[EnumNumber.First].grid.Background = taskGUIItems[EnumNumber.Second].grid.Background = XUtils.Graphics.Brushes.GetSolidColorBrush(System.Windows.Media.Colors.White);
        }

        protected override void TaskOnUserButton(string buttonIdent)
        {
            if (buttonIdent == buttonColored)
                {
                if ((taskType & EnumTaskType.Colored) == 0)
                    {
                    taskType = taskType | EnumTaskType.Colored;
                    }
                else
                    {
                    // Subtraction clears the bit only because this branch runs when it is set,
                    // e.g. Words|Colored = 257 and 257 - 256 = 1.
                    taskType = (EnumTaskType)(taskType - EnumTaskType.Colored);
                    }

                // The button's selection follows the bit: its ident is passed when the bit is on
                // and an empty string when it is off.
                iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst, (taskType & EnumTaskType.Colored) == 0 ? string.Empty : buttonIdent, buttonColored);
                // Colours are assigned only while letters are placed, so a new round is needed for
                // the toggle to show.
                TaskAction(EnumTaskAction.IntNew);
                return;
                }
            if (buttonIdent == buttonRotated)
                {
                if ((taskType & EnumTaskType.Rotated) == 0)
                    {
                    taskType = taskType | EnumTaskType.Rotated;
                    }
                else
                    {
                    taskType = (EnumTaskType)(taskType - EnumTaskType.Rotated);
                    }

                iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst, (taskType & EnumTaskType.Rotated) == 0 ? string.Empty : buttonRotated, buttonRotated);
                TaskAction(EnumTaskAction.IntNew);
                return;
                }
            if (buttonIdent == buttonSizeMinus)
                {
                // SizeMinus widens the user matrix padding by one step and rebuilds the round.
                itemMatrixUser.GraphicsGlobal.padding = itemMatrixUser.GraphicsGlobal.padding + 1;
                TaskAction(EnumTaskAction.IntNew);
                return;
                }
            if (buttonIdent == buttonSizePlus)
                {
                // Padding never goes below zero, so further SizePlus presses at zero only rebuild
                // the round.
                if (itemMatrixUser.GraphicsGlobal.padding > 0) itemMatrixUser.GraphicsGlobal.padding = itemMatrixUser.GraphicsGlobal.padding - 1;
                TaskAction(EnumTaskAction.IntNew);
                return;
                }

            // Help needs a selected task cell; without one, "Help" falls through to the enum
            // parse, which does not match it, and nothing happens.
            if (buttonIdent == "Help" && itemMatrixTask.SelectedItem != null)
                {
                string hledano = itemMatrixTask.SelectedItem.Data.Text;
                itemMatrixUser.Find((item, x, y) =>
                    {
                    // Cells already found (Ok true) are skipped, so the hint points only at
                    // letters still to be clicked.
                    if (item.Data.Text == hledano && item.Data.Ok != true)
                        {
                        // Each Help press toggles the hint: it paints a light green background the
                        // first time and resets the look the next.
                        if ((item.Data.ItemVzhledLocal & EnumPieceVzhled.Background) == 0)
                            {
                            item.Data.BackgroundBrushFront = XUtils.Graphics.Brushes.GetSolidColorBrush(System.Windows.Media.Color.FromArgb(255, 150, 255, 150));
                            item.Data.ItemVzhledLocal = EnumPieceVzhled.Background;
                            }
                        else
                            {
                            item.Data.ItemVzhledLocal = EnumPieceVzhled.None;
                            }
                        return true;
                        }
                    return false;
                    });
                return;
                }

            // Button idents are enum names, so Words, Phrases and Sentences parse back to their
            // flag; Colored and Rotated never reach this point because they returned above.
            if (Enum.TryParse(buttonIdent, out EnumTaskType actualButton))
                {
                // The file is reloaded only when the text set really changes, e.g. taskType 258
                // (Phrases|Colored) and Words pressed: 258 & 7 = 2 differs from 1, so the result
                // is (258 & 768) | 1 = 257, keeping Colored.
                if ((taskType & EnumTaskType.MaskTaskType) != actualButton)
                    {
                    taskType = (taskType & EnumTaskType.MaskTaskParams) | actualButton;
                    iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst, buttonIdent, buttonWords, buttonPhrases, buttonSentences);
                    // Must run before the IntNew below, because TaskOnNew takes the next text from
                    // the collection this fills.
                    ReadTextFile();
                    }
                TaskAction(EnumTaskAction.IntNew);
                }
            }

        /// <summary>
        /// Any level change just rebuilds the round, so the new level's sizes take effect at once.
        /// </summary>
        protected override void TaskOnLevelChange(EnumLevelChange action)
        {
            TaskAction(EnumTaskAction.IntNew);
        }

        private EnumActionNext OnActionTask(ItemOne itemOne)
        {
            // The first click on a ready task starts it; clicks in any other state except Run are
            // rejected.
            if (TaskStateActual == EnumTaskState.Ready) TaskAction(EnumTaskAction.IntStart);
            if (!(TaskStateActual == EnumTaskState.Run)) return EnumActionNext.Abort;

            // Logs the clicked task cell's coordinates with the time left into the Stimul list
            // opened by TaskOnStart.
            MeasureData.AddItemTimeSpanValue("Stimul", 0, new ItemTimeSpanPoint2DInt32(itemMatrixTask.SelectedX, itemMatrixTask.SelectedY, timeOfTask.TimeLeft));
            return EnumActionNext.Continue;
        }

        private EnumActionNext OnActionUser(ItemOne itemOne)
        {
            if (TaskStateActual == EnumTaskState.Ready) TaskAction(EnumTaskAction.IntStart);
            if (!(TaskStateActual == EnumTaskState.Run)) return EnumActionNext.Abort;

            // Every user click is logged before it is judged, including mistakes.
            MeasureData.AddItemTimeSpanValue("User", 0, new ItemTimeSpanPoint2DInt32(itemMatrixUser.SelectedX, itemMatrixUser.SelectedY, timeOfTask.TimeLeft));

            // A correct click matches text only, so any grid cell carrying the same letter counts
            // while not yet found; it is marked found before the flip, so clicking it again is a
            // mistake.
            if (itemOne.Data.Text == itemMatrixTask.SelectedItem.Data.Text && itemOne.Data.Ok != true)
                {
                // Set before the animation so that a second click during the turn already counts
                // as a mistake.
                itemOne.Data.Ok = true;
                // The callback runs after the turn completes; only then does the task advance, so
                // the highlight does not move while the cell is still turning.
                itemMatrixTask.Orientation(itemOne, EnumOrientation.Back, delegate
                    {
                        itemOne.Data.ItemVzhledLocal = EnumPieceVzhled.None;
                        TaskAction(EnumTaskAction.IntNext);
                    });
                }
            else
                {
                infoItemMistakes.Value++;
                }
            return EnumActionNext.Continue;
        }

        protected override EnumTaskOnReturn TaskOnNew(EnumTaskAction action)
        {
            // Level sets the row split as star weights, e.g. level 1 gives 81/19 between user grid
            // and task row, and level 10 or higher gives the cap of 90/10.
            int velkyRadek = 80 + infoItemLevel.Value;
            if (velkyRadek > 90) velkyRadek = 90;
            TaskGridGlobal.RowDefinitions[0].Height = new System.Windows.GridLength(velkyRadek, System.Windows.GridUnitType.Star);
            TaskGridGlobal.RowDefinitions[2].Height = new System.Windows.GridLength(100 - velkyRadek, System.Windows.GridUnitType.Star);

            // The '\r' trim strips what is left of CRLF line ends after splitting on '\n';
            // upper-casing matches the upper-case distractor alphabet.
            slovoActual = items.Next().Trim('\r').ToUpper();

            infoItemMistakes.Value = 0;
            // Task row margin shrinks with level, e.g. level 1 gives 9, and it never goes below 2
            // (reached at level 8).
            itemMatrixTask.Okraj = 10 - infoItemLevel.Value;
            if (itemMatrixTask.Okraj < 2) itemMatrixTask.Okraj = 2;
            // Rows grow with level and columns follow from the cell size, e.g. row height 500,
            // user margin 10, level 1: 4 rows, (500 - 20) / 4 = 120 px cells, and width 1000 gives
            // 8 columns.
            int pocetRadku = infoItemLevel.Value + 3;
            int entrySize = (int)((TaskGridGlobal.RowDefinitions[0].ActualHeight - 2 * itemMatrixUser.Okraj) / pocetRadku);
            // Cells are kept at 10 px at least; the level is lowered so that the next rebuild has
            // fewer rows, while this round still uses the count already computed.
            if (entrySize < 10)
                {
                entrySize = 10;
                System.Windows.MessageBox.Show("Menší to již bohužel nejde.", "!!!");
                infoItemLevel.Value--;
                }
            int pocetSloupcu = (int)(TaskGridGlobal.ColumnDefinitions[0].ActualWidth / entrySize);

            itemMatrixUser.CreateMatrixWith(pocetSloupcu, pocetRadku, null);
            itemMatrixUser.ToGrig(taskGUIItems[EnumNumber.First].grid, (int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth, (int)TaskGridGlobal.RowDefinitions[0].ActualHeight);

            // One task cell per character, spaces included, so the column index x is also the
            // index into slovoActual.
            itemMatrixTask.CreateMatrixWith(slovoActual.Length, 1, null);
            itemMatrixTask.ToGrig(taskGUIItems[EnumNumber.Second].grid, (int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth, (int)TaskGridGlobal.RowDefinitions[2].ActualHeight);

            // Clears the previous round's state in the user grid before new letters are written.
            itemMatrixUser.AllItemsReset();

            itemMatrixTask.All((item, x, y) =>
            {
                item.Data.Text = slovoActual[x].ToString();
            });


            // A working list of free user cells, separate from the matrix, so placed cells can be
            // removed from it.
            List<ItemOne> itemsUser = itemMatrixUser.items.OfType<ItemOne>().ToList();
            // All stops at the first false, so once fewer than two cells remain the rest of the
            // text is not placed.
            slovoActual.Where(znak => znak != ' ').All(znak =>
                {
                // The upper bound is exclusive, so the first and last cells never receive a target
                // letter; each used cell is removed so no two letters share one.
                // Too few cells left: the check below reports the text as not placed.
                if (itemsUser.Count < 2) return false;
                // With 10 free cells the index is drawn from 1 to 8.
                ItemOne item = itemsUser[random.Next(1, itemsUser.Count - 1)];
                item.Data.Text = znak.ToString();
                if ((taskType & EnumTaskType.Colored) != 0) item.Data.ForegroundBrush = XUtils.Graphics.Brushes.GetSolidColorBrush(randomColorValues[random.Next(randomColorValues.Length)]);
                // random.Next(3) yields 0, 1 or 2, so rotations are 0, 90 or 180 degrees.
                if ((taskType & EnumTaskType.Rotated) != 0) item.Data.Rotation = 90 * random.Next(3);
                itemsUser.Remove(item);
                return true;
            });

            char znakTemp;
            // Fills every cell not taken by the text with a distractor.
            itemsUser.All(item =>
                {
                // Redraws until the letter does not occur in the text, so no distractor can match
                // a letter the player seeks.
                do
                    {
                    znakTemp = znakyMozne[random.Next(znakyMozne.Length)];
                    }
                while (slovoActual.Contains(znakTemp));
                item.Data.Text = znakTemp.ToString();
                if ((taskType & EnumTaskType.Colored) != 0) item.Data.ForegroundBrush = XUtils.Graphics.Brushes.GetSolidColorBrush(randomColorValues[random.Next(randomColorValues.Length)]);
                if ((taskType & EnumTaskType.Rotated) != 0) item.Data.Rotation = 90 * random.Next(3);
                return true;
            });


            bool ok = true;
            // Checks the whole grid afresh: each non-space character must claim its own cell, so a
            // text like "ANNA" needs two A cells and two N cells.
            itemsUser = itemMatrixUser.items.OfType<ItemOne>().ToList();
            slovoActual.Where(znak => znak != ' ').All(znak =>
            {
                ItemOne item = itemsUser.Find(itemTemp => itemTemp.Data.Text == znak.ToString());
                // A used cell is removed so a repeated letter cannot be counted twice.
                if (item != null) itemsUser.Remove(item); else {
                    ok = false;
                    return false;
                }
                return true;
            });

            // The round is still kept after the message; the player is only asked to start it
            // again.
            if (!ok) System.Windows.MessageBox.Show("Zadání bylo chybně vygenerováno, prosím opakujte spuštění zadání / úlohy!", "!!! Chyba zadání !!!");


            // -1 marks that no letter is active yet; TaskOnStart sets the first position.
            slovoActualPosition = -1;
            return EnumTaskOnReturn.OK;
        }

        protected override EnumTaskOnReturn TaskOnStart(EnumTaskAction action)
        {
            // A second start request while running does nothing, so measurement is not reset
            // mid-round.
            if (TaskStateActual == EnumTaskState.Run) return EnumTaskOnReturn.OK;

            MeasureData.Count = 1;
            MeasureData.Start();
            MeasureData.AddSet("1");

            // The task row snapshot is length × 1, matching the columns and single row TaskOnNew
            // created, indexed [x, y] like the matrix.
            DataValueMatrix2DString matricTask = new DataValueMatrix2DString("Task", (ushort)itemMatrixTask.items.GetLength(0), (ushort)itemMatrixTask.items.GetLength(1));
            itemMatrixTask.All((item, x, y) => matricTask.Values[x, y] = item.Data.Text);
            MeasureData.AddValueToList("Task", matricTask);

            DataValueMatrix2DString matricUser = new DataValueMatrix2DString("User", (ushort)itemMatrixUser.items.GetLength(0), (ushort)itemMatrixUser.items.GetLength(1));
            itemMatrixUser.All((item, x, y) => matricUser.Values[x, y] = item.Data.Text);
            MeasureData.AddValueToList("Task", matricUser);

            // Empty point lists that OnActionTask and OnActionUser append to at index 0.
            MeasureData.AddValueToList("Stimul", new DataValueItemsTimeSpanPoint2DInt32("Stimul"));
            MeasureData.AddValueToList("User", new DataValueItemsTimeSpanPoint2DInt32("User"));

            slovoActualPosition = 0;
            // Highlights the first task cell, which is the letter OnActionUser compares against.
            itemMatrixTask.SetActiveItem(slovoActualPosition, 0);
            return EnumTaskOnReturn.OK;
        }

        protected override EnumTaskOnReturn TaskOnNext(EnumTaskAction action)
        {
            while (true)
                {
                // Reaching the end clears the highlight and returns None instead of OK.
                if (++slovoActualPosition == slovoActual.Length) { itemMatrixTask.SetActiveItem(null); return EnumTaskOnReturn.None; }
                itemMatrixTask.SetActiveItem(slovoActualPosition, 0);
                // Spaces have no cell in the grid, so the loop passes over them, e.g. in "AB CD"
                // position 1 goes straight to 3.
                if (slovoActual[slovoActualPosition] != ' ') return EnumTaskOnReturn.OK;
                }
        }

        private void ReadTextFile()
        {
            // The file name is the text-set enum name, e.g. "Words.txt", matching the config
            // buttons' tags.
            // Read to the end before the round is built (off the UI thread, which waits).
            string theWords = Task.Run(() => iFramework.ServerAppDataFiles.LoadFileAsText(GetDataPathFile(FrameworkConstants.EnumDataPathType.ProgDataTask, string.Empty), ((taskType & EnumTaskType.MaskTaskType)+".txt"))).Result;
            // Empty entries are dropped, so a newline at the end of the file gives no empty text.
            items.Source = new List<string>(theWords.Split('\n', StringSplitOptions.RemoveEmptyEntries));
            // Requests a start as soon as the new text set is loaded; TaskOnStart returns early if
            // the task is already running.
            TaskAction(EnumTaskAction.IntStart);
        }

        public TaskWordsAndMoreMain() : base()
        {
            // Idents are the enum names so TaskOnUserButton can parse a press back into its flag.
            buttonWords = EnumTaskType.Words.ToString();
            buttonPhrases = EnumTaskType.Phrases.ToString();
            buttonSentences = EnumTaskType.Sentences.ToString();
            buttonColored = EnumTaskType.Colored.ToString();
            buttonRotated = EnumTaskType.Rotated.ToString();

            buttonSizeMinus = "SizeMinus";
            buttonSizePlus = "SizePlus";

            // The distractor alphabet: upper-case letters including accented ones; TaskOnNew draws
            // only those absent from the current text.
            znakyMozne = "ABCDEFGHIJKLMNOPQRSTUVWXYZÁČĎÉĚÍŇÓŘŠŤÚÝŽ".ToCharArray();
            items = new RandomCollection<string>(true);
            // A placeholder until the first TaskOnNew takes a text from the loaded file.
            slovoActual = "neni text";
            infoItemMistakes = new InfoItemGener<int>() { Name = FrameworkCommon.GetText("Mistakes", TaskInternalName) };
            // Both matrices hold text pieces, accept click actions and draw cell borders.
            itemMatrixUser = new ItemMatrix<ItemOne>(EnumPieceType.Text, EnuItemStatePossible.Action) { itemVzhledGlobal = EnumPieceVzhled.Border };
            itemMatrixTask = new ItemMatrix<ItemOne>(EnumPieceType.Text, EnuItemStatePossible.Action) { itemVzhledGlobal = EnumPieceVzhled.Border };

            // The colours Colored mode picks from, for both placed letters and distractors.
            randomColorValues = new Color[]
            {
                Colors.Black,
                Colors.Blue,
                Colors.Red,
                Colors.Green
            };
            random = new Random();
        }
    }
}
