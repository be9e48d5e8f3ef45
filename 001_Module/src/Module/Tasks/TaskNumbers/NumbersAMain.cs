/*
 * Runs a number-tile game on a grid laid over a background picture. In Next mode the player clicks
 * numbers in ascending order from the level's start value; in Pexeso mode the player clicks pairs
 * of equal numbers. TaskOnNew builds the board, taking the column count from the level info item
 * and the row count from the grid's size. It also attaches a click handler to each tile that
 * checks the move, counts errors and calls TaskAction(IntNext), which leads to TaskOnNext updating
 * the score and counter. UpdateTask removes found tiles, optionally dropping the tiles above them,
 * so the picture shows through. Each button handler changes one setting and rebuilds the board.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using XUtils.Collections;
using static FrameworkClasses.TaskBase.TaskConstants;

namespace Module.Tasks.TaskNumbers
{
	/// <summary>Task Numbers</summary>
	public class NumbersAMain : TaskClassBase<TaskSetupBase, TaskParamsBase>
	{
		/// <summary>
		/// Picture used for this task's entry button.
		/// </summary>
		public static FrameworkClasses.ModuleBase.TaskEntry[] TaskEntries = new FrameworkClasses.ModuleBase.TaskEntry[]
		{
			new FrameworkClasses.ModuleBase.TaskEntry
			{
				pictureName = "Tasks/Numbers/01TaskButtonsPics/PicNumbersA"
			}
		};

		/// <summary>Critical objects</summary>
		public const string TaskInternalName = "NumbersA";

		/// <summary>
		/// Counter shown to the player: in Next mode the number to click next, in Pexeso mode the
		/// count of tiles still on the board.
		/// </summary>
		InfoItemIntFromInt infoNumsTotal;
		/// <summary>
		/// Tile count of the current board; in Pexeso mode it is always even.
		/// </summary>
		int numbersPocet;
		/// <summary>
		/// Tiles cleared so far, two per found pair in Pexeso mode; feeds the score.
		/// </summary>
		int numbersOK;
		/// <summary>
		/// First tile of a Pexeso pair while it waits for its partner, otherwise null.
		/// </summary>
		Border borderPexesoActual;
		string buttonNext;
		string buttonPexeso;
		EnumType typeActual;
		string buttonLevel1;
		string buttonLevel2;
		string buttonLevel3;
		string buttonLevel4;
		EnumLevel levelActual;
		string buttonBold;
		bool bold;
		string buttonDown;
		bool down;
		/// <summary>
		/// Tile currently highlighted by Help; null when none, and cleared by the next click or
		/// Help press.
		/// </summary>
		Border borderHelp;
		RandomCollection<string> obrazkyPouzitelne;

		/// <summary>
		/// Member names double as the mode button idents, so Enum.Parse turns a pressed button back
		/// into the mode.
		/// </summary>
		private enum EnumType
		{
			Next,
			Pexeso
		}

		/// <summary>
		/// Each value is the first number placed on the board, e.g. Level3 puts 101, 102, ... on
		/// the tiles; the names are the level button idents.
		/// </summary>
		private enum EnumLevel
		{
			Level1 = 1,
			Level2 = 11,
			Level3 = 101,
			Level4 = 1001
		}

		#region TaskOnCreate-TaskOnClose-TaskOnLevelChange-TaskOnNew-TaskOnNext ....

		/// <summary>Control/buttons not change</summary>
		protected override void TaskOnCreate()
		{
			TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
			TaskDescItemAdd(EnumTaskDescItem.Created, DateTime.ParseExact("2015y03m30d", "yyyy'y'MM'm'dd'd'", null));
			TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 2, 0, 0));

			InfoItemsDefault = EnumInfoItemDefault.Level
							 | EnumInfoItemDefault.ScorePercent
							 | EnumInfoItemDefault.Errors
							 | EnumInfoItemDefault.Time
							 | EnumInfoItemDefault.TaskName;

			InfoItemsAdd(1, infoNumsTotal, infoItemErrors);

			ControlButtonsSet(EnumNumber.First, FrameworkConstants.ControlButtonsDefaultWithHelpNoStop);
			ControlButtonsSet(EnumNumber.Second, buttonNext, buttonPexeso, "XXXXX", buttonLevel1, buttonLevel2, buttonLevel3, buttonLevel4, "XXXXX", buttonBold, buttonDown);

			taskGUIItems[EnumNumber.First]
				= new TaskGUIItem { number = EnumNumber.First, guiItem = EnumGUIItem.Grid };
		}

		/// <summary>Control/buttons not change</summary>
		protected override void TaskOnInit()
		{
			typeActual = EnumType.Next;
			levelActual = EnumLevel.Level1;
			bold = false;
			down = false;

			// Marks Next and Level1 as selected, matching the defaults just set.
			iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst,
				buttonNext, buttonNext, buttonPexeso);
			iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst,
				buttonLevel1, buttonLevel1, buttonLevel2, buttonLevel3, buttonLevel4);

			TaskAction(EnumTaskAction.IntNew);
		}

		protected override void TaskOnClose()
		{
			// Task Close - Unsubscribe/Close/Stop/etc..
			taskGUIItems[EnumNumber.First].grid.Children.Clear();
		}

		protected override void TaskOnSizeChange()
		{
			// Fits the grid to the first cell of the global task grid; the board is rebuilt
			// because the tile count depends on this size.
			taskGUIItems[EnumNumber.First].grid.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
			taskGUIItems[EnumNumber.First].grid.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;

			TaskAction(EnumTaskAction.IntNew);
		}

		/// <summary>
		/// Any level change rebuilds the board, since the level info item sets the column count.
		/// </summary>
		protected override void TaskOnLevelChange(EnumLevelChange action) => TaskAction(EnumTaskAction.IntNew);

		protected override void TaskOnUserButton(string buttonIdent)
		{
			if (buttonIdent == "Help")
			{
				// A second Help press only removes the current highlight.
				if (borderHelp != null)
				{
					borderHelp.Background = Brushes.LightGray;
					borderHelp = null;
					return;
				}

				// In Pexeso mode Help needs a selected tile whose partner it can look for.
				if (typeActual == EnumType.Pexeso && borderPexesoActual == null)
					return;

				// Target is the number to click next, or in Pexeso mode the selected tile's
				// number; the selected tile itself is skipped so that its twin is found.
				int nextInt = infoNumsTotal.Value;
				if (typeActual == EnumType.Pexeso)
					nextInt = (int)borderPexesoActual.Tag;

				// Every child is a Border created in TaskOnNew; only the first match is
				// highlighted.
				foreach (Border border in taskGUIItems[EnumNumber.First].grid.Children)
				{
					if (typeActual == EnumType.Pexeso && borderPexesoActual == border)
						continue;

					if (nextInt == (int)border.Tag)
					{
						border.Background = Brushes.LightGreen;
						borderHelp = border;
						break;
					}
				}
				return;
			}

			#region buttons type/level/... ................................................................
			if ((buttonIdent == buttonNext) || (buttonIdent == buttonPexeso))
			{
				// Works because buttonNext and buttonPexeso hold the enum member names.
				typeActual = (EnumType)Enum.Parse(typeof(EnumType), buttonIdent);
				iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst,
					buttonIdent, buttonNext, buttonPexeso);
				infoNumsTotal.Name = (typeActual == EnumType.Next) ? "Hledej" : "Zbývá";
				TaskAction(EnumTaskAction.IntNew);
			}

			if ((buttonIdent == buttonLevel1) || (buttonIdent == buttonLevel2)
											  || (buttonIdent == buttonLevel3)
											  || (buttonIdent == buttonLevel4))
			{
				// Parsing "Level2" gives Level2, whose value 11 becomes the start number.
				levelActual = (EnumLevel)Enum.Parse(typeof(EnumLevel), buttonIdent);
				iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst,
					buttonIdent, buttonLevel1, buttonLevel2, buttonLevel3, buttonLevel4);
				TaskAction(EnumTaskAction.IntNew);
			}

			if (buttonIdent == buttonBold)
			{
				bold = !bold;
				// The first argument names the button to show as selected; string.Empty is passed
				// when the toggle is off.
				iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst,
					bold ? buttonBold : string.Empty, buttonBold);
				TaskAction(EnumTaskAction.IntNew);
			}

			if (buttonIdent == buttonDown)
			{
				down = !down;
				iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst,
					down ? buttonDown : string.Empty, buttonDown);
				TaskAction(EnumTaskAction.IntNew);
			}
			#endregion
		}

		/// <summary>New page [= action] </summary>
		protected override EnumTaskOnReturn TaskOnNew(EnumTaskAction action)
		{
			// Both references point at tiles of the board about to be discarded.
			borderPexesoActual = null;
			borderHelp = null;

			var grid = taskGUIItems[EnumNumber.First].grid;
			grid.Children.Clear();
			grid.RowDefinitions.Clear();
			grid.ColumnDefinitions.Clear();

			// Columns grow with the level info item: value 1 gives 7 columns, 2 gives 9. Tiles are
			// half as tall as wide, or a third at Level4, e.g. a 700x400 grid with 7 columns gives
			// 100 px wide, 50 px tall tiles, 8 rows and 56 tiles.
			int numTilesWidth = 5 + 2 * infoItemLevel.Value;
			int numTilesNominalHeight = (int)(grid.ActualWidth / numTilesWidth);
			int numTilesRealHeight = numTilesNominalHeight / 2;
			if (levelActual == EnumLevel.Level4)
				numTilesRealHeight = numTilesNominalHeight / 3;
			int numTilesHeight = (int)(grid.ActualHeight / numTilesRealHeight);

			for (int yOrder = 0; yOrder < numTilesHeight; yOrder++)
				grid.RowDefinitions.Add(new RowDefinition());
			for (int xOrder = 0; xOrder < numTilesWidth; xOrder++)
				grid.ColumnDefinitions.Add(new ColumnDefinition());

			int levelInt = (int)levelActual;
			numbersPocet = numTilesWidth * numTilesHeight;
			if (typeActual == EnumType.Pexeso)
				numbersPocet -= numbersPocet % 2;

			// Positions are cell indexes in row-major order; numbers are the values still to be
			// placed.
			List<int> gridPositions = new List<int>(), gridNumbers = new List<int>();

			for (int i = 0; i < numbersPocet; i++)
				gridPositions.Add(i);

			if (typeActual == EnumType.Next)
			{
				for (int i = 0; i < numbersPocet; i++)
					gridNumbers.Add(i + levelInt);
			}

			if (typeActual == EnumType.Pexeso)
			{
				// Each value appears twice, e.g. 10 tiles at Level1 give 1..5 twice.
				for (int i = 0; i < numbersPocet / 2; i++)
				{
					gridNumbers.Add(i + levelInt);
					gridNumbers.Add(i + levelInt);
				}
			}

			Random random = new Random();
			int nextNumber = 0;
			int next = 0;
			int rowOrder = 0;
			int colOrder = 0;
			for (int ui = 0; ui < numbersPocet; ui++)
			{
				// Random.Next(n) returns 0..n-1, so every remaining entry of gridPositions and
				// gridNumbers can be picked.
				next = gridPositions[random.Next(gridPositions.Count)];
				nextNumber = gridNumbers[random.Next(gridNumbers.Count)];

				// Index 17 with 7 columns lands in row 2, column 3.
				rowOrder = next / numTilesWidth;
				colOrder = next % numTilesWidth;

				// The Viewbox scales the number to the tile; Tag holds the number used for all
				// matching.
				Border border = new Border
				{
					Child = new Viewbox
					{
						Margin = new Thickness(0),
						Child = new TextBlock
						{
							Text = nextNumber.ToString(),
							FontWeight = bold ? FontWeights.Bold : FontWeights.Normal
						}
					},
					Background = Brushes.LightGray,
					Tag = nextNumber,
					Margin = new Thickness(0),
					BorderThickness = new Thickness(1),
					BorderBrush = Brushes.Black
				};

				border.MouseDown += (s, e) =>
				{
					// Resetting the help tile to gray first means a hinted tile counts as
					// unselected in the Pexeso check below.
					if (borderHelp != null)
					{
						borderHelp.Background = Brushes.LightGray;
						borderHelp = null;
					}

					Border borderActual = (Border)s;
					bool ok = false;

					// A correct tile is removed and TaskAction(IntNext) advances the counter
					// through TaskOnNext.
					if (typeActual == EnumType.Next && (int)borderActual.Tag == infoNumsTotal.Value)
					{
						ok = true;
						UpdateTask(borderActual);
						TaskAction(EnumTaskAction.IntNext);
					}
					if (typeActual == EnumType.Pexeso)
					{
						// LightGray marks an unselected tile; LightBlue marks the first tile of a
						// Pexeso pair; clicking a non-gray tile turns it gray without counting an
						// error, and clears the selection only when it is the selected tile.
						if (borderActual.Background == Brushes.LightGray)
						{
							// Background checks compare brushes by reference, so every tile colour
							// must be set from the same Brushes members.
							if (borderPexesoActual == null)
							{
								borderActual.Background = Brushes.LightBlue;
								borderPexesoActual = borderActual;
								ok = true;
							}
							else
							{
								// A gray tile with the selected tile's number completes the pair;
								// any other number falls through as an error.
								if (borderActual != borderPexesoActual && (int)borderActual.Tag == (int)borderPexesoActual.Tag)
								{
									ok = true;
									UpdateTask(borderActual);
									UpdateTask(borderPexesoActual);
									borderPexesoActual = null;
									TaskAction(EnumTaskAction.IntNext);
								}
							}
						}
						else
						{
							borderActual.Background = Brushes.LightGray;
							if (borderActual == borderPexesoActual)
								borderPexesoActual = null;
							ok = true;
						}
					}

					// Errors also lower the score computed in TaskOnNext.
					if (!ok)
					{
						infoItemErrors.Value++;
						TileWarning(borderActual);
					}
				};

				grid.Children.Add(border);
				Grid.SetColumn(border, colOrder);
				Grid.SetRow(border, rowOrder);
				// List.Remove drops only the first equal entry, so in Pexeso mode one copy of a
				// duplicated number stays for its twin.
				gridPositions.Remove(next);
				gridNumbers.Remove(nextNumber);
			}

			// Not awaited, so the picture may be set after TaskOnNew has returned.
			NextPictureFromFile();

			if (typeActual == EnumType.Next)
			{
				// The target starts at the start value and ends at the last number, e.g. Level2
				// with 56 tiles covers 11..66.
				infoNumsTotal.Value = levelInt;
				infoNumsTotal.ValueMax = levelInt + numbersPocet - 1;
			}
			if (typeActual == EnumType.Pexeso)
			{
				// In Pexeso mode the counter counts down the tiles left.
				infoNumsTotal.ValueMax = numbersPocet;
				infoNumsTotal.Value = numbersPocet;
			}

			numbersOK = 0;
			infoItemErrors.Value = 0;
			return EnumTaskOnReturn.OK;
		}

		/// <summary>Next Single inf/explain item [= single subTask]</summary>
		protected override EnumTaskOnReturn TaskOnNext(EnumTaskAction action)
		{
			// A found pair removes two tiles.
			numbersOK++;
			if (typeActual == EnumType.Pexeso)
				numbersOK++;

			// 1f forces float division, e.g. 10 cleared, 2 errors and 56 tiles give about 14.3;
			// errors can push the score below zero.
			infoItemScore.Value = 1f * (numbersOK - infoItemErrors.Value) / numbersPocet * 100;

			if (typeActual == EnumType.Next)
			{
				// Returns None instead of OK once the last number, ValueMax, has been found.
				if (infoNumsTotal.Value == infoNumsTotal.ValueMax)
					return EnumTaskOnReturn.None;
				infoNumsTotal.Value++;
			}
			else
			{
				// E.g. 56 tiles after 3 pairs leaves 50.
				infoNumsTotal.Value = infoNumsTotal.ValueMax - numbersOK;
				if (infoNumsTotal.Value == 0)
					return EnumTaskOnReturn.None;
			}

			return EnumTaskOnReturn.OK;
		}

		#endregion

		#region Private ....

		/// <summary>
		/// Flashes a wrong tile red for half a second; the sleep runs on a pool thread and the
		/// await resumes on the calling thread to restore gray, so the UI is not blocked. Callers
		/// do not wait for it.
		/// </summary>
		private async void TileWarning(Border borderIn)
		{
			borderIn.Background = Brushes.Red;
			borderIn.UpdateLayout();
			await Task.Run(new Action(() => { Thread.Sleep(500); }));
			borderIn.Background = Brushes.LightGray;
			borderIn.UpdateLayout();
		}

		private void UpdateTask(Border borderIn)
		{
			// With down on, the tiles above in the same column fall one row to fill the gap.
			if (down)
			{
				int colNew = Grid.GetColumn(borderIn);
				int rowNew = Grid.GetRow(borderIn);
				List<Border> moveAbove = new List<Border>();
				foreach (Border borderTemp in taskGUIItems[EnumNumber.First].grid.Children)
				{
					if (Grid.GetColumn(borderTemp) == colNew && Grid.GetRow(borderTemp) < rowNew)
					{
						moveAbove.Add(borderTemp);
					}
				}

				// Each pass moves the tile one row above the gap into it and moves the gap up;
				// e.g. removing row 5 with tiles in rows 0-4 shifts each down one, leaving row 0
				// empty. The collected tiles are expected to sit in consecutive rows.
				while (rowNew > 0 && moveAbove.Count > 0)
				{
					Border borderRemove = null;
					foreach (Border borderTemp in moveAbove)
					{
						if (Grid.GetRow(borderTemp) == rowNew - 1)
						{
							Grid.SetRow(borderTemp, rowNew);
							borderRemove = borderTemp;
							rowNew--;
							break;
						}
					}
					if (borderRemove != null)
						moveAbove.Remove(borderRemove);
				}
			}

			// Removing the tile leaves its cell empty, so the grid's background picture shows
			// there.
			taskGUIItems[EnumNumber.First].grid.Children.Remove(borderIn);
		}

		private async void NextPictureFromFile()
		{
			// When the collection is not ready it is filled with the files of every subdirectory
			// of PicturesAny01 under the common pictures path.
			if (!obrazkyPouzitelne.IsReady)
			{
				obrazkyPouzitelne.Source = new List<string>();
				var dirNames = await iFramework.ServerAppDataFiles.GetDirNames(
					GetDataPathFile(FrameworkConstants.EnumDataPathType.CommonPictures, "PicturesAny01"),
					"*.*");
				string[] fileNames;
				string strPathFile = null;

				foreach (string dir in dirNames)
				{
					fileNames = await iFramework.ServerAppDataFiles.GetFileNames(
							GetDataPathFile(FrameworkConstants.EnumDataPathType.CommonPictures,
								"PicturesAny01", dir),
							"*.*");

					// Directories without files are skipped.
					if (fileNames == null || fileNames.Length == 0)
						continue;

					foreach (string files in fileNames)
					{
						strPathFile = iFramework.ServerAppDataFiles.GetTotalStringPathAndFileName(
							Path.Combine(GetDataPathFile(FrameworkConstants.EnumDataPathType.CommonPictures),
							"PicturesAny01", dir), files);
						obrazkyPouzitelne.Source.Add(strPathFile);
					}
				}
				// With no pictures found the message is shown and the board stays without a
				// background picture.
				if (obrazkyPouzitelne.Source.Count == 0)
				{
					MessageBox.Show("V této kategorii nejsou obsaženy žádné obrázky!", "!!!Chybí obrázky!!!");
					return;
				}
			}

			// Draws the picture for this board from the collection.
			string fileName = obrazkyPouzitelne.Next();
			Picture(fileName);
		}

		/// <summary>Pozadí mřížky obrázek </summary>
		private void Picture(string fileName)
		{
			// Read whole, so the file is not held open.
			var imageSource = XUtils.Graphics.ImageCommon.BitmapImageFromBytes(File.ReadAllBytes(fileName));

			// Uniform keeps the picture's aspect ratio inside the grid.
			ImageBrush imageBrush = new ImageBrush
			{
				Stretch = Stretch.Uniform,
				ImageSource = imageSource
			};
			// The gray tiles cover the background, so the picture is seen only where tiles have
			// been removed.
			taskGUIItems[EnumNumber.First].grid.Background = imageBrush;
		}

		#endregion

		/// <summary>
		/// Button idents are the enum member names so the handlers can parse them back; the counter
		/// starts with the Next label.
		/// </summary>
		public NumbersAMain() : base()
		{
			infoNumsTotal = new InfoItemIntFromInt { Name = "Hledej" };
			buttonNext = EnumType.Next.ToString();
			buttonPexeso = EnumType.Pexeso.ToString();
			buttonLevel1 = EnumLevel.Level1.ToString();
			buttonLevel2 = EnumLevel.Level2.ToString();
			buttonLevel3 = EnumLevel.Level3.ToString();
			buttonLevel4 = EnumLevel.Level4.ToString();
			levelActual = EnumLevel.Level1;
			buttonBold = "Bold";
			buttonDown = "Down";

			obrazkyPouzitelne = new RandomCollection<string>(true);
		}
	}
}
