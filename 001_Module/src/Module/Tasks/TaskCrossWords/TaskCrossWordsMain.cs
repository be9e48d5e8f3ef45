/*
 * Runs a word-search task. TaskOnNew builds a letter grid sized by the level, orders its cells by
 * the chosen reading direction, and fills them with runs of random letters between words from a
 * text file, recording the placed words in wordsUsed. TaskOnStart leads to TaskOnNext, which
 * spells the last entry of wordsUsed in a one-row matrix below the grid. OnActionUser accepts a
 * click on any cell of that word, greys its cells, drops the word and asks for the next one; any
 * other click adds a mistake. taskType holds the direction bits and the Colored and Rotated flags
 * that the fill helpers read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using System.Windows;
using System.Windows.Media;

using XUtils.DialogsSimple;
using XUtils.Graphics;
using XUtils.Collections;

using FrameworkClasses.Utils;
using FrameworkClasses.Common;
using FrameworkClasses.TaskBase;
using FrameworkClasses.ModuleBase;
using TC = FrameworkClasses.TaskBase.TaskConstants;
using Brushes = XUtils.Graphics.Brushes;

namespace Module.Tasks.TaskCrossWords
{
  public class TaskCrossWordsMain : TaskClassBase<TaskSetupBase, TaskParamsBase>
  {
    // Constants
    public const string TaskInternalName = "CrossWords";

    // Enums

    // EnumTaskType
    [Flags]
    private enum EnumTaskType
    {
      None = 0,
      Left = 1,
      Right = 2,
      Down = 4,
      Up = 8,

      /// <summary>
      /// MaskTaskType covers the four direction bits (1 + 2 + 4 + 8) and MaskTaskParams covers
      /// Colored and Rotated (256 + 512 = 768), so the two groups never overlap and a change of
      /// direction can keep the style flags.
      /// </summary>
      MaskTaskType = 15,
      Colored = 256,
      Rotated = 512,
      MaskTaskParams = 0b11_0000_0000
    }

    // Task entries
    public static TaskEntry[] TaskEntries = new TaskEntry[]
    {
      new TaskEntry()
      {
        pictureName = "Tasks/CrossWords/01TaskButtonsPics/01PicCrossWordsC"
      }
    };

    // ===============================
    // Variables
    // ===============================

    // Buttons
    private string buttonColored;
    private string buttonRotated;

    private string buttonToLeft;
    private string buttonToRight;
    private string buttonToDown;
    private string buttonToUp;
    private string buttonSizeMinus;
    private string buttonSizePlus;

    // Characters
    private EnumTaskType taskType;
    private char[] znakyMozne;

    /// <summary>
    /// Word pool filled by ReadTextFile; TaskOnNew draws from it with Next until the grid is full.
    /// </summary>
    RandomCollection<string> wordsTotal;
    /// <summary>
    /// Words placed in the current grid; the last entry is the word being asked, and it is removed
    /// once found.
    /// </summary>
    List<string> wordsUsed;
    
    // Info items
    private InfoItemGener<int> infoItemMistakes;

    // Matrix user
    ItemMatrix<ItemOne> itemMatrixUser;

    // Matrix task
    ItemMatrix<ItemOne> itemMatrixTask;

    // - Random
    Random random;
    /// <summary>
    /// Palette for Colored mode: each filler and word letter gets one of these four at random.
    /// </summary>
    Color[] randomColorValues;

    // ===============================
    // Constructor
    // ===============================
    public TaskCrossWordsMain()
    {
      // Colored and Rotated also use their enum names, but TaskOnUserButton tests them before the
      // parse branch, so they are toggled and never taken as a direction.
      buttonColored = EnumTaskType.Colored.ToString();
      buttonRotated = EnumTaskType.Rotated.ToString();

      // Direction buttons are named after their enum values, so Enum.TryParse in TaskOnUserButton
      // can turn the pressed ident back into its flag.
      buttonToLeft = EnumTaskType.Left.ToString();
      buttonToRight = EnumTaskType.Right.ToString();
      buttonToDown = EnumTaskType.Down.ToString();
      buttonToUp = EnumTaskType.Up.ToString();
      buttonSizeMinus = "SizeMinus";
      buttonSizePlus = "SizePlus";

      // Filler alphabet in upper case, accented letters included, to match the words that
      // TaskOnNew upper-cases.
      znakyMozne = "ABCDEFGHIJKLMNOPQRSTUVWXYZÁČĎÉĚÍŇÓŘŠŤÚÝŽ".ToArray();
      wordsTotal = new RandomCollection<string>(true);

      wordsUsed = new List<string>();

      // Info items

      infoItemMistakes = new InfoItemGener<int>();
      infoItemMistakes.Name = FrameworkCommon.GetText("Mistakes", TaskInternalName);

      // Matrix User
      itemMatrixUser = new ItemMatrix<ItemOne>(EnumPieceType.Text, EnuItemStatePossible.Action)
        {
          itemVzhledGlobal = EnumPieceVzhled.Border
        };

      // Matrix Task
      itemMatrixTask = new ItemMatrix<ItemOne>(EnumPieceType.Text, EnuItemStatePossible.None)
        {
          itemVzhledGlobal = EnumPieceVzhled.Border
        };

      // Random
      random = new Random();

      randomColorValues = new Color[]
      {
        Colors.Black,
        Colors.Blue,
        Colors.Red,
        Colors.Green
      };

    }

    // ==================
    // Virtual members
    // ==================
    protected override void TaskOnCreate()
    {
      TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
      TaskDescItemAdd(EnumTaskDescItem.Created, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
      TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 0, 0, 0));

      InfoItemsDefault = TC.EnumInfoItemDefault.TaskName |
        TC.EnumInfoItemDefault.Level;

      InfoItemsAdd((int)ControlPanelShared.IGItemDefaultIndex.IMistakes, infoItemMistakes);

      ControlButtonsSet(EnumNumber.First, FrameworkConstants.ControlButtonsDefaultWithHelpNoStop);
      // The second button row holds, in order, the four directions, the two size steps and the two
      // style toggles, with the "XXXXX" entries between the groups.
      ControlButtonsSet(EnumNumber.Second, new string[] {
        buttonToLeft, buttonToRight, buttonToDown, buttonToUp, "XXXXX" /* Mezera */,
        buttonSizeMinus, buttonSizePlus, "XXXXX", buttonColored, buttonRotated
      });

      taskGUIItems[EnumNumber.First] = new TaskGUIItem() { number = EnumNumber.First, guiItem = EnumGUIItem.Grid, param = EnumGUIItemsParams.None };
      taskGUIItems[EnumNumber.Second] = new TaskGUIItem() { number = EnumNumber.Second, guiItem = EnumGUIItem.Grid, height = 150 };

      TabConfigItemsAdd(new TabControlItemInfo[]
      {
        new TabControlItemInfo()
        {
          tabName = Text("APDlgCfgTit"),
          tabContent = "/src/CommonTasksA/Tasks/CrossWords/CrossWordsConfig.xaml",
          mainControlName = "CrossWordsTabConfigBase"
        }
      });

      // Create Pieces -----------------------

      // - ItemMatrixTask
      itemMatrixTask.GraphicsGlobal.ForegroundBrush = Brushes.GetSolidColorBrush(Colors.Red);

      // - ItemMatrixUser
      itemMatrixUser.onAction += OnActionUser;
    }

    protected override void TaskOnInit()
    {
      // Level runs from 1 to 20 and drives the row count (level + 3), the row split and the word
      // row margin in TaskOnNew.
      infoItemLevel.Value = 1;
      infoItemLevel.ValueMax = 20;

      // taskType starts as None, so this press takes the direction branch: it sets Left, marks its
      // button, loads the word file and requests a new grid.
      TaskOnUserButton(buttonToLeft);
    }

    protected override void TaskOnSizeChange()
    {
      // The letter grid fits the height of row 0 and the word row fits the height of row 2, both
      // at the first column's width.
      itemMatrixUser.SizeChanged(taskGUIItems[EnumNumber.First].grid, (int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth, (int)TaskGridGlobal.RowDefinitions[0].ActualHeight);
      itemMatrixTask.SizeChanged(taskGUIItems[EnumNumber.Second].grid, (int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth, (int)TaskGridGlobal.RowDefinitions[2].ActualHeight);

      taskGUIItems[EnumNumber.First].grid.Background = taskGUIItems[EnumNumber.Second].grid.Background =
        Brushes.GetSolidColorBrush(Colors.White);
    }

    protected override void TaskOnUserButton(string buttonIdent)
    {
      if (buttonIdent == buttonColored)
      {
        // The flag is subtracted only while its bit is set, so only that bit is cleared and the
        // direction and the other flag stay as they are.
        if ((taskType & EnumTaskType.Colored) == 0) {
            taskType |= EnumTaskType.Colored;
        } else {
            taskType -= EnumTaskType.Colored;
        }
        // The first entry is the button to show as selected, or String.Empty once the flag is off,
        // followed by the button it applies to.
        iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst,
          new string[] { (taskType & EnumTaskType.Colored) == 0 ? String.Empty : buttonIdent, buttonColored });

        TaskAction(TC.EnumTaskAction.IntNew);

      } else if (buttonIdent == buttonRotated) {
        if ((taskType & EnumTaskType.Rotated) == 0) {
            taskType |= EnumTaskType.Rotated;
        } else {
            taskType -= EnumTaskType.Rotated;
        }
        iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst,
          new string[] { (taskType & EnumTaskType.Rotated) == 0 ? String.Empty : buttonIdent, buttonRotated });

        TaskAction(TC.EnumTaskAction.IntNew);

      } else if (buttonIdent == buttonSizeMinus) {
        // SizeMinus adds padding around each letter and SizePlus removes it but never below zero;
        // either way the grid is rebuilt.
        itemMatrixUser.GraphicsGlobal.padding += 1;
        TaskAction(TC.EnumTaskAction.IntNew);
      } 
      else if (buttonIdent == buttonSizePlus) {
        if (itemMatrixUser.GraphicsGlobal.padding > 0)
        {
          itemMatrixUser.GraphicsGlobal.padding -= 1;
        }
        TaskAction(TC.EnumTaskAction.IntNew);
      } else if (buttonIdent == "Help" && wordsUsed.Count > 0) {

        // Throw pieces
        itemMatrixUser.items.OfType<ItemOne>().ToList().All(item =>
        {
          // Help tints every cell of the word being asked light green; the Count check in the
          // condition keeps the last-index lookup in range.
          if (item.Word == wordsUsed[wordsUsed.Count - 1])
          {
            item.Data.BackgroundBrushFront =
                  Brushes.GetSolidColorBrush(Color.FromArgb(255, 150, 255, 150));
            item.Data.ItemVzhledLocal = EnumPieceVzhled.Background;
          }
          // Returning true keeps All going over every item, so here it works as a loop over the
          // whole matrix.
          return true;
        });

      } else {

        // Any other ident that parses as an EnumTaskType name is taken as a direction; idents that
        // do not parse change nothing.
        EnumTaskType taskTypeNew = EnumTaskType.None;
        if (Enum.TryParse(buttonIdent, out taskTypeNew)) {

          // A new direction replaces the old one while the style bits are kept, the button
          // selection moves and the word file is read again; pressing the current direction skips
          // this block.
          if ((taskType & EnumTaskType.MaskTaskType) != taskTypeNew) {
            taskType = (taskType & EnumTaskType.MaskTaskParams) | taskTypeNew;

            iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst,
              new string[] { buttonIdent, buttonToLeft, buttonToRight, buttonToDown, buttonToUp });

            ReadTextFile();
          }

          infoItemMistakes.Value += 1;
          TaskAction(TC.EnumTaskAction.IntNew);
        }
      }
    }

    protected override void TaskOnLevelChange(TC.EnumLevelChange action)
    {
      TaskAction(TC.EnumTaskAction.IntNew);
    }

    // -------------------------------------
    
    private EnumActionNext OnActionUser(ItemOne itemOne)
    {
      // A click while stopped first starts the task, so that same click is also judged; clicks in
      // any state other than Run are aborted.
      if (TaskStateActual == TC.EnumTaskState.Stop)
      {
        TaskAction(TC.EnumTaskAction.IntStart);
      }
      if (TaskStateActual != TC.EnumTaskState.Run) { return EnumActionNext.Abort; }

      // Check
      if (itemOne.Word == wordsUsed[wordsUsed.Count - 1])
      {
        // Throw pieces
        itemMatrixUser.items.OfType<ItemOne>().ToList().All(item =>
        {
          // Cells are matched by word text, so if the same word was placed twice, a click on
          // either copy counts and both copies turn grey.
          if (item.Word == wordsUsed[wordsUsed.Count - 1])
          {
            // Found letters turn light grey (200, 200, 200) and switch back from the Background
            // look that Help may have set.
            item.Data.ForegroundBrush =
                  Brushes.GetSolidColorBrush(Color.FromArgb(255, 0xC8, 0xC8, 0xC8));
            item.Data.ItemVzhledLocal = EnumPieceVzhled.Default;
          }
          return true;
        });
        // The found word leaves the list; Next asks the one before it.
        wordsUsed.RemoveAt(wordsUsed.Count - 1);

        // Test
        TaskAction(TC.EnumTaskAction.IntNext);

      } else {
        // A click on any cell outside the word being asked counts as a mistake.
        infoItemMistakes.Value += 1;
      }

      return EnumActionNext.Continue;
    }

    // -------------------------------------
    protected override TC.EnumTaskOnReturn TaskOnNew(TC.EnumTaskAction action)
    {
      // Row 0 gets 80 + level star units, capped at 90, and row 2 gets the rest: level 1 gives 81
      // to 19, and level 10 and above give 90 to 10.
      int percentTask = 80 + infoItemLevel.Value;
      if (percentTask > 90) { percentTask = 90; }
      TaskGridGlobal.RowDefinitions[0].Height = new GridLength(percentTask, GridUnitType.Star);
      TaskGridGlobal.RowDefinitions[2].Height = new GridLength(100 - percentTask, GridUnitType.Star);

      infoItemMistakes.Value = 0;

      // The word row margin shrinks as the level rises, 10 − level but at least 2: level 3 gives
      // 7, and level 8 and above give 2.
      itemMatrixTask.Okraj = 10 - infoItemLevel.Value;
      if (itemMatrixTask.Okraj < 2)
      {
        itemMatrixTask.Okraj = 2;
      }

      // Create matrices
      int itemsY = (infoItemLevel.Value + 3);
      // Cell size is the row height less both margins, divided by the row count. With a 500-pixel
      // row, Okraj 10 and level 1 this is (500 − 20) / 4 = 120, and an 800-pixel column then holds
      // 800 / 120 = 6 columns.
      int itemsWidth = (int)((TaskGridGlobal.RowDefinitions[0].ActualHeight - (2.0 * itemMatrixUser.Okraj)) / itemsY);
      // Below 10 pixels the size is clamped to 10 and the level is lowered for later builds; this
      // build keeps the itemsY computed above.
      if (itemsWidth < 10)
      {
        itemsWidth = 10;
        MessageBox.Show("Menší to již bohužel nejde.", "!!!");
        infoItemLevel.Value -= 1;
      }
      int itemsX = (int)(TaskGridGlobal.ColumnDefinitions[0].ActualWidth / itemsWidth);

      // User Matrix
      itemMatrixUser.CreateMatrixWith(itemsX, itemsY, null);

      itemMatrixUser.ToGrig(taskGUIItems[EnumNumber.First].grid, 
        (int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth, (int)TaskGridGlobal.RowDefinitions[0].ActualHeight);

      itemMatrixUser.AllItemsReset();

      // Generate order list
      List<ItemOne> itemsFilled = new List<ItemOne>();
      // Left reads each row from left to right and Right reads it from the last column back, with
      // rows taken top to bottom.
      switch (taskType & (EnumTaskType.Left | EnumTaskType.Right))
      {
        case EnumTaskType.Right: // Right
        case EnumTaskType.Left:  // Left
        case (EnumTaskType.Left | EnumTaskType.Right): // Left & Right
          for (var y = 0; y < itemMatrixUser.ItemsY; y++)
          {
            for (var x = 0; x < itemMatrixUser.ItemsX; x++)
            {
              itemsFilled.Add(itemMatrixUser.items[
                (taskType & EnumTaskType.Right) != 0 ? 
                  itemMatrixUser.ItemsX - x - 1 :
                  x, 
                y]);
            }
          }
          
          break;
      }
      // Down and Up read column by column, top to bottom or bottom to top. The buttons set one
      // direction at a time, so only one switch adds cells and itemsFilled covers the grid once.
      switch (taskType & (EnumTaskType.Down | EnumTaskType.Up))
      {
        case EnumTaskType.Up:  // Up
        case EnumTaskType.Down: // Down
        case (EnumTaskType.Down | EnumTaskType.Up): // Down & Up
          for (var x = 0; x < itemMatrixUser.ItemsX; x++)
          {
            for (var y = 0; y < itemMatrixUser.ItemsY; y++)
            {
              itemsFilled.Add(itemMatrixUser.items[
                x,
                (taskType & EnumTaskType.Up) != 0 ? 
                  itemMatrixUser.ItemsY - y - 1 :
                  y]);
            }
          }

          break;
      }

      // Generate text
      wordsUsed.Clear();
      // Source gets a fresh list from the file before the grid is filled.
      ReadTextFile();

      // posMax equals the number of cells in itemsFilled and marks the end of the fill.
      int posMax = itemMatrixUser.ItemsX * itemMatrixUser.ItemsY;
      int pos = 0;
      // Each round places a run of 3 to 9 filler letters, because the upper bound of Next is
      // exclusive, and then one word.
      do
      {
        
        // Insert some chars
        AnyChars(itemsFilled, ref pos, random.Next(3, 10));

        // Insert word
        var word = wordsTotal.Next().Trim(new char[] { '\r' }).ToUpper();
        // A word that would run past the last cell ends the loop unplaced: with posMax 40, pos 35
        // and a six-letter word, 41 > 40 stops here and the five cells left get filler.
        if (pos + word.Length > posMax) { break; }
        // random.Next(n) is below n, so each later word goes in before the current last entry; the
        // first word placed stays last and is asked first.
        wordsUsed.Insert(random.Next(wordsUsed.Count), word);

        // SetWord relies on the check above to stay inside itemsFilled.
        SetWord(itemsFilled, ref pos, word);

      } while (pos < posMax);

      if (pos < posMax)
      {
        // The remaining cells get filler letters up to the last one.
        AnyChars(itemsFilled, ref pos, posMax - pos);
      }

      return
        TC.EnumTaskOnReturn.OK;
    }

    protected override TC.EnumTaskOnReturn TaskOnStart(TC.EnumTaskAction action)
    {
      // Next shows the first word to find.
      return TC.EnumTaskOnReturn.OK |
        TC.EnumTaskOnReturn.ToNext;
    }

    protected override TC.EnumTaskOnReturn TaskOnNext(TC.EnumTaskAction action)
    {
      // Once every word is found the list is empty, so the word row is cleared and None is
      // returned instead of OK.
      if (wordsUsed.Count > 0)
      {
        // New word
        string slovoActual = wordsUsed[wordsUsed.Count - 1];

        // The word row gets one cell per letter, and cell x shows slovoActual[x].
        itemMatrixTask.CreateMatrixWith(slovoActual.Length, 1, null);

        // To grid
        itemMatrixTask.ToGrig(taskGUIItems[EnumNumber.Second].grid,
          (int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth,
          (int)TaskGridGlobal.RowDefinitions[2].ActualHeight);

        // Fill with chars
        itemMatrixTask.All((item, x, y) =>
        { item.Data.Text = slovoActual[x].ToString(); });

        return
          TC.EnumTaskOnReturn.OK;
      }

      itemMatrixTask.AllItemsReset();

      return
        TC.EnumTaskOnReturn.None;
    }

    // ===============================
    // Other
    // ===============================
    private void AnyChars(List<ItemOne> items, ref int pos, int count)
    {
      // Vytisknout náhodné znaky
      for (var i = 0; i < count; i++)
      {
        // A run longer than the cells left ends here, leaving pos at items.Count.
        if (pos >= items.Count) { return; }

        items[pos].Data.Text =
          znakyMozne[random.Next(znakyMozne.Length)].ToString();

        // Barvitost
        if ((taskType & EnumTaskType.Colored) != 0)
        {
          items[pos].Data.ForegroundBrush =
            Brushes.GetSolidColorBrush(randomColorValues[random.Next(randomColorValues.Length)]);
        }

        // Rotace
        if ((taskType & EnumTaskType.Rotated) != 0)
        {
          // Rotated mode turns each letter by a random multiple of 90, from 0 to 270.
          items[pos].Data.Rotation =
            90 * random.Next(4);
        }

        pos++;
      }
    }

    private void SetWord(List<ItemOne> items, ref int pos, string text)
    {
      for (var i = 0; i < text.Length; i++)
      {
        items[pos].Data.Text = text[i].ToString();

        // Barvitost
        if ((taskType & EnumTaskType.Colored) != 0)
        {
          items[pos].Data.ForegroundBrush =
            Brushes.GetSolidColorBrush(randomColorValues[random.Next(randomColorValues.Length)]);
        }

        // Rotace
        if ((taskType & EnumTaskType.Rotated) != 0)
        {
          items[pos].Data.Rotation =
            90 * random.Next(4);
        }

        // Each cell of the word stores the whole word, which OnActionUser and Help compare with
        // the word being asked.
        items[pos].Word = text;

        pos++;
      }
    }

    /// <summary>
    /// Replaces the pool's Source with the non-empty lines of Texts.txt from the task's data
    /// folder.
    /// </summary>
    private void ReadTextFile()
    {
      // Read to the end before the grid is filled (off the UI thread, which waits).
      string texts = Task.Run(() => iFramework.ServerAppDataFiles.LoadFileAsText(
        GetDataPathFile(FrameworkConstants.EnumDataPathType.ProgDataTask), "Texts.txt")).Result;
      // Split on '\n' only; a trailing '\r' from Windows line ends is trimmed when the word is
      // used. A file ending with a line end gives no empty word, which no cell could match.
      wordsTotal.Source = new List<string>(texts.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
    }
  }
}
