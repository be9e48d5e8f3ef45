/*
 * Runs a dot-counting exercise with three modes, switched by the second set of control buttons:
 * Answer (pick the dot count from consecutive numbers), Compare (say which of two dot grids holds
 * more) and Sort (click six dot grids from fewest to most). TaskOnNew rebuilds the whole round
 * from typeActual and the level, filling the shared lists borders, bordersToSelect and bordersSort
 * and wiring a click handler on each tile. A correct click colours tiles green, shows the counts
 * through Vysledek and calls TaskAction(IntNext). TaskOnNext then reports the round finished once
 * the relevant list is empty. Wrong clicks and Help flash tiles through TileBlick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;

namespace Module.Tasks.TaskNumbers
{
   /// <summary>
   /// Task with the framework's base setup and parameter types. Creation, init, resize, level
   /// change and button events all end up rebuilding the round through TaskAction(IntNew).
   /// </summary>
   public class NumbersBMain : TaskClassBase<TaskSetupBase, TaskParamsBase>
   {
      #region Public definition

      /// <summary>
      /// Jednoznacny nazev tasku
      /// </summary>
      public const string TaskInternalName = "NumbersB";

      /// <summary>
      /// Single entry handed to the framework, carrying only a picture path.
      /// </summary>
      public static FrameworkClasses.ModuleBase.TaskEntry[] TaskEntries = new FrameworkClasses.ModuleBase.TaskEntry[]
      {
            new FrameworkClasses.ModuleBase.TaskEntry() {pictureName = "Tasks/Numbers/01TaskButtonsPics/PicNumbersB"}
      };

      #endregion

      #region Local variables

      /// <summary>
      /// The three exercise modes. Their names double as the identifiers of the mode buttons, which
      /// lets TaskOnUserButton turn a button identifier back into a value with Enum.Parse.
      /// </summary>
      private enum EnumType
      {
         Answer,
         Compare,
         Sort
      };
      /// <summary>
      /// Mode of the current round. It is read by TaskOnNew to pick a layout, and by TaskOnNext and
      /// Help to decide which list to check.
      /// </summary>
      private EnumType typeActual;

      private string buttonAnswer = EnumType.Answer.ToString();
      private string buttonCompare = EnumType.Compare.ToString();
      private string buttonSort = EnumType.Sort.ToString();

      /// <summary>
      /// Header row reused across rounds: question text on the left (70 star) and the "next" tile
      /// on the right (30 star).
      /// </summary>
      private System.Windows.Controls.Grid gridHeader = new System.Windows.Controls.Grid();
      private TextBlock textBlockHeader = new TextBlock { FontWeight = FontWeights.Bold, VerticalAlignment = VerticalAlignment.Center };
      private System.Windows.Controls.Viewbox viewboxHeader = new Viewbox() { VerticalAlignment = VerticalAlignment.Center };
      private System.Windows.Controls.Border borderNext = new System.Windows.Controls.Border
      {
         Margin = new System.Windows.Thickness(5),
         Background = Brushes.LightGray,
         Child = new Viewbox { Child = new TextBlock { Text = "<< Další >>", FontWeight = FontWeights.Bold } }
      };
      /// <summary>
      /// Dot tiles of the current round: one in Answer, two in Compare (left, right), six in Sort.
      /// Each Tag holds its dot count as an int.
      /// </summary>
      private List<System.Windows.Controls.Border> borders = new List<System.Windows.Controls.Border>();
      /// <summary>
      /// Sort mode only: the dot tiles still to be clicked, in ascending order of count, so index 0
      /// is always the expected next click.
      /// </summary>
      private List<System.Windows.Controls.Border> bordersSort = new List<System.Windows.Controls.Border>();
      /// <summary>
      /// Answer and Compare only: clickable answer tiles whose Tag is a bool marking the correct
      /// one. It is cleared on a correct answer, which is what TaskOnNext uses as the "round
      /// solved" signal.
      /// </summary>
      private List<System.Windows.Controls.Border> bordersToSelect = new List<System.Windows.Controls.Border>();

      /// <summary>
      /// Static, so all instances draw from one generator.
      /// </summary>
      private static Random random = new Random();

      #endregion

      protected override void TaskOnCreate()
      {
         base.TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
         base.TaskDescItemAdd(EnumTaskDescItem.Created, System.DateTime.ParseExact("2015y03m30d",
               "yyyy'y'MM'm'dd'd'", null));
         base.TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 2, 0, 0));

         //Default  settings values
         base.InfoItemsDefault = TaskConstants.EnumInfoItemDefault.Time
             | TaskConstants.EnumInfoItemDefault.Level
             | TaskConstants.EnumInfoItemDefault.Round
             | TaskConstants.EnumInfoItemDefault.ScoreCount
             | TaskConstants.EnumInfoItemDefault.Errors;

         // First button set is the framework default with Help. The second holds the three mode
         // buttons, whose identifiers come from the enum names.
         base.ControlButtonsSet(EnumNumber.First, FrameworkConstants.ControlButtonsDefaultWithHelpNoStop);
         base.ControlButtonsSet(EnumNumber.Second, new string[] { buttonAnswer, buttonCompare, buttonSort });

         taskGUIItems[EnumNumber.First] = new FrameworkClasses.Common.TaskGUIItem() { number = EnumNumber.First, guiItem = EnumGUIItem.Grid };

         //Header of task
         this.gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70, GridUnitType.Star) });
         this.gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
         // Attached once here rather than in TaskOnNew. The header tile survives between rounds,
         // so attaching per round would stack handlers and fire several new rounds per click. A
         // click always starts a fresh round, solved or not.
         this.borderNext.MouseDown += (s, e) =>
         {
            TaskAction(TaskConstants.EnumTaskAction.IntNew);
         };
      }

      /// <summary>
      /// Level tops out at 4, which bounds the dot counts and grid sizes used by CreateBoints. Each
      /// session starts in Answer mode with that button shown as selected.
      /// </summary>
      protected override void TaskOnInit()
      {
         this.viewboxHeader.Child = this.textBlockHeader;
         this.infoItemLevel.ValueMax = 4;
         this.typeActual = EnumType.Answer;
         iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst, buttonAnswer, buttonAnswer, buttonCompare,
               buttonSort);
         TaskAction(TaskConstants.EnumTaskAction.IntNew);
      }

      protected override void TaskOnClose()
      {
         this.taskGUIItems[EnumNumber.First].grid.Children.Clear();
      }

      /// <summary>
      /// Tile sizes are fixed pixel values computed while building a round, so after resizing the
      /// grid the round is rebuilt, with new random numbers, to recompute them.
      /// </summary>
      protected override void TaskOnSizeChange()
      {
         this.taskGUIItems[EnumNumber.First].grid.Width = base.TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
         this.taskGUIItems[EnumNumber.First].grid.Height = base.TaskGridGlobal.RowDefinitions[0].ActualHeight;
         TaskAction(TaskConstants.EnumTaskAction.IntNew);
      }

      /// <summary>
      /// Dot ranges and grid density depend on the level, so any level change starts a new round.
      /// </summary>
      protected override void TaskOnLevelChange(TaskConstants.EnumLevelChange action)
      {
         TaskAction(TaskConstants.EnumTaskAction.IntNew);
      }

      /// <summary>
      /// event: OnUserButton (pokud je definován ve frameworku v InfoItemsDefault !
      /// </summary>
      /// <param name="buttonIdent">identifikátor tlačítka, na které uživatel kliknul</param>
      protected override void TaskOnUserButton(string buttonIdent)
      {
         // Help flashes the expected tile green and then restores it. Nothing happens once the
         // round is solved, because the lists are empty then.
         if (buttonIdent == "Help")
         {
            if (this.typeActual == EnumType.Answer || this.typeActual == EnumType.Compare)
            {
               if (this.bordersToSelect == null || this.bordersToSelect.Count == 0)
                  return;

               // Exactly one answer tile has a true Tag, so the loop stops at the first match.
               foreach (var item in this.bordersToSelect)
                  if ((bool)item.Tag)
                  {
                     TileBlick(item, Brushes.LightGreen);
                     break;
                  }
            }
            if (this.typeActual == EnumType.Sort)
            {
               if (this.bordersSort.Count == 0)
                  return;

               // Restores to white rather than the default grey so the hint matches the
               // still-unsorted tiles.
               TileBlick(this.bordersSort[0], Brushes.LightGreen, Brushes.White);
            }
         }
         if (buttonIdent == this.buttonAnswer || buttonIdent == this.buttonCompare || buttonIdent == this.buttonSort)
         {
            // Safe to parse only because this branch is entered solely for the three identifiers
            // built from EnumType names.
            this.typeActual = (EnumType)Enum.Parse(typeof(EnumType), buttonIdent);
            this.iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst, buttonIdent, buttonAnswer, buttonCompare,
                  buttonSort);
            TaskAction(TaskConstants.EnumTaskAction.IntNew);
         }
      }

      protected override TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
      {
         // Everything is torn down before rebuilding. Clearing gridActual and gridHeader detaches
         // the reused header, text and "next" elements, which must have no parent before they are
         // added again below.
         this.bordersToSelect.Clear();
         var gridActual = this.taskGUIItems[EnumNumber.First].grid;
         gridActual.Children.Clear();
         gridActual.RowDefinitions.Clear();
         gridActual.ColumnDefinitions.Clear();
         this.gridHeader.Children.Clear();
         // Row 0 is the header at 10 star. Each mode adds rows that bring the total to 100 star,
         // and the two columns become three in Sort.
         gridActual.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
         gridActual.ColumnDefinitions.Add(new ColumnDefinition());
         gridActual.ColumnDefinitions.Add(new ColumnDefinition());

         this.borders.Clear();

         double columnWidth = 0;
         double rowHeight = 0;

         switch (this.typeActual)
         {
            case EnumType.Answer:
               this.textBlockHeader.Text = "Kolik je na obrázku bodů?";
               gridActual.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });
               var border = CreateBoints();
               gridActual.Children.Add(border);
               Grid.SetRow(border, 1);
               Grid.SetColumn(border, 0);
               this.borders.Add(border);

               // Raw space for one tile: the grid width divided by the column count, and the
               // height scaled by the row's star share. For example, 800×600 gives 400 wide and
               // 540 high.
               columnWidth = base.TaskGridGlobal.ColumnDefinitions[0].ActualWidth / gridActual.ColumnDefinitions.Count;
               rowHeight = base.TaskGridGlobal.RowDefinitions[0].ActualHeight * 0.9f;

               var valueResult = (int)border.Tag;
               // Levels below 3 offer three candidate numbers; higher levels offer five.
               var itemsCount = this.infoItemLevel.Value < 3 ? 3 : 5;
               // The correct value is placed at index valueStart among consecutive numbers. For a
               // count of 7 with valueStart 2, the tiles read 5, 6, 7, and the third is correct.
               var valueStart = random.Next(itemsCount);
               var value = valueResult - valueStart;

               var actualStace = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
               gridActual.Children.Add(actualStace);
               Grid.SetRow(actualStace, 1);
               Grid.SetColumn(actualStace, 1);

               for (var itemW = 0; itemW < itemsCount; itemW++)
               {
                  var borderTmp = new System.Windows.Controls.Border
                  {
                     Margin = new System.Windows.Thickness(10),
                     Background = Brushes.LightGray,
                     Child = new Viewbox
                     {
                        Child = new TextBlock
                        {
                           Text = value.ToString(),
                           FontWeight = FontWeights.Bold
                        }
                     }
                  };
                  // Answer tiles are sized directly: one eighth of the row height and 90% of the
                  // column width. They are not in borders, so the square sizing at the end skips
                  // them.
                  borderTmp.Height = rowHeight / 8;
                  borderTmp.Width = columnWidth * 0.9f;
                  actualStace.Children.Add(borderTmp);
                  this.bordersToSelect.Add(borderTmp);
                  value++;

                  borderTmp.Tag = itemW == valueStart;
                  borderTmp.MouseDown += (s, e) =>
                  {
                     var borderActual = (System.Windows.Controls.Border)s;
                     // A wrong pick flashes red and returns to grey. A right pick greens both the
                     // answer and the dot tile, writes the count over the dots, and clears
                     // bordersToSelect so TaskOnNext sees the round as solved.
                     if (!(bool)borderActual.Tag)
                     {
                        TileBlick(borderActual);
                        return;
                     }

                     borderActual.Background = Brushes.LightGreen;
                     this.borders[0].Background = Brushes.LightGreen;
                     Vysledek(this.borders[0], (int)this.borders[0].Tag);
                     this.bordersToSelect.Clear();
                     TaskAction(TaskConstants.EnumTaskAction.IntNext);
                  };
               }
               break;

            case EnumType.Compare:
               {
                  this.textBlockHeader.Text = "Kde je více bodů vlevo / vpravo?";
                  gridActual.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
                  gridActual.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });

                  // Two distinct counts from level*5 up to level*5+7 (upper bound exclusive at
                  // +8). Distinct values mean exactly one of the two answer tiles below gets a
                  // true Tag.
                  var lstRandom = new List<int>();

                  while (lstRandom.Count < 2)
                  {
                     var numberNext = random.Next(this.infoItemLevel.Value * 5, this.infoItemLevel.Value * 5 + 8);

                     if (!lstRandom.Contains(numberNext))
                        lstRandom.Add(numberNext);
                  }

                  var border0 = CreateBoints(lstRandom[0]);
                  gridActual.Children.Add(border0);
                  Grid.SetRow(border0, 1);
                  Grid.SetColumn(border0, 0);
                  this.borders.Add(border0);

                  var border1 = CreateBoints(lstRandom[1]);
                  gridActual.Children.Add(border1);
                  Grid.SetRow(border1, 1);
                  Grid.SetColumn(border1, 1);
                  this.borders.Add(border1);

                  columnWidth = base.TaskGridGlobal.ColumnDefinitions[0].ActualWidth / gridActual.ColumnDefinitions.Count;
                  rowHeight = base.TaskGridGlobal.RowDefinitions[0].ActualHeight * 0.8f;

                  var value0 = (int)border0.Tag;
                  var value1 = (int)border1.Tag;

                  var border2 = new System.Windows.Controls.Border
                  {
                     Background = Brushes.LightGray,
                     Margin = new System.Windows.Thickness(10),
                     Child = new Viewbox
                     {
                        Child = new TextBlock
                        {
                           Text = "Tady je více (vlevo)",
                           FontWeight = FontWeights.Bold
                        }
                     }
                  };
                  gridActual.Children.Add(border2);
                  Grid.SetRow(border2, 2);
                  Grid.SetColumn(border2, 0);
                  // The left tile is correct only when the left grid holds more dots; the right
                  // tile below uses the reverse test.
                  border2.Tag = value0 > value1;
                  border2.MouseDown += (s, e) =>
                  {
                     ResultCompare((System.Windows.Controls.Border)s);
                  };

                  this.bordersToSelect.Add(border2);

                  var border3 = new System.Windows.Controls.Border
                  {
                     Background = Brushes.LightGray,
                     Margin = new System.Windows.Thickness(10),
                     Child = new Viewbox
                     {
                        Child = new TextBlock
                        {
                           Text = "Tady je více (vpravo)",
                           FontWeight = FontWeights.Bold
                        }
                     }
                  };
                  gridActual.Children.Add(border3);
                  Grid.SetRow(border3, 2);
                  Grid.SetColumn(border3, 1);
                  border3.Tag = value1 > value0;
                  border3.MouseDown += (s, e) =>
                  {
                     ResultCompare((System.Windows.Controls.Border)s);
                  };

                  this.bordersToSelect.Add(border3);
               }
               break;

            case EnumType.Sort:
               {
                  this.textBlockHeader.Text = "Označ podle počtu bodů (od nejmíň)?";
                  gridActual.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45, GridUnitType.Star) });
                  gridActual.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45, GridUnitType.Star) });
                  // A third column gives a 2×3 grid of dot tiles, matching the six distinct counts
                  // drawn below.
                  gridActual.ColumnDefinitions.Add(new ColumnDefinition());

                  var lstRandom = new List<int>();

                  while (lstRandom.Count < 6)
                  {
                     // Eight possible values (level*5 to level*5+7) are enough for six distinct
                     // counts, so the loop terminates.
                     var numberNext = random.Next(this.infoItemLevel.Value * 5, this.infoItemLevel.Value * 5 + 8);
                     if (!lstRandom.Contains(numberNext))
                        lstRandom.Add(numberNext);
                  }

                  // RowDefinitions.Count - 1 skips the header row, giving 2 rows × 3 columns = 6
                  // tiles. Each tile takes the next drawn count, and its position is shifted by
                  // one row below the header.
                  for (var row = 0; row < gridActual.RowDefinitions.Count - 1; row++)
                     for (var col = 0; col < gridActual.ColumnDefinitions.Count; col++)
                     {
                        var nextValue = lstRandom[0];
                        lstRandom.Remove(nextValue);
                        var border4 = CreateBoints(nextValue);
                        gridActual.Children.Add(border4);
                        Grid.SetRow(border4, row + 1);
                        Grid.SetColumn(border4, col);
                        this.borders.Add(border4);

                        border4.Background = Brushes.White;
                        border4.MouseDown += (s, e) =>
                        {
                           var borderActual = (System.Windows.Controls.Border)s;

                           // Only the current smallest remaining tile is accepted. Removing it
                           // makes the next one the target, and once the list is empty TaskOnNext
                           // reports None (finished).
                           if (borderActual == this.bordersSort[0])
                           {
                              borderActual.Background = Brushes.LightGreen;
                              this.bordersSort.Remove(borderActual);
                              Vysledek(borderActual, (int)borderActual.Tag);
                              TaskAction(TaskConstants.EnumTaskAction.IntNext);
                              return;
                           }

                           // A wrong tile flashes red and goes back to white, or to green once
                           // it has been sorted.
                           TileBlick(borderActual, null, this.bordersSort.Contains(borderActual) ? Brushes.White : Brushes.LightGreen);
                        };
                     }

                  // Built after all six tiles are in borders. The click handlers read bordersSort
                  // when clicked, so assigning it after wiring them is fine. The counts are
                  // distinct, so the order is unambiguous.
                  this.bordersSort = (from item in this.borders
                                      orderby (int)item.Tag
                                      select item
                     ).ToList();

                  columnWidth = base.TaskGridGlobal.ColumnDefinitions[0].ActualWidth / gridActual.ColumnDefinitions.Count;
                  rowHeight = base.TaskGridGlobal.RowDefinitions[0].ActualHeight * 0.45f;
               }
               break;
         }

         gridActual.Children.Add(this.gridHeader);
         Grid.SetRow(this.gridHeader, 0);
         Grid.SetColumn(this.gridHeader, 0);

         // The header spans every column, two or three depending on the mode.
         if (gridActual.ColumnDefinitions.Count > 0)
            Grid.SetColumnSpan(this.gridHeader, gridActual.ColumnDefinitions.Count);
         this.gridHeader.Children.Add(this.viewboxHeader);
         Grid.SetRow(this.viewboxHeader, 0);
         Grid.SetColumn(this.viewboxHeader, 0);

         this.gridHeader.Children.Add(this.borderNext);
         Grid.SetRow(this.borderNext, 0);
         Grid.SetColumn(this.borderNext, 1);

         // Every dot tile becomes a square of 90% of the smaller of column width and row height.
         // For 400 by 540, that is (int)(400×0.9) = 360.
         var size = GetWidthAndHeight(columnWidth, rowHeight);
         foreach (var item in this.borders)
            item.Width = item.Height = size;

         return TaskConstants.EnumTaskOnReturn.OK;
      }

      /// <summary>
      /// Called after each TaskAction(IntNext) issued by a correct click.
      /// </summary>
      protected override TaskConstants.EnumTaskOnReturn TaskOnNext(TaskConstants.EnumTaskAction action)
      {
         // A round counts as finished only after its selection list has been emptied by a correct
         // answer. Until then Next returns OK (keep running); an empty list returns None (finished).
         if (this.typeActual == EnumType.Answer || this.typeActual == EnumType.Compare)
         {
            if (this.bordersToSelect.Count > 0)
               return TaskConstants.EnumTaskOnReturn.OK;
            return TaskConstants.EnumTaskOnReturn.None;
         }
         if (this.typeActual == EnumType.Sort)
         {
            if (this.bordersSort.Count > 0)
               return TaskConstants.EnumTaskOnReturn.OK;
            return TaskConstants.EnumTaskOnReturn.None;
         }

         return TaskConstants.EnumTaskOnReturn.OK;
      }

      /// <summary>
      /// Truncates toward zero after taking 90% of the smaller dimension, e.g. min(400, 540) = 400
      /// gives 360.
      /// </summary>
      private int GetWidthAndHeight(double widthIn, double heightIn)
      {
         return (int)(Math.Min(widthIn, heightIn) * 0.9f);
      }

      /// <summary>
      /// Builds a square grid of sizeOne×sizeOne cells and scatters points black cells on it so
      /// that no two touch, even diagonally. The real count is stored in Tag. A points value of 0
      /// means "pick one randomly" from level*5 up to level*5+4.
      /// </summary>
      private System.Windows.Controls.Border CreateBoints(int points = 0)
      {
         if (points == 0)
            points = random.Next(this.infoItemLevel.Value * 5, this.infoItemLevel.Value * 5 + 5);

         // The grid grows with the level: level 1 gives 12×12 and level 4 gives 18×18.
         var sizeOne = 10 + this.infoItemLevel.Value * 2;
         var gridActual = new System.Windows.Controls.Grid();
         for (var row = 0; row < sizeOne; row++)
         {
            gridActual.RowDefinitions.Add(new RowDefinition());
            gridActual.ColumnDefinitions.Add(new ColumnDefinition());
         }

         var arrBool = new bool[sizeOne, sizeOne];
         var continueLoop = true;

         var pointsTmp = points;

         while (pointsTmp > 0)
         {
            // The range sizeOne² − 2·sizeOne − 2·(sizeOne−2) equals (sizeOne−2)², the number of
            // interior cells. For sizeOne 12, result runs 0..99, and result 37 maps to row 3, col
            // 7, placed at cell (4, 8), so the outer ring stays empty.
            var result = random.Next(0, (sizeOne * sizeOne) - 2 * sizeOne - 2 * (sizeOne - 2));
            var row = result / (sizeOne - 2);
            var col = result % (sizeOne - 2);

            continueLoop = true;
            // Checks the 3×3 neighbourhood around the candidate in grid coordinates (row..row+2).
            // This stays inside the array because row is at most sizeOne−3. Any occupied neighbour
            // rejects the pick.
            for (var rowT = row - 1; rowT <= row + 1; rowT++)
            {
               for (var colT = col - 1; colT <= col + 1; colT++)
               {
                  if (arrBool[rowT + 1, colT + 1])
                  {
                     continueLoop = false;
                     break;
                  }
               }

               if (!continueLoop)
                  break;
            }

            // Only accepted picks decrement pointsTmp. Rejected ones simply draw again, so the
            // loop runs until all points are placed.
            if (continueLoop)
            {
               arrBool[row + 1, col + 1] = true;

               var border = new System.Windows.Controls.Border { Background = Brushes.Black };
               gridActual.Children.Add(border);
               Grid.SetRow(border, row + 1);
               Grid.SetColumn(border, col + 1);

               pointsTmp--;
            }
         }

         // Tag carries the dot count read back as (int)Tag by every mode.
         var value = new System.Windows.Controls.Border
         {
            Child = gridActual,
            Margin = new System.Windows.Thickness(10),
            BorderThickness = new System.Windows.Thickness(2),
            BorderBrush = Brushes.Black,
            Tag = points
         };
         return value;
      }

      /// <summary>
      /// Sets the active brush (red if none is given), waits half a second on a pool thread without
      /// blocking the UI, then sets the default brush (light grey if none is given). Because it is
      /// async void, callers continue immediately.
      /// </summary>
      private async void TileBlick(System.Windows.Controls.Border borderIn, System.Windows.Media.Brush brushActive = null, System.Windows.Media.Brush brushDefault = null)
      {
         borderIn.Background = brushActive == null ? Brushes.Red : brushActive;
         borderIn.UpdateLayout();
         await Task.Run(() =>
         {
            Thread.Sleep(500);
         });
         borderIn.Background = brushDefault == null ? Brushes.LightGray : brushDefault;
         borderIn.UpdateLayout();
      }

      private void Vysledek(System.Windows.Controls.Border border, int cislo)
      {
         // Relies on the tile's Child being the dot Grid built by CreateBoints. The number is
         // added last and spans all rows and columns, so it is drawn over the dots.
         var gridActual = (Grid)border.Child;
         var border1 = new System.Windows.Controls.Border
         {
            Margin = new System.Windows.Thickness(10),
            Child = new Viewbox
            {
               Child = new TextBlock
               {
                  Text = cislo.ToString(),
                  FontWeight = FontWeights.Bold,
                  Foreground = Brushes.Blue
               }
            }
         };
         gridActual.Children.Add(border1);
         Grid.SetRow(border1, 0);
         Grid.SetRowSpan(border1, gridActual.RowDefinitions.Count);
         Grid.SetColumn(border1, 0);
         Grid.SetColumnSpan(border1, gridActual.ColumnDefinitions.Count);
      }

      /// <summary>
      /// Click to button: Compare
      /// </summary>
      private void ResultCompare(System.Windows.Controls.Border buttonIn)
      {
         // A wrong side flashes red and stays active. A right side reveals both counts, greens
         // only the grid with more dots, and clears bordersToSelect so TaskOnNext reports the
         // round finished.
         if (!(bool)buttonIn.Tag)
         {
            TileBlick(buttonIn);
            return;
         }

         Vysledek(this.borders[0], (int)this.borders[0].Tag);
         Vysledek(this.borders[1], (int)this.borders[1].Tag);
         this.borders[0].Background = (int)this.borders[0].Tag > (int)this.borders[1].Tag ? Brushes.LightGreen : Brushes.LightGray;
         this.borders[1].Background = (int)this.borders[0].Tag < (int)this.borders[1].Tag ? Brushes.LightGreen : Brushes.LightGray;
         this.bordersToSelect.Clear();
         TaskAction(TaskConstants.EnumTaskAction.IntNext);
      }
   }
}
