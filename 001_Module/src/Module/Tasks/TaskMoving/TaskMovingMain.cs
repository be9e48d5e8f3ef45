/*
 * A drag-and-drop exercise in which small pictures scattered over a canvas must be dragged onto
 * the matching bin in a column along the right edge. LoadPictures builds five tile bitmaps, each
 * marked at its centre with a filled dot or an outlined circle whose size shrinks as the level
 * rises, and it also builds unmarked copies of the tiles for the bins. TaskOnNew lays out the bins
 * and a grid of randomly chosen tiles, then wires mouse handlers to each tile. A drag starts only
 * when the tile is pressed near its centre, and a drop either removes the tile or snaps it back.
 * Button, level and size changes reload the pictures where needed and restart the round through
 * IntStart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;

using XUtils.Graphics;
using XUtils.Resources;

using TaskConstants = FrameworkClasses.TaskBase.TaskConstants;
using TaskSetupBase = FrameworkClasses.TaskBase.TaskSetupBase;
using TaskParamsBase = FrameworkClasses.TaskBase.TaskParamsBase;
using TaskClassBase = FrameworkClasses.TaskBase.TaskClassBase<FrameworkClasses.TaskBase.TaskSetupBase, FrameworkClasses.TaskBase.TaskParamsBase>;
using InfoItemGener = FrameworkClasses.TaskBase.InfoItemGener<int>;
using EnumTaskDescItem = FrameworkClasses.TaskBase.EnumTaskDescItem;
using TaskGUIItem = FrameworkClasses.Common.TaskGUIItem;

using EnumNumber = FrameworkClasses.Common.EnumNumber;
using EnumGUIItem = FrameworkClasses.Common.EnumGUIItem;
using System.Windows.Input;

namespace Module.Tasks.TaskMoving
{
	/// <summary>
	/// Holds the per-round layout state (images, random picture choices, touchPointSize) shared
	/// between LoadPictures, TaskOnNew and the mouse handlers.
	/// </summary>
	class TaskMovingMain : TaskClassBase
	{
        public const string TaskInternalName = "Moving";

        public static FrameworkClasses.ModuleBase.TaskEntry[] TaskEntries = new FrameworkClasses.ModuleBase.TaskEntry[] {
			new FrameworkClasses.ModuleBase.TaskEntry {
				pictureName = "Tasks/Moving/01TaskButtonsPics/MovingPic"
			}
		};

		#region Promenne + Konstruktor

		enum EnumTaskType
		{
			MarkPoint,
			MarkCircle
		}

		EnumTaskType taskType;

		#endregion

		/// <summary>
		/// Sets touchPointSize to 15, but LoadPictures overwrites it from the level before any
		/// round starts.
		/// </summary>
		public TaskMovingMain()
		{
			buttonTypePoint		= EnumTaskType.MarkPoint	.ToString(); 
			buttonTypeCircle	= EnumTaskType.MarkCircle	.ToString(); 

			touchPointSize = 15;

			picturesUser	= new System.Collections.Generic.List<WorkingBitmap>();
			picturesTrash	= new System.Collections.Generic.List<WorkingBitmap>();
			images = new System.Collections.Generic.List<Image>();

			infoItemMistakes = new InfoItemGener() { Name = "Chyb"};
			random = new System.Random();
		}

		#region  TaskOnCreate()

		protected override void TaskOnCreate()
		{
			TaskDescItemAdd( EnumTaskDescItem.Name, TaskInternalName );
			TaskDescItemAdd( EnumTaskDescItem.Created, DateTime.ParseExact( "2011y10m03d", "yyyy'y'MM'm'dd'd'", null ) );
			TaskDescItemAdd( EnumTaskDescItem.Version, new Version( 1, 0, 0, 0 ) );

			InfoItemsDefault = TaskConstants.EnumInfoItemDefault.ScoreCount | TaskConstants.EnumInfoItemDefault.Time | TaskConstants.EnumInfoItemDefault.Level;
			InfoItemsAdd( 2, infoItemMistakes );

			ControlButtonsSet( EnumNumber.First, new[] { "Start", "XXXXX", buttonTypePoint, buttonTypeCircle, "XXXXX",
				"LevelMinus", "LevelPlus", "Info", "FullScr", "Back" } );

			taskGUIItems[ EnumNumber.First] = new TaskGUIItem{ number= EnumNumber.First, guiItem=EnumGUIItem.Canvas };
			taskGUIItems[ EnumNumber.Second ] = new TaskGUIItem { number = EnumNumber.Second, guiItem = EnumGUIItem.Grid, height=0 }; 

			// Starting level; LoadPictures turns it into touchPointSize 30 - 4*3 = 18.
			infoItemLevel.Value = 4;
		}
		#endregion

		protected override void TaskOnInit()
		{
			// taskType starts as MarkPoint, its enum default, so the following button call skips a
			// second LoadPictures and only starts the round.
			LoadPictures( );
			TaskOnUserButton( buttonTypePoint );
		}


		#region TaskOnSizeChange, TaskOnLevelChange, TaskOnUserButton

		protected override void TaskOnSizeChange()
		{
			taskGUIItems[EnumNumber.First].canvas.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
			taskGUIItems[EnumNumber.First].canvas.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;

			taskGUIItems[EnumNumber.First].canvas.Background = XUtils.Graphics.Brushes.GetSolidColorBrush(Colors.White);

			TaskAction(TaskConstants.EnumTaskAction.IntStart);
		}

		protected override void TaskOnLevelChange( TaskConstants.EnumLevelChange action )
		{
			// The marker size depends on the level, so the bitmaps are redrawn before restarting.
			LoadPictures( );
			TaskAction( TaskConstants.EnumTaskAction.IntStart );
		}

		protected override void TaskOnUserButton(String buttonIdent)
		{
			
			// LoadPictures runs only when the mode really changes, because the marker drawn onto
			// the tiles differs between the two modes; pressing the active mode again just
			// restarts.
			if (buttonIdent == buttonTypePoint) {
				if (taskType != EnumTaskType.MarkPoint)
				{
					taskType = EnumTaskType.MarkPoint;
					LoadPictures();
				}
				TaskAction(TaskConstants.EnumTaskAction.IntStart );
			}

			if (buttonIdent == buttonTypeCircle)
			{
				if (taskType != EnumTaskType.MarkCircle)
				{
					taskType = EnumTaskType.MarkCircle;
					LoadPictures();
				}
				TaskAction(TaskConstants.EnumTaskAction.IntStart );
			}
		}
		#endregion

		#region TaskOnNew/TaskOnNext

		protected override TaskConstants.EnumTaskOnReturn TaskOnNew( TaskConstants.EnumTaskAction action )
		{
			// Score and mistakes reset on every new round, including size changes, because
			// TaskOnSizeChange also issues IntStart.
			infoItemScore.Value = infoItemMistakes.Value = 0;

			taskGUIItems[EnumNumber.First].canvas.Children.Clear();
			
			// Cell size fits picturesUser.Count cells along the shorter side, e.g. an 800x500
			// canvas with 5 pictures gives min(160, 100) = 100, so countX = 8 and countY = 5.
			var deltaXY = (int)Math.Min(taskGUIItems[EnumNumber.First].canvas.ActualWidth / picturesUser.Count, taskGUIItems[EnumNumber.First].canvas.ActualHeight / picturesUser.Count);

			var countX = (int)(taskGUIItems[EnumNumber.First].canvas.ActualWidth / deltaXY);
			var countY = (int)(taskGUIItems[EnumNumber.First].canvas.ActualHeight / deltaXY);

			// Capped at five rows because only five bin pictures exist and picturesTrash is
			// indexed by row.
			if (countY > 5)
				countY = 5;

			for (int iY = 0; iY < countY; iY++)
			{
				var imageBack = new Image() { Source = pictureTrashBack.WriteableBitmap, Stretch = Stretch.UniformToFill };
				imageBack.Width = imageBack.Height = deltaXY;
				taskGUIItems[EnumNumber.First].canvas.Children.Add(imageBack);
				Canvas.SetLeft(imageBack, taskGUIItems[EnumNumber.First].canvas.ActualWidth - deltaXY);
				Canvas.SetTop(imageBack, iY * deltaXY);

				var image = new Image() { Source = picturesTrash[iY].WriteableBitmap, Stretch = Stretch.UniformToFill };
				// The bin icon is 70% of the cell, centred in it and shifted down by a tenth of
				// the cell.
				image.Width = image.Height = deltaXY * 0.7f;
				taskGUIItems[EnumNumber.First].canvas.Children.Add(image);
				Canvas.SetLeft(image, taskGUIItems[EnumNumber.First].canvas.ActualWidth - deltaXY / 2 - image.Width / 2);
				Canvas.SetTop(image, iY * deltaXY + (deltaXY - image.Height) / 2.0 + deltaXY * 0.1f);
			}

			// images holds only the current round's tiles, which is what TaskOnNext scans.
			images.Clear();

			for (int iy = 0; iy < countY; iy++)
			{
				// countX - 1 leaves the last column free for the bins, so the example above gets 7
				// tiles per row.
				for (int iX = 0; iX < countX - 1; iX++)
				{
					var pic = random.Next(picturesUser.Count);

					var p = new Pohyb()
					{
						wb = picturesUser[pic],
						ok = false
					};

					// The target is the bin cell in row pic, at x = canvas width - deltaXY, e.g.
					// picture 2 with deltaXY 100 gives the rect (700, 200, 100, 100).
					p.kos = new Rect()
					{
						X = taskGUIItems[EnumNumber.First].canvas.ActualWidth - deltaXY,
						Y = pic * deltaXY,
						Width = deltaXY,
						Height = deltaXY
					};

					var image = new Image()
					{
						Source = picturesUser[pic].WriteableBitmap,
						Stretch = Stretch.UniformToFill,
						Tag = p
					};
					// sizeReal stores the displayed size so the press handler can find the tile's
					// centre.
					image.Width = image.Height = p.sizeReal.Y = p.sizeReal.X = deltaXY * 0.8f;
					taskGUIItems[EnumNumber.First].canvas.Children.Add(image);
					// Free space left in the cell for a random offset: 100 - 80 = 20, giving
					// offsets 0 to 19. random.Next(0) returns 0, so a tile larger than its cell
					// sits at the cell corner.
					var findablesPositon = (int)(deltaXY - image.Width);
					if (findablesPositon < 0)
						findablesPositon = 0;
					var posTempX = random.Next(findablesPositon);
					Canvas.SetLeft(image, iX * deltaXY + posTempX);
					posTempX = random.Next(findablesPositon);
					Canvas.SetTop(image, iy * deltaXY + posTempX);

					images.Add(image);

					image.MouseLeftButtonDown += (object sender, MouseButtonEventArgs e) =>
					{
						var im = (Image)sender;

						// Press position relative to the tile's top-left corner.
						var X = (int)(e.GetPosition(taskGUIItems[EnumNumber.First].canvas).X - Canvas.GetLeft(im));
						var Y = (int)(e.GetPosition(taskGUIItems[EnumNumber.First].canvas).Y - Canvas.GetTop(im));

						var po = (Pohyb)(im.Tag);
						var xDis = (int)po.sizeReal.X / 2 - X;
						var yDis = (int)po.sizeReal.Y / 2 - Y;

						// The drag starts only within touchPointSize of the tile centre, e.g. an
						// 80-pixel tile has its centre at 40; a press at (50, 40) is 10 away,
						// which is within 18 at level 4.
						if (Math.Sqrt(xDis*xDis+yDis*yDis) <= touchPointSize)
						{
							po.move = true;
							po.from = new Point
							{
								X = Canvas.GetLeft(im),
								Y = Canvas.GetTop(im)
							};
							// Capture keeps the move and up events coming to this tile while the
							// pointer runs ahead of it, and a Z-index of 1000 draws it above the
							// other tiles.
							im.CaptureMouse();
							Panel.SetZIndex(im, 1000);
						}
					};

					image.MouseLeftButtonUp += (object sender, MouseButtonEventArgs e) =>
					{
						var im = (Image)sender;

						var o = (Pohyb)(im.Tag);

						if (o.move)
						{
							o.move = false;
							// Capture is released before the hit test so later pointer events go
							// back to normal routing.
							im.ReleaseMouseCapture();

							var px = (int)e.GetPosition(taskGUIItems[EnumNumber.First].canvas).X;
							var py = (int)e.GetPosition(taskGUIItems[EnumNumber.First].canvas).Y;

							// The pointer position, not the tile's centre or bounds, decides
							// whether the drop landed on the correct bin.
							if (o.kos.Contains(px, py))
							{
								taskGUIItems[EnumNumber.First].canvas.Children.Remove(im);
								infoItemScore.Value++;
								o.ok = true;
								// Next calls TaskOnNext, which ends the round only once every
								// picture is placed.
								TaskAction(TaskConstants.EnumTaskAction.IntNext);
							}
							else
							{
								// A miss puts the tile back where the drag began and counts one
								// mistake.
								Canvas.SetLeft(im, o.from.X);
								Canvas.SetTop(im, o.from.Y);
								infoItemMistakes.Value++;
							}
						}
					};

					image.MouseMove += (object sender, MouseEventArgs e) =>
					{
						var im = (Image)sender;
						var o = (Pohyb)im.Tag;
						if (o.move)
						{
							var px = (int)e.GetPosition(taskGUIItems[EnumNumber.First].canvas).X;
							var py = (int)e.GetPosition(taskGUIItems[EnumNumber.First].canvas).Y;

							// Keeps the tile centred under the pointer while it is dragged.
							Canvas.SetLeft(im, px - im.Width/2);
							Canvas.SetTop(im, py - im.Height/2);
						}
					};
				}
			}

			return TaskConstants.EnumTaskOnReturn.OK;
		}

		protected override TaskConstants.EnumTaskOnReturn TaskOnNext(TaskConstants.EnumTaskAction action)
		{
			// Returns OK while any tile of the round is still unplaced, and None once every tile's
			// ok flag is set.
			foreach (Image image in images)
				if (((Pohyb)image.Tag).ok == false)
					return TaskConstants.EnumTaskOnReturn.OK;

			return TaskConstants.EnumTaskOnReturn.None;
		}

		#endregion

		void LoadPictures( )
		{
			var maxPara = 5;

			// A higher level gives a smaller marker and a smaller press zone: level 4 gives 18 and
			// level 8 gives 6.
			touchPointSize = 30 - infoItemLevel.Value * 3;


			picturesUser.Clear();
			picturesTrash.Clear();
			// Each tile bitmap gets the mode's marker drawn at its centre. The bin copy is loaded
			// separately from the same file, so it stays unmarked.
			for (int i = 0; i < maxPara; i++)
			{
				picturesUser.Add(new WorkingBitmap(ResourceHelper.GetLocalFileAsBytes("0Images/LittlePictures/Colors/Vzor" + (i+1).ToString() + "ICO.png", null)) { Ident = i.ToString() });

				switch (taskType)
				{
					case EnumTaskType.MarkPoint:
						picturesUser[i].FillEllipseCentered(picturesUser[i].Width / 2, picturesUser[i].Height / 2, touchPointSize, touchPointSize, Colors.Black);
						break;
					case EnumTaskType.MarkCircle:
						picturesUser[i].DrawEllipseCentered(picturesUser[i].Width / 2, picturesUser[i].Height / 2, touchPointSize, touchPointSize, Colors.Black);
						break;
				}
				picturesTrash.Add(new WorkingBitmap(ResourceHelper.GetLocalFileAsBytes("0Images/LittlePictures/Colors/Vzor" + (i+1).ToString() + "ICO.png", null)) { Ident = i.ToString() });
			}
			// Background image drawn behind every bin icon.
			pictureTrashBack = new WorkingBitmap(ResourceHelper.GetLocalFileAsBytes("0Images/LittlePictures/Trash.png", null)) { Ident = "Trash" };
		}

		string buttonTypePoint;
		string buttonTypeCircle;

		int touchPointSize;

		System.Collections.Generic.List<WorkingBitmap> picturesUser;
		System.Collections.Generic.List<WorkingBitmap> picturesTrash;
		WorkingBitmap pictureTrashBack;
		System.Collections.Generic.List<Image> images;

		InfoItemGener infoItemMistakes;

		System.Random random;
	}

	/// <summary>
	/// Per-tile state kept in Image.Tag. move is set while dragging, kos is the target bin rect,
	/// from is the position to snap back to, sizeReal is the displayed size, and ok marks a
	/// correctly placed tile.
	/// </summary>
	public class Pohyb
	{
		public WorkingBitmap wb;
		public bool move;
		public Rect kos;
		public Point from;
		public Point sizeReal;
		public bool ok;
	}

}
