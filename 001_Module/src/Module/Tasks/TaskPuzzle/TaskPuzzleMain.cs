/*
 * Runs a sliding-tile puzzle task. A picture or a looping video is cut into a grid of tiles on the
 * task canvas, the tiles are shuffled, and the player drags them back until each tile sits at its
 * home position. Each tile is a Rectangle as large as the whole canvas, filled with the same brush
 * and clipped to its own cell, so a tile's Canvas.Left/Top is its offset from home and 0,0 means
 * it is in place. GenerujPuzzle builds the grid from the active brush and from sizes computed by
 * VypocetRozmeru; the mouse handlers drag, snap and swap tiles, and the timer animates shuffling
 * and reassembly. The shared stateAndAction field moves from Mychani to Hra when the shuffle
 * animation ends, and from Slozeni to Neco after reassembly. Only in Hra does a drop test whether
 * the puzzle is complete.
 */
using FrameworkClasses;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using UniversalDataV4.ValuesGraphics;
using XUtils.Collections;
using XUtils.DialogsSimple;
using XUtils.Graphics;

namespace Module.Tasks.TaskPuzzle
{
	public class TaskPuzzleMain : TaskClassBase<TaskPuzzleSetup, TaskParamsBase>
	{
		public const string TaskInternalName = "Puzzle";

		public static TaskEntry[] TaskEntries = new TaskEntry[]
		{
			new TaskEntry() { pictureName = "Tasks/Puzzle/01TaskButtonsPics/PuzzlePic"}
		};

		/// <summary>
		/// Hidden 1x1 player whose only role here is to be the visual of a VisualBrush for video
		/// puzzles; playback is driven by explicit Play and Stop calls in this class.
		/// </summary>
		private MediaElement mediaElement = new MediaElement() { Width = 1, Height = 1, VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Left };

		/// <summary>
		/// Last brush and pixel size passed to GenerujPuzzle. The bool overload reuses them, so a
		/// start or level change re-slices the same picture or video. They stay null and zero until
		/// the first picture or video loads, and until then GenerujPuzzle(bool) does nothing.
		/// </summary>
		private Brush brushActive = null;
		private int brushSizeXActive;
		private int brushSizeYActive;

		/// <summary>
		/// The timer advances this state with += 1, so Mychani must stay directly before Hra and
		/// Slozeni directly before Neco.
		/// </summary>
		private enum EnumStateAndAction
		{
			None, Mychani, Hra, Slozeni, Neco,
		}
		private EnumStateAndAction stateAndAction = EnumStateAndAction.None;

		private enum EnumTaskPictureType
		{
			Easy, Medium, Hard
		}
		/// <summary>
		/// Button identifiers equal the enum names, so TaskOnUserButton can parse a pressed button
		/// straight back into the enum, and the name doubles as the picture subfolder.
		/// </summary>
		string buttonPicEasy = EnumTaskPictureType.Easy.ToString();
		string buttonPicMedium = EnumTaskPictureType.Medium.ToString();
		string buttonPicHard = EnumTaskPictureType.Hard.ToString();

		private EnumTaskPictureType taskPictureType = EnumTaskPictureType.Easy;

		/// <summary>
		/// Progress added per timer tick during an animation; 360 is reached after 72 ticks.
		/// TaskOnTimer tests for exactly 360, so 360 must stay a multiple of this step.
		/// </summary>
		const int angleRotateStep = 5;

		InfoItemGener<string> infoItemImageActual = new InfoItemGener<string>() { Name = FrameworkCommon.GetText("ItemName", TaskInternalName) };

		/// <summary>
		/// Animation progress from 0 to 360, used only as a fraction of the way travelled; nothing
		/// is actually rotated.
		/// </summary>
		private int angleRotate;
		/// <summary>
		/// Set by a level change so the next TaskOnNew re-slices the current picture instead of
		/// loading another; TaskOnNew clears it again.
		/// </summary>
		private bool noNewImage = false;

		/// <summary>
		/// Help markers shared by all tiles. They are re-added on every rebuild because
		/// GenerujPuzzle clears the canvas children.
		/// </summary>
		private Ellipse ellipseOK = new Ellipse() { Width = 20, Height = 20, Fill = XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.Green), Visibility = Visibility.Hidden };
		private Line lineOK = new Line() { StrokeThickness = 10, Stroke = XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.Green), Visibility = Visibility.Hidden, StrokeStartLineCap = PenLineCap.Triangle, StrokeEndLineCap = PenLineCap.Triangle };

		/// <summary>
		/// Pictures of the current difficulty category, filled from the server file list by
		/// NextPictureFromFile.
		/// </summary>
		private RandomCollection<string> obrazkyPouzitelne = new RandomCollection<string>(true);

		protected override void TaskOnCreate()
		{
			TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
			TaskDescItemAdd(EnumTaskDescItem.Created, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", System.Globalization.CultureInfo.InvariantCulture));
			TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 0, 0, 0));

			InfoItemsDefault = TaskConstants.EnumInfoItemDefault.State 
								| TaskConstants.EnumInfoItemDefault.Level;

			InfoItemsAdd(1, infoItemImageActual);

			ControlButtonsSet(EnumNumber.First, "Start", "Stop", "XXXXX", "LevelMinus", "LevelPlus", "XXXXX", buttonPicEasy, buttonPicMedium, buttonPicHard, "XXXXX", "Settings", "Info", "XXXXX", "FullScr", "Back");
			TabConfigItemsAdd(new TabControlItemInfo() { tabName = Text("APDlgCfgTit"), tabContent = "/src/Module/Tasks/TaskPuzzle/TaskPuzzleConfig.xaml", mainControlName = "PuzzleTabConfigBase" });

			// With Manual behaviour, playback follows only Play and Stop calls. The natural video
			// size is known only once MediaOpened fires, so the video puzzle is built there, using
			// the VisualBrush that Video stored in Tag. MediaEnded restarts playback, which loops
			// the video.
			mediaElement.LoadedBehavior = System.Windows.Controls.MediaState.Manual;
			mediaElement.UnloadedBehavior = System.Windows.Controls.MediaState.Manual;
			mediaElement.MediaOpened += (object sender2, RoutedEventArgs e2) =>
			{
				GenerujPuzzle((VisualBrush)mediaElement.Tag, mediaElement.NaturalVideoWidth, mediaElement.NaturalVideoHeight, false);
				mediaElement.Play();
			};
			mediaElement.MediaEnded += (object sender2, RoutedEventArgs e2) =>
			{
				mediaElement.Stop();
				mediaElement.Play();
			};
		}

		protected override void TaskOnInit()
		{
			// Level 3 gives 5 tile rows (rows are level + 2 in VypocetRozmeru).
			infoItemLevel.Value = 3;

			TaskAction(TaskConstants.EnumTaskAction.IntNew);
		}

		protected override void TaskOnClose()
		{
		}

		protected override void TaskOnSizeChange()
		{
			// Rebuilds the grid for the new area. noNewImage is not set here, so TaskOnNew also
			// loads another picture.
			TaskAction(TaskConstants.EnumTaskAction.IntNew);
		}

		protected override void TaskOnUserButton(string buttonIdent)
		{
			// Difficulty buttons pick the picture category folder. The collection is cleared so
			// that the following picture is taken from the newly chosen category, and a new round
			// starts.
			if (buttonIdent == buttonPicEasy || buttonIdent == buttonPicMedium || buttonIdent == buttonPicHard)
			{
				taskPictureType = (EnumTaskPictureType)Enum.Parse(typeof(EnumTaskPictureType), buttonIdent);
				iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst, buttonIdent, buttonPicEasy, buttonPicMedium, buttonPicHard);

				obrazkyPouzitelne.Clear();
				TaskAction(TaskConstants.EnumTaskAction.IntNew);
			}
		}

		protected override void TaskOnTimer()
		{
			// Animation runs only when an effect is configured. In Mychani tiles move from home
			// towards their shuffled offset; in Slozeni they move from the offset saved by
			// SrovnejPuzzle back to 0. Example: with zamychanoX 300 at angleRotate 90, a tile sits
			// at 75 while shuffling and at 225 while reassembling.
			if (TaskSetup.effect != TaskPuzzleSetup.EnumEffect.None)
			{
				if (stateAndAction == EnumStateAndAction.Mychani || stateAndAction == EnumStateAndAction.Slozeni)
				{
					TimerSpeed(angleRotateStep);
					angleRotate += angleRotateStep;

					int angleRotateTemp = stateAndAction == EnumStateAndAction.Mychani ? angleRotate : (int)360 - angleRotate;

					taskGUIItems[EnumNumber.First].canvas.Children.Cast<UIElement>().Where(element => element.GetType() == typeof(Rectangle)).ToList().ForEach(element =>
					{
						Rectangle rec = (Rectangle)element;
						Canvas.SetLeft((Rectangle)element, ((PolozkaInfo)rec.Tag).zamychanoX / 360f * angleRotateTemp);
						Canvas.SetTop((Rectangle)element, ((PolozkaInfo)rec.Tag).zamychanoY / 360f * angleRotateTemp);
					});

					// At 360 the animation is complete: the timer returns to speed 300 and the
					// state steps from Mychani to Hra or from Slozeni to Neco. MeasureData is
					// reset only at the end of the shuffle, just as play begins.
					if (angleRotate == 360)
					{
						if (stateAndAction == EnumStateAndAction.Mychani)
						{
							MeasureData.Reset();
						}
						angleRotate = 0;
						TimerSpeed(300);
						stateAndAction += 1;
					}
				}
			}
		}

		protected override void TaskOnLevelChange(TaskConstants.EnumLevelChange action)
		{
			// Keeps the current picture; only the number of tiles changes.
			noNewImage = true;

			TaskAction(TaskConstants.EnumTaskAction.IntNew);
		}

		protected override TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
		{
			taskGUIItems[EnumNumber.First].canvas.Cursor = Cursors.Hand;

			// NextPictureFromFile is async void and is not awaited, so GenerujPuzzle below still
			// slices the previous brush. The new picture rebuilds the grid itself once its bytes
			// have loaded.
			if (noNewImage == false)
			{
				NextPictureFromFile();
			}

			noNewImage = false;
			GenerujPuzzle(false);

			return TaskConstants.EnumTaskOnReturn.OK;
		}

		protected override TaskConstants.EnumTaskOnReturn TaskOnStart(TaskConstants.EnumTaskAction action)
		{
			// Rebuilding puts every tile home before shuffling, so each start shuffles from the
			// solved picture.
			GenerujPuzzle(true);

			return TaskConstants.EnumTaskOnReturn.OK;
		}

		protected override TaskConstants.EnumTaskOnReturn TaskOnNext(TaskConstants.EnumTaskAction action)
		{
			return TaskConstants.EnumTaskOnReturn.OK;
		}

		protected override TaskConstants.EnumTaskOnReturn TaskOnStop(TaskConstants.EnumTaskAction action)
		{
			// Reassembly applies only to a running round.
			if (TaskStateActual == TaskConstants.EnumTaskState.Run)
			{
				SrovnejPuzzle();
			}
			return TaskConstants.EnumTaskOnReturn.OK;
		}

		protected override void TaskOnDropFile(System.IO.FileInfo[] droppedFiles)
		{
			// Only the first dropped file is used. Its lower-cased extension decides between video
			// and picture.
			string droppedFileExtenion = droppedFiles[0].Extension.ToLower();

			if (droppedFileExtenion == ".wmv" || droppedFileExtenion == ".mp4")
			{
				Video(droppedFiles[0]);
			}
			else if (droppedFileExtenion == ".png" || droppedFileExtenion == ".jpg")
			{
				Picture(droppedFiles[0], null);
			}
			else
			{
				MessageBox.Show("MWrongFormat", "!!! MError !!!", MessageBoxButton.OK);
				return;
			}
		}

		private void Video(System.IO.FileInfo droppedFile)
		{
			mediaElement.Stop();

			if (droppedFile.Extension.ToLower() == ".wmv" || droppedFile.Extension.ToLower() == ".mp4")
			{
				mediaElement.BeginInit();
				mediaElement.Source = new Uri(droppedFile.FullName);
				mediaElement.EndInit();

				// The brush is kept in Tag instead of being used here, because the puzzle is built
				// later by the MediaOpened handler, which reads it back.
				VisualBrush visualBrush = new VisualBrush() { Stretch = Stretch.Uniform, Visual = mediaElement };

				mediaElement.Play();
				mediaElement.Tag = visualBrush;

				// Shows the file name up to its first dot, e.g. clip.final.mp4 gives clip.
				infoItemImageActual.Value = droppedFile.Name.Substring(0, droppedFile.Name.IndexOf('.'));
			}
		}

		/// <summary>
		/// Builds an ImageBrush either from a dropped file or from a server picture of the current
		/// difficulty, then generates an unshuffled puzzle. If both arguments are given, both
		/// branches run and the server picture, generated last, stays active. Any playing video is
		/// stopped first.
		/// </summary>
		private async void Picture(System.IO.FileInfo droppedFile, string fileName)
		{
			mediaElement.Stop();

			BitmapImage bitmap = new BitmapImage();
			ImageBrush imageBrush = new ImageBrush() { Stretch = Stretch.Uniform, ImageSource = bitmap };

			if (droppedFile != null)
			{
				// Read whole, so the dropped file is not held open.
				imageBrush.ImageSource = bitmap = ImageCommon.BitmapImageFromBytes(File.ReadAllBytes(droppedFile.FullName));

				GenerujPuzzle(imageBrush, bitmap.PixelWidth, bitmap.PixelHeight, false);
				infoItemImageActual.Value = droppedFile.Name.Substring(0, droppedFile.Name.IndexOf('.'));
			}

			if (fileName != null)
			{
				// The folder is built from CommonPictures, PicturesAny01 and the difficulty name,
				// the same arguments NextPictureFromFile lists.
				var bytesData = await iFramework.ServerAppDataFiles.LoadFileAsBinary(GetDataPathFile(FrameworkConstants.EnumDataPathType.CommonPictures, "PicturesAny01", taskPictureType.ToString()), fileName);
				var dataValue = new DataValueImageBytes("Image", bytesData);

				imageBrush = new ImageBrush() { Stretch = Stretch.Uniform, ImageSource = dataValue.ValueAsBitmapImage };
				infoItemImageActual.Value = System.IO.Path.GetFileNameWithoutExtension(fileName);
				GenerujPuzzle(imageBrush, dataValue.ValueAsWriteableBitmap.PixelWidth, dataValue.ValueAsWriteableBitmap.PixelHeight, false);
			}
		}

		private async void NextPictureFromFile()
		{
			// The server file list is requested only when the collection reports it is not ready.
			if (!obrazkyPouzitelne.IsReady)
			{
				var files = await iFramework.ServerAppDataFiles.GetFileNames(GetDataPathFile(FrameworkConstants.EnumDataPathType.CommonPictures, "PicturesAny01", taskPictureType.ToString()), "*.*", false);

				if (files != null && files.Length > 0)
				{
					obrazkyPouzitelne.Source = new List<string>(files);
				}
				else
				{
					MessageBox.Show("V této kategorii nejsou obsaženy žádné obrázky!", "!!!Chybí obrázky!!!");
				}
			}

			string fileName = obrazkyPouzitelne.Next();

			Picture(null, fileName);
		}

		/// <summary>
		/// Re-slices the last used brush, shuffled or not; it does nothing before any picture or
		/// video has loaded.
		/// </summary>
		private void GenerujPuzzle(bool zamychat)
		{
			if (brushActive != null)
			{
				GenerujPuzzle(brushActive, brushSizeXActive, brushSizeYActive, zamychat);
			}
		}

		/// <summary>
		/// Stores the brush and its size for later rebuilds, computes the grid and canvas size,
		/// then creates one clipped full-canvas Rectangle per cell, row by row. With zamychat, each
		/// cell draws a distinct target cell from a shrinking index list, giving a random
		/// permutation, and its shuffled offset is the target position minus the home position.
		/// </summary>
		private void GenerujPuzzle(Brush brush, int brushSizeX, int brushSizeY, bool zamychat)
		{
			timeOfTask.TimeStop();

			brushActive = brush;
			brushSizeXActive = brushSizeX;
			brushSizeYActive = brushSizeY;
			
			VypocetRozmeru((int)TaskGridGlobal.ColumnDefinitions[0].ActualWidth, (int)TaskGridGlobal.RowDefinitions[0].ActualHeight, infoItemLevel.Value, kostickaCtverec, brushSizeX, brushSizeY, ref kosticekX, ref kosticekY, ref kostickaSizeX, ref kostickaSizeY, ref plochaSizeX, ref plochaSizeY);
			taskGUIItems[EnumNumber.First].canvas.Width = plochaSizeX;
			taskGUIItems[EnumNumber.First].canvas.Height = plochaSizeY;

			taskGUIItems[EnumNumber.First].canvas.Children.Clear();
			Random randomize = new Random();
			List<int> seznamNahodny = Enumerable.Range(0, kosticekX * kosticekY).ToList();
			double posunX = 0;
			double posunY = 0;
			for (int j = 0; j < kosticekY; j++)
			{
				for (int i = 0; i < kosticekX; i++)
				{
					// The clip is inset by 1 pixel, which leaves a thin gap between neighbouring
					// tiles.
					RectangleGeometry rectGeometry = new RectangleGeometry() { Rect = new Rect(posunX + 1, posunY + 1, kostickaSizeX - 1, kostickaSizeY - 1) };

					Rectangle rect = new Rectangle
					{
						Width = taskGUIItems[EnumNumber.First].canvas.Width,
						Height = taskGUIItems[EnumNumber.First].canvas.Height,
						Fill = brush,
						Clip = rectGeometry,
						Tag = new PolozkaInfo()
					};
					// Each Rectangle spans the whole canvas, so its 20-pixel stroke runs along the
					// picture's outer edge, and the clip shows only the part inside its cell.
					// Stroking the four corner tiles therefore frames the corners, and stroking
					// every tile frames the whole picture.
					switch (TaskSetup.helpMainType)
					{
						case TaskPuzzleSetup.EnumHelpTypeBasic.FrameOnlyCorners:
							if ((j == 0 && i == 0) || (j == kosticekY - 1 && i == 0) || (j == 0 && i == kosticekX - 1) || (j == kosticekY - 1 && i == kosticekX - 1))
							{
								rect.StrokeThickness = 20;
								rect.Stroke = XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.Black);
							}
							break;
						case TaskPuzzleSetup.EnumHelpTypeBasic.FrameWholePicture:
							rect.StrokeThickness = 20;
							rect.Stroke = XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.Black);
							break;
					}
					rect.MouseLeftButtonDown += PuzzleKostickaMouseLeftButtonDown;
					rect.MouseMove += PuzzleKostickaMouseMove;
					rect.MouseLeftButtonUp += PuzzleKostickaMouseLeftButtonUp;

					taskGUIItems[EnumNumber.First].canvas.Children.Add(rect);
					Canvas.SetLeft(rect, 0);
					Canvas.SetTop(rect, 0);

					if (zamychat)
					{
						// Example: 4 columns and 100x80 tiles; cell i=1, j=0 drawing index 6 goes
						// to column 2, row 1, so its offset is (-100+200, 0+80) = (100, 80).
						int random = seznamNahodny[randomize.Next(seznamNahodny.Count)];
						seznamNahodny.Remove(random);
						((PolozkaInfo)rect.Tag).zamychanoX = (int)(-posunX + (random % kosticekX) * kostickaSizeX);
						((PolozkaInfo)rect.Tag).zamychanoY = (int)(-posunY + (random / kosticekX) * kostickaSizeY);
					}

					posunX += kostickaSizeX;
				}
				posunX = 0;
				posunY += kostickaSizeY;
			}

			// The markers' z-indices stay above the tile counter, which starts at 100 and rises
			// with each grab.
			taskGUIItems[EnumNumber.First].canvas.Children.Add(ellipseOK);
			Panel.SetZIndex(ellipseOK, 123456);
			ellipseOK.Visibility = Visibility.Hidden;

			taskGUIItems[EnumNumber.First].canvas.Children.Add(lineOK);
			Panel.SetZIndex(lineOK, 123457);
			lineOK.Visibility = Visibility.Hidden;


			// Without an effect, tiles jump to their shuffled offsets and play starts at once.
			// With an effect, the timer moves them there over 72 ticks.
			if (zamychat)
			{
				if (TaskSetup.effect != TaskPuzzleSetup.EnumEffect.None)
				{
					stateAndAction = EnumStateAndAction.Mychani;
				}
				else
				{
					//zamychani a obraceni dat kam maji jit
					taskGUIItems[EnumNumber.First].canvas.Children.Cast<UIElement>().Where(element => element.GetType() == typeof(Rectangle)).ToList().ForEach(element =>
					{
						Rectangle rec = (Rectangle)element;
						Canvas.SetLeft((Rectangle)element, ((PolozkaInfo)rec.Tag).zamychanoX);
						Canvas.SetTop((Rectangle)element, ((PolozkaInfo)rec.Tag).zamychanoY);
					});
					stateAndAction = EnumStateAndAction.Hra;
				}
			}
		}

		/// <summary>
		/// Grid values from the last VypocetRozmeru call, which the mouse handlers read for
		/// snapping. posFrom holds the dragged tile's visible top-left corner at grab time.
		/// </summary>
		private int kostickaSizeX, kostickaSizeY;
		private int kosticekX, kosticekY;
		bool kostickaCtverec = false;
		private int plochaSizeX, plochaSizeY;
		private int posFromX = 0, posFromY = 0;

		/// <summary>
		/// Rows are level + 2, and columns follow the picture's aspect ratio, truncated. The side
		/// that limits the fit gets whole tiles and the other side follows the ratio. Example:
		/// level 3, picture 800x600, area 1200x800 gives 5 rows and 6 columns (6.67 truncated).
		/// Since 1.5 is not below 1.33, tile height is 160, the area is 800 high and 1066 wide, and
		/// tile width is 177. When kostickaCtverec is true, the size outputs keep their previous
		/// values.
		/// </summary>
		public void VypocetRozmeru(int plochaSizeMaxX, int plochaSizeMaxY, int obtiznost, bool kostickaCtverec, int imageSizeX, int imageSizeY, ref int kosticekX, ref int kosticekY, ref int kostickaSizeX, ref int kostickaSizeY, ref int plochaSizeX, ref int plochaSizeY)
		{
			kosticekY = obtiznost + 2;
			kosticekX = (int)(((float)kosticekY / (float)imageSizeY) * imageSizeX);

			if (!kostickaCtverec)
			{
				//Roztahování v šířce
				if (((float)plochaSizeMaxX / (float)imageSizeX) < ((float)plochaSizeMaxY / (float)imageSizeY))
				{
					kostickaSizeX = (int)((float)plochaSizeMaxX / (float)kosticekX);

					plochaSizeX = kostickaSizeX * kosticekX;
					plochaSizeY = (int)(((float)plochaSizeX / (float)imageSizeX) * imageSizeY);
					kostickaSizeY = (int)((float)plochaSizeY / (float)kosticekY);
				}
				//Roztahování v délce
				else
				{
					kostickaSizeY = (int)((float)plochaSizeMaxY / (float)kosticekY);

					plochaSizeY = kostickaSizeY * kosticekY;
					plochaSizeX = (int)(((float)plochaSizeY / (float)imageSizeY) * imageSizeX);
					kostickaSizeX = (int)((float)plochaSizeX / (float)kosticekX);
				}
			}
		}

		/// <summary>
		/// Saves each tile's current offset in zamychanoX/Y so the Slozeni animation can shrink it
		/// to zero. Without an effect, tiles go home at once and the state becomes Neco, which
		/// switches off the completion test on drop.
		/// </summary>
		private void SrovnejPuzzle()
		{
			taskGUIItems[EnumNumber.First].canvas.Children.Cast<UIElement>().Where(element => element.GetType() == typeof(Rectangle)).ToList().ForEach(element =>
			{
				Rectangle rec = (Rectangle)element;
				PolozkaInfo polozka = (PolozkaInfo)rec.Tag;
				polozka.zamychanoX = (int)Canvas.GetLeft((Rectangle)element);
				polozka.zamychanoY = (int)Canvas.GetTop((Rectangle)element);
			});

			timeOfTask.TimeStop();

			if (TaskSetup.effect != TaskPuzzleSetup.EnumEffect.None)
			{
				stateAndAction = EnumStateAndAction.Slozeni;
			}
			else
			{
				taskGUIItems[EnumNumber.First].canvas.Children.Cast<UIElement>().Where(element => element.GetType() == typeof(Rectangle)).ToList().ForEach(element =>
				{
					Rectangle rect = (Rectangle)element;
					Canvas.SetLeft((Rectangle)element, 0);
					Canvas.SetTop((Rectangle)element, 0);
				});
				stateAndAction = EnumStateAndAction.Neco;
			}
		}

		private int lastZindex = 100;
		/// <summary>
		/// Records the pointer's distance from the tile's visible top-left corner so the tile does
		/// not jump under the pointer. It then raises the tile above earlier grabs and captures the
		/// mouse, so move and release events reach this tile even after the pointer leaves it.
		/// posFrom keeps the slot the tile came from, which the swap on release uses.
		/// </summary>
		private void PuzzleKostickaMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			Rectangle rect = (Rectangle)sender;
			RectangleGeometry rectangleGeometry = (RectangleGeometry)rect.Clip;

			PolozkaInfo polozka = (PolozkaInfo)rect.Tag;
			polozka.movetStartPoint.X = e.GetPosition(taskGUIItems[EnumNumber.First].canvas).X - Canvas.GetLeft(rect) - rectangleGeometry.Rect.Left;
			polozka.movetStartPoint.Y = e.GetPosition(taskGUIItems[EnumNumber.First].canvas).Y - Canvas.GetTop(rect) - rectangleGeometry.Rect.Top;
			polozka.pohyb = true;

			Panel.SetZIndex(rect, lastZindex++);

			rect.CaptureMouse();
			GetPosBlock(rect, ref posFromX, ref posFromY);
		}

		private void PuzzleKostickaMouseMove(object sender, MouseEventArgs e)
		{
			Rectangle rect = (Rectangle)sender;
			PolozkaInfo polozka = (PolozkaInfo)rect.Tag;

			if (polozka.pohyb)
			{
				// The snap tolerance is the tile size divided by dropToler; an offset within that
				// distance of a multiple of the tile size snaps onto it. Example: tile 100,
				// dropToler 10: 205 and 195 snap to 200, and -95 snaps to -100, because the sign
				// of the remainder picks the direction.
				int odchylkaVelikosti = (kostickaSizeX / (int)TaskSetup.dropToler);
				int odchylkaVelikosti2 = (kostickaSizeY / (int)TaskSetup.dropToler);

				RectangleGeometry rectangleGeometry = (RectangleGeometry)rect.Clip;
				// The new offset is the pointer position minus the clip origin minus the grab
				// point.
				int posX = (int)(e.GetPosition(taskGUIItems[EnumNumber.First].canvas).X - rectangleGeometry.Rect.Left - polozka.movetStartPoint.X);
				int posY = (int)(e.GetPosition(taskGUIItems[EnumNumber.First].canvas).Y - rectangleGeometry.Rect.Top - polozka.movetStartPoint.Y);

				if (Math.Abs(posX % kostickaSizeX) < odchylkaVelikosti)
				{
					posX = (posX / kostickaSizeX) * kostickaSizeX;
				}
				if (Math.Abs(posY % kostickaSizeY) < odchylkaVelikosti2)
				{
					posY = (posY / kostickaSizeY) * kostickaSizeY;
				}

				if (Math.Abs(posX % kostickaSizeX) > kostickaSizeX - odchylkaVelikosti)
				{
					if (posX % kostickaSizeX >= 0)
					{
						posX = ((posX / kostickaSizeX) + 1) * kostickaSizeX;
					}
					else
					{
						posX = ((posX / kostickaSizeX) - 1) * kostickaSizeX;
					}
				}
				if (Math.Abs(posY % kostickaSizeY) > kostickaSizeY - odchylkaVelikosti2)
				{
					if (posY % kostickaSizeY >= 0)
					{
						posY = ((posY / kostickaSizeY) + 1) * kostickaSizeY;
					}
					else
					{
						posY = ((posY / kostickaSizeY) - 1) * kostickaSizeY;
					}
				}

				//Help jestli muze vkladat pk
				if (posX == 0 && posY == 0 && TaskSetup.HelpPointInTarget)
				{
					// The green dot appears at the tile's home centre only while its offset is
					// exactly 0,0.
					ellipseOK.Visibility = Visibility.Visible;
					Canvas.SetLeft(ellipseOK, rectangleGeometry.Rect.Left + rectangleGeometry.Rect.Width / 2 - ellipseOK.Width / 2);
					Canvas.SetTop(ellipseOK, rectangleGeometry.Rect.Top + rectangleGeometry.Rect.Height / 2 - ellipseOK.Height / 2);
				}
				else
				{
					ellipseOK.Visibility = Visibility.Hidden;
				}
				//Help ukazuje cesty
				if (TaskSetup.HelpLineToTarget)
				{
					// The line runs from the tile's centre to its home centre. It reads the offset
					// before this move is applied, so it trails the tile by one event.
					lineOK.X1 = Canvas.GetLeft(rect) + rectangleGeometry.Rect.Left + rectangleGeometry.Rect.Width / 2;
					lineOK.Y1 = Canvas.GetTop(rect) + rectangleGeometry.Rect.Top + rectangleGeometry.Rect.Height / 2;
					lineOK.X2 = rectangleGeometry.Rect.Left + rectangleGeometry.Rect.Width / 2;
					lineOK.Y2 = rectangleGeometry.Rect.Top + rectangleGeometry.Rect.Height / 2;
					lineOK.Visibility = Visibility.Visible;
				}
				else
				{
					lineOK.Visibility = Visibility.Hidden;
				}

				Canvas.SetLeft(rect, posX);
				Canvas.SetTop(rect, posY);
			}
		}

		/// <summary>
		/// On release, looks for another tile whose visible top-left corner lies within 5 pixels of
		/// the dragged tile's new one, and moves that tile to the slot the dragged tile came from,
		/// so the two swap places. If the search throws, as First does when nothing matches, the
		/// dragged tile itself is sent back to its starting slot.
		/// </summary>
		private void PuzzleKostickaMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			Rectangle rect = (Rectangle)sender;
			((PolozkaInfo)rect.Tag).pohyb = false;
			rect.ReleaseMouseCapture();

			if (TaskSetup.HelpPointInTarget)
				ellipseOK.Visibility = Visibility.Hidden;

			if (TaskSetup.HelpLineToTarget)
				lineOK.Visibility = Visibility.Hidden;

			int posActualX = 0;
			int posActualY = 0;
			GetPosBlock(rect, ref posActualX, ref posActualY);

			Rectangle rectTemp = null;
			try
			{
				rectTemp = (Rectangle)taskGUIItems[EnumNumber.First].canvas.Children.Cast<UIElement>().First(item =>
				{
					if (((Rectangle)rect).Equals(item))
						return false;

					int pozicniX = 0;
					int pozicniY = 0;
					GetPosBlock((Rectangle)item, ref pozicniX, ref pozicniY);

					return ((Math.Abs(pozicniX - posActualX) < 5) && (Math.Abs(pozicniY - posActualY) < 5));
				});
			}
			catch
			{
				rectTemp = rect;
			}

			RectangleGeometry rectangleGeometry = (RectangleGeometry)rectTemp.Clip;
			// Offset equals the slot minus the clip origin, so the visible corner lands exactly on
			// posFrom.
			Canvas.SetLeft(rectTemp, posFromX - rectangleGeometry.Rect.X);
			Canvas.SetTop(rectTemp, posFromY - rectangleGeometry.Rect.Y);

			// Completion is checked only during play: when every tile is at offset 0,0, the round
			// ends.
			if (stateAndAction == EnumStateAndAction.Hra)
			{
				if (taskGUIItems[EnumNumber.First].canvas.Children.Cast<UIElement>().Where(element => element.GetType() == typeof(Rectangle)).All(element => Canvas.GetLeft((Rectangle)element) == 0 && Canvas.GetTop((Rectangle)element) == 0))
				{
					TaskAction(TaskConstants.EnumTaskAction.IntFinish);
				}
			}


		}

		/// <summary>
		/// A tile's visible top-left corner on the canvas is its offset plus its clip origin, with
		/// the offset truncated to whole pixels first.
		/// </summary>
		private void GetPosBlock(Rectangle rect, ref int posX, ref int posY)
		{
			int posLeft = (int)(Canvas.GetLeft(rect));
			int posTop = (int)(Canvas.GetTop(rect));
			RectangleGeometry rectangleGeometry = (RectangleGeometry)rect.Clip;
			posX = (int)(posLeft + rectangleGeometry.Rect.X);
			posY = (int)(posTop + rectangleGeometry.Rect.Y);
		}
	}
}
