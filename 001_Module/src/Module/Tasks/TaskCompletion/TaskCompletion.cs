/*
 * Runs a shape-completion exercise together with an editor for drawing its shapes. LoadGames reads
 * each folder under the task data path as a game and turns every XML file of point lists into an
 * object whose numbered parts record which other parts share an edge with them. The loaded games
 * go into the games collection, and GenerovatZadani takes the next one from it each round and
 * draws it on the first canvas at a scale set by the level. Holding Ctrl while pressing Edit
 * switches to the second area. There, clicks snapped to a grid build closed outlines, and
 * ClipsSave scales them into a 0–100 box and writes them as XML. Leaving edit mode reloads the
 * games and starts a new round, so newly saved shapes are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using Microsoft.Win32;
using XUtils.Collections;
using static System.Math;
using static FrameworkClasses.Common.FrameworkConstants;
using static FrameworkClasses.TaskBase.TaskConstants;
using Path = System.IO.Path;


namespace Module.Tasks.TaskCompletion
{
    /// <summary>
    /// One polygon piece of a shape, built by LoadGames from one point list of a loaded file.
    /// </summary>
    public class OnePart
    {
        /// <summary>
        /// Vertices in the saved 0–100 coordinate space; a closed outline repeats its first point
        /// at the end.
        /// </summary>
        public PointCollection points;
        /// <summary>
        /// Largest X and Y over the whole file the part came from, not over this part alone; every
        /// part of one file gets the same pair.
        /// </summary>
        public double MaxX;
        public double MaxY;
        /// <summary>
        /// 1-based key of this part in its object's patrs dictionary, so part i+1 comes from list
        /// item i.
        /// </summary>
        public int ident;
        public Rectangle rect;
        public Polyline border;
        public bool moving = false;
        public Point moveStart;
        public bool locked = false;
        /// <summary>
        /// Idents of the parts that share at least one edge with this one, filled by SetNearParts;
        /// each ident appears at most once.
        /// </summary>
        public List<int> identOthers = new List<int>();
    }
    
    /// <summary>
    /// One loaded file: all its parts keyed by ident.
    /// </summary>
    public class OneObject
    {
        public Canvas canvas;
        public Dictionary<int, OnePart> patrs { get; set; } = new Dictionary<int, OnePart>();
        public bool done = false;
    }

    public class TaskCompletionMain : TaskClassBase<TaskSetupBase, TaskParamsBase>
    {
        public const string TaskInternalName = "Completion";

        public static TaskEntry[] TaskEntries = new TaskEntry[]
        {
            new TaskEntry() {pictureName = "Tasks/Completion/01TaskButtonsPics/CompletionPic"}
        };

        /// <summary>
        /// Games available to GenerovatZadani; LoadGames replaces its Source as a whole only after
        /// every folder has been read.
        /// </summary>
        RandomCollection<OneGame> games = new RandomCollection<OneGame>(true);

        private Grid editGrid = new Grid(){ShowGridLines = true};
        private Canvas editCanvas = new Canvas() {Background = Brushes.Transparent};
        private Ellipse editPoint = new Ellipse{Fill = Brushes.Red, Width = 15, Height = 15};
        private Polyline editPolyline;
        private Polyline editPolylineToRemove;
        private List<Polyline> editPolylines = new List<Polyline>();
        private Point editPos = new Point();
        private int maxSize;
        private int zIndex = 100;
        private Random random = new Random();

        private Color[] barvy = new[]
        {
            Colors.Blue, Colors.Green, Colors.Red, Colors.Brown, Colors.Gold, Colors.Purple, Colors.Yellow,
            Colors.Magenta
        };

        /// <summary>
        /// async void, so TaskOnCreate and the Edit toggle do not wait for it, and until it
        /// finishes the previous game list stays in use. A folder that has no XML files is skipped,
        /// but a folder whose files all fail to load still yields a game with no objects.
        /// </summary>
        private async void LoadGames()
        {
            List<OneGame> gamesLoaded=new List<OneGame>();

            var games = await iFramework.ServerAppDataFiles.GetDirNames(
                GetDataPathFile(EnumDataPathType.ProgDataTask),"");
            // With no game folders at all, the method returns before Clear, so any games loaded
            // earlier are kept.
            if (games == null || games.Length == 0) return;

            foreach (var game in games)
            {
                var name = Path.GetFileNameWithoutExtension(game);

                var files = await iFramework.ServerAppDataFiles.GetFileNames(
                    GetDataPathFile(EnumDataPathType.ProgDataTask,name),"*.xml");
                if (files == null || files.Length == 0) continue;

                var oneGameNew = new OneGame() {name = game};
                foreach (var file in files)
                {
                    var data =await iFramework.ServerAppDataFiles.LoadFileAsXmlClass<XMLObjectCollection<PointCollection>>(
                        GetDataPathFile(EnumDataPathType.ProgDataTask,name),file);
                    if (data != null)
                    {
                        var oneObject = new OneObject();
                        for (int i = 0; i < data.Items.Count; i++)
                        {
                            var onePart = new OnePart()
                            {
                                points = data.Items[i],
                                ident = i+1,
                                MaxX = data.MaxX,
                                MaxY = data.MaxY
                            };
                            // Keys follow list order starting at 1, which matches the ident set
                            // just above, so patrs[p.ident] is p.
                            oneObject.patrs.Add(i+1,onePart);
                        }
                        // Has to run after every part of the object has been added, because each
                        // part is compared against all the others.
                        SetNearParts(oneObject);
                        oneGameNew.objects.Add(oneObject);
                    }
                }
                gamesLoaded.Add(oneGameNew);
                // Gives each game a reference back to this task.
                oneGameNew.taskPtr = this;
            }

            this.games.Clear();
            this.games.Source = gamesLoaded;

            // maxSize is the largest width or height of any single part across all games, in saved
            // units.
            maxSize = CheckMaxSize();
        }

        /// <summary>
        /// Visits every ordered pair of distinct parts, so FindEdge runs once for A against B and
        /// once for B against A. Each direction fills only the first part's list. The Contains test
        /// keeps the list free of duplicates.
        /// </summary>
        void SetNearParts(OneObject oneObject)
        {
            foreach (var part in oneObject.patrs.Values)
            {
                foreach (var other in oneObject.patrs.Values)
                {
                    if(part == other) continue;
                    if (FindEdge(part, other))
                    {
                        if (!part.identOthers.Contains(other.ident)) part.identOthers.Add(other.ident);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when two consecutive vertices of A, i and i+1, are also adjacent in B in
        /// either order, which means the two parts share a side. Coordinates are compared exactly,
        /// so shared vertices must hold identical values. Example: A has (0,0),(50,0) in sequence
        /// and B has (50,0),(0,0) in sequence. Then A[0] matches B[1], and A[1] matches B[0], which
        /// is j-1, so the result is true.
        /// </summary>
        private bool FindEdge(OnePart onePartA, OnePart onePartB)
        {
            // The loop stops one vertex short of the end so that points[i+1] is always valid; a
            // closed outline's last point repeats the first, so its closing side is still covered.
            for (int i = 0; i < onePartA.points.Count-1; i++)
            {
                for (int j = 0; j < onePartB.points.Count; j++)
                {
                    if (onePartA.points[i].X == onePartB.points[j].X &&
                        onePartA.points[i].Y == onePartB.points[j].Y)
                    {
                        // These bounds checks keep j-1 and j+1 inside B; no wrap-around is needed
                        // for the same closed-outline reason.
                        if (j > 0)
                        {
                            if (onePartA.points[i+1].X == onePartB.points[j-1].X &&
                                onePartA.points[i+1].Y == onePartB.points[j-1].Y)
                            {
                                return true;
                            }
                        }
                        if (j < onePartB.points.Count-1)
                        {
                            if (onePartA.points[i+1].X == onePartB.points[j+1].X &&
                                onePartA.points[i+1].Y == onePartB.points[j+1].Y)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// For each part, measures its bounding box and keeps the largest width and the largest
        /// height seen, each truncated to int, then returns the larger of the two. A part with no
        /// points leaves min at MaxValue and max at MinValue, so its negative span never wins.
        /// </summary>
        private int CheckMaxSize()
        {
            var maxX = 0;
            var maxY = 0;

            foreach (var game in games.Source)
            {
                foreach (var oneObject in game.objects)
                {
                    foreach (var part in oneObject.patrs.Values)
                    {
                        var minPX = Double.MaxValue;
                        var maxPX = Double.MinValue;
                        var minPY = Double.MaxValue;
                        var maxPY = Double.MinValue;
                        foreach (var point in part.points)
                        {
                            if(point.X<minPX)minPX=point.X;
                            if(point.X>maxPX)maxPX=point.X;
                            if(point.Y<minPY)minPY=point.Y;
                            if(point.Y>maxPY)maxPY=point.Y;
                        }
                        if(maxPX-minPX>maxX) maxX= (int)(maxPX-minPX);
                        if(maxPY-minPY>maxY) maxY= (int)(maxPY-minPY);
                    }
                }
            }

            return Max(maxX,maxY);
        }


        /// <summary>
        /// Hides the first row of the task grid, gives the third row all the space, and puts the
        /// editing grid into the Border of the second GUI item. UpdateLayout makes its actual size
        /// available for measuring.
        /// </summary>
        void ToEditMode()
        {
            editGrid.Children.Clear();
            editGrid.RowDefinitions.Clear();
            editGrid.ColumnDefinitions.Clear();

            TaskGridGlobal.RowDefinitions[0].Height = new GridLength(0);
            TaskGridGlobal.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Star);
            (taskGUIItems[EnumNumber.Second].control as Border).Child = editGrid;
            editGrid.UpdateLayout();

            // A cell is one twentieth of the smaller side. Example: a 1000×600 area gives a size
            // of 30, so 33 columns and 20 rows; star sizing then stretches them to about 30.3×30.
            var size = editGrid.ActualHeight > editGrid.ActualWidth ? editGrid.ActualWidth/20 : editGrid.ActualHeight/20;

            var columns = (int)(editGrid.ActualWidth / size);
            for (int i = 0; i < columns; i++)
            {
                editGrid.ColumnDefinitions.Add(new ColumnDefinition(){Width = new GridLength(1,GridUnitType.Star)});
            }

            var rows = (int)(editGrid.ActualHeight / size);
            for (int i = 0; i < rows; i++)
            {
                editGrid.RowDefinitions.Add(new RowDefinition(){Height = new GridLength(1,GridUnitType.Star)});
            }

            // The canvas spans every cell, so mouse positions taken against editGrid line up with
            // the cell lines drawn by ShowGridLines.
            editGrid.Children.Add(editCanvas);
            Grid.SetRowSpan(editCanvas,editGrid.RowDefinitions.Count);
            Grid.SetColumnSpan(editCanvas,editGrid.ColumnDefinitions.Count);
            // Detached first, so entering edit mode again does not fire each click and move twice.
            editCanvas.MouseMove -= EditCanvasOnMouseMove;
            editGrid.MouseLeftButtonDown -= EditCanvasOnMouseLeftButtonDown;
            editCanvas.MouseMove += EditCanvasOnMouseMove;
            editGrid.MouseLeftButtonDown += EditCanvasOnMouseLeftButtonDown;

            AllRemoveOrInit();
            EditLineStart();
        }

        /// <summary>
        /// Reverses the row heights that ToEditMode set, bringing the run canvas back; the edit
        /// grid and its handlers are left in place.
        /// </summary>
        void FromEditMode()
        {
            TaskGridGlobal.RowDefinitions[2].Height = new GridLength(0);
            TaskGridGlobal.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
        }

        /// <summary>
        /// Snaps the marker to the nearest grid crossing by adding half a cell before truncating.
        /// Example: with 40-px cells, X 55 gives (55+20)/40 = 1.875, which truncates to 1, so X
        /// becomes 40. X 65 gives 2.125, which truncates to 2, so X becomes 80.
        /// </summary>
        private void EditCanvasOnMouseMove(object sender, MouseEventArgs e)
        {
            var height = editGrid.RowDefinitions[0].ActualHeight;
            var width = editGrid.ColumnDefinitions[0].ActualWidth;

            var ptr = e.GetPosition(editGrid);
            var y = (int)((ptr.Y+height/2) / height);
            var x = (int)((ptr.X+width/2) / width);

            editPos.X = x * width;
            editPos.Y = y * height;

            
            
            Canvas.SetLeft(editPoint,editPos.X-editPoint.Width/2);
            Canvas.SetTop(editPoint,editPos.Y-editPoint.Height/2);
            
        }
        
        /// <summary>
        /// A point is added only if the click lies within 8 px of the snapped crossing, so clicks
        /// between crossings are ignored. Marking the event handled keeps the click from travelling
        /// further up the element tree.
        /// </summary>
        private void EditCanvasOnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsPointInRing(e.GetPosition(editGrid), editPos, 8))
            {
                editPolyline.Points.Add(editPos);
            }
            e.Handled = true;
            return;
        }

        /// <summary>
        /// Accepts the current outline only if it is closed, meaning its first and last points are
        /// equal. The outline then becomes a filled copy that the user can click to select.
        /// </summary>
        void ClipCreate()
        {
            if (editPolyline.Points.Count == 0 || editPolyline.Points.First() != editPolyline.Points.Last())
            {
                MessageBox.Show("Vytvářená oblast musí být uzavřena!", "!!! Chyba !!!");
                return;
            }

            var polyline = new Polyline()
            {
                Points = editPolyline.Points,
                StrokeThickness = 5,
                Stroke = Brushes.Green
            };
            // Grey shade grows by 50 per clip already stored: 0, 50, 100 and so on. In the default
            // unchecked context the byte cast keeps only the low byte, so a count of 6 gives 300,
            // which wraps to 44.
            var clipInfo = new ClipInfo()
            {
                originalPolyline = editPolyline, 
                originalBrush =
                    XUtils.Graphics.Brushes.GetSolidColorBrush(
                        Color.FromRgb((byte) (editPolylines.Count * 50),
                            (byte) (editPolylines.Count * 50),
                            (byte) (editPolylines.Count * 50)))
            };
            polyline.Fill = clipInfo.originalBrush;
            polyline.Tag = clipInfo;
            editCanvas.Children.Add(polyline);
            // Each new shape gets a higher z-index, so later clips are drawn and clicked on top of
            // earlier ones.
            Panel.SetZIndex(polyline,zIndex++);

            // Clicking a filled clip toggles it between red-selected and its own grey. Only the
            // clip selected most recently is kept as the one ClipRemove will delete.
            polyline.MouseLeftButtonDown += (s, e) =>
            {
                var poly = ((Polyline) s);
                var info = ((ClipInfo) poly.Tag);
                info.selected=!info.selected;
                if (info.selected)
                {
                    poly.Fill = Brushes.Red;
                    editPolylineToRemove = poly;
                }
                else
                {
                    poly.Fill = info.originalBrush;
                    editPolylineToRemove = null;
                }
                return;
            };

            // EditLineEnd stores the raw outline for saving and takes it off the canvas, leaving
            // only the filled copy visible; EditLineStart then begins a fresh empty outline.
            EditLineEnd();
            EditLineStart();
        }

        void EditLineEnd()
        {
            editPolylines.Add(editPolyline);
            editCanvas.Children.Remove(editPolyline);
        }

        void EditLineStart()
        {
            editPolyline = new Polyline();
            editPolyline.Stroke = Brushes.Red;
            editPolyline.StrokeThickness = 5;
            editCanvas.Children.Add(editPolyline);
            Panel.SetZIndex(editPolyline,zIndex++);
        }

        /// <summary>
        /// Clears both canvases and every stored clip, and resets z-ordering to 100. It puts the
        /// snap marker back at 10000 so it stays above every clip drawn afterwards.
        /// </summary>
        void AllRemoveOrInit()
        {
            taskGUIItems[EnumNumber.First].canvas.Children.Clear();
            editCanvas.Children.Clear();
            zIndex = 100;
            editPolylines.Clear();
            editCanvas.Children.Add(editPoint);
            Panel.SetZIndex(editPoint,10000);
            EditLineStart();
        }

        /// <summary>
        /// Undoes the last clicked point of the outline being drawn; it does nothing when the
        /// outline is empty.
        /// </summary>
        void PointRemove()
        {
            if (editPolyline.Points.Count > 0) editPolyline.Points.RemoveAt(editPolyline.Points.Count-1);
        }

        /// <summary>
        /// Removes the selected clip's stored outline from the save list and its filled copy from
        /// the canvas. This happens only when that outline is still in editPolylines.
        /// </summary>
        void ClipRemove()
        {
            if (editPolylineToRemove != null)
            {
                var clipInfo=(ClipInfo) editPolylineToRemove.Tag;
                if (editPolylines.Contains(clipInfo.originalPolyline))
                {
                    editPolylines.Remove(clipInfo.originalPolyline);
                    editCanvas.Children.Remove(editPolylineToRemove);
                    editPolylineToRemove = null;
                }
            }
        }

        /// <summary>
        /// Finds the bounding box of all stored outlines together and scales everything by its
        /// larger side, so the shape fills 0–100 along that side and keeps its proportions.
        /// Example: X 40..240 and Y 80..180 give a size of 200, and the point (140,180) becomes
        /// (50,50).
        /// </summary>
        void ClipsSave()
        {
            double minX = int.MaxValue;
            double maxX = int.MinValue;
            double minY = int.MaxValue;
            double maxY = int.MinValue;
            foreach (var polyline in this.editPolylines)
            {
                foreach (var point in polyline.Points)
                {
                    if (point.X < minX) minX = point.X;
                    if (point.X > maxX) maxX = point.X;
                    if (point.Y < minY) minY = point.Y;
                    if (point.Y > maxY) maxY = point.Y;
                }
            }

            var size = Max(maxX - minX,maxY - minY);
            
            var dataToSave = new XMLObjectCollection<PointCollection>();
            foreach (var polyline in editPolylines)
            {
                var points = new PointCollection();
                for (int i = 0; i < polyline.Points.Count; i++)
                {
                    var point = polyline.Points[i];
                    point.X -= minX;
                    point.X = point.X / size * 100;
                    point.Y -= minY;
                    point.Y = point.Y / size * 100;
                    points.Add(point);
                    // MaxX/MaxY become the largest scaled coordinates. They later reach every part
                    // as its MaxX/MaxY when LoadGames reads the file.
                    if(point.X > dataToSave.MaxX) dataToSave.MaxX = point.X;
                    if(point.Y > dataToSave.MaxY) dataToSave.MaxY = point.Y;
                }
                dataToSave.Items.Add(points);
            }

            
            // The dialog opens in the task data folder with Item00.xml already filled in.
            string fn = Path.GetFullPath(iFramework.ServerAppDataFiles.GetTotalStringPathAndFileName(
                GetDataPathFile(EnumDataPathType.ProgDataTask),"Item00.xml"));
            
            var saveFileDialog = new SaveFileDialog()
            {
                Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*", FilterIndex = 0
            };
            saveFileDialog.InitialDirectory=Path.GetDirectoryName(fn);
            saveFileDialog.FileName = Path.GetFileName(fn);            

            if (saveFileDialog.ShowDialog() == false) return;

            // Only the name of the folder chosen in the dialog is kept as the game name; the file
            // is stored under that game's folder in the task data path, under the chosen file name
            // with .xml.
            var game = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(saveFileDialog.FileName));
            var data = Path.GetFileNameWithoutExtension(saveFileDialog.FileName);
            iFramework.ServerAppDataFiles.StoreFileAsXmlClass(
                GetDataPathFile(EnumDataPathType.ProgDataTask,game),data+".xml", dataToSave);
        }
        
        /// <summary>
        /// Compares squared distance with the squared radius, so no square root is needed; a point
        /// exactly on the circle counts as inside.
        /// </summary>
        public static bool IsPointInRing(Point point, Point circleCenter, double radius)
        {
            double x = Pow(point.X - circleCenter.X, 2);
            double y = Pow(point.Y - circleCenter.Y, 2);
            if (x + y <=Pow(radius,2)) return true;
            return false;
        }

        protected override void TaskOnCreate()
        {
            TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
            TaskDescItemAdd(EnumTaskDescItem.Created, DateTime.ParseExact("2015y03m30d", "yyyy'y'MM'm'dd'd'", null));
            TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 2, 0, 0));

            InfoItemsDefault = EnumInfoItemDefault.Time
                               | EnumInfoItemDefault.TaskName
                               | EnumInfoItemDefault.Level;

            ControlButtonsSet(EnumNumber.First,
                "Start"
                ,"XXXXX"
                ,"LevelMinus"
                ,"LevelPlus"
                ,"XXXXX"
                ,"Help"
                ,"XXXXX"
                ,"Edit"
                ,"XXXXX"
                ,"Info"
                ,"XXXXX"
                ,"FullScr"
                ,"Back"
            );

            // The first GUI item is the play canvas. The second is a Border with zero height that
            // ToEditMode fills with the edit grid.
            taskGUIItems[EnumNumber.First] = new TaskGUIItem()
            {
                number = EnumNumber.First, guiItem = EnumGUIItem.Canvas
            };
            taskGUIItems[EnumNumber.Second] = new TaskGUIItem()
            {
                number = EnumNumber.Second, guiItem = EnumGUIItem.ControlUser, control = new Border(),
                height = 0
            };

            TaskInitMediaElement();

            // Not awaited, so task setup goes on while the games are still loading.
            LoadGames();
        }

        protected override void TaskOnInit()
        {
            // Levels run from 1 to 5; GenerovatZadani divides by this value, so a higher level
            // draws smaller shapes.
            infoItemLevel.Value = 1;
            infoItemLevel.ValueMax = 5;

            taskGUIItems[EnumNumber.First].canvas.Background = XUtils.Graphics.Brushes
                .GetSolidColorBrush(Colors.LightGray);
            
            (taskGUIItems[EnumNumber.Second].control as Border).Margin = new Thickness(20);
            (taskGUIItems[EnumNumber.Second].control as Border).BorderThickness = new Thickness(2);
            (taskGUIItems[EnumNumber.Second].control as Border).BorderBrush = Brushes.Black;
        }

        protected override void TaskOnClose()
        {
            TimerSpeed(300);

            Close();
        }

        enum EnumTaskMode
        {
            Run, Edit
        } 
        
        private const string buttonAllClear = "AllClear",
            buttonPointRemove = "PointRemove",
            buttonClipCreate = "ClipCreate",
            buttonClipRemove = "ClipRemove",
            buttonClipsSave = "ClipsSave";

        private bool help = false;
        
        private EnumTaskMode taskMode = EnumTaskMode.Run;
        
        /// <summary>
        /// Help toggles part colouring. Edit reacts only while Ctrl is held; without Ctrl it
        /// matches no case and does nothing. The five edit buttons are shown only in edit mode.
        /// </summary>
        protected override void TaskOnUserButton(string buttonIdent)
        {
            
            switch (buttonIdent)
            {
                case "Help":
                    help = !help;
                    Colored();
                    iFramework.ControlButtonsState(EnumControlButtonState.SelectFirst, help ? "Help" : string.Empty, "Help");
                    break;
                
                case "Edit" when (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control:
                    if (taskMode == EnumTaskMode.Run)
                    {
                        ControlButtonsSet(EnumNumber.Second,
                            buttonAllClear, "XXXXX", 
                            buttonPointRemove, "XXXXX",
                            buttonClipCreate, buttonClipRemove, "XXXXX",
                            buttonClipsSave);
                        taskMode = EnumTaskMode.Edit;
                        ToEditMode();
                    }
                    else
                    {
                        ControlButtonsSet(EnumNumber.Second);
                        taskMode = EnumTaskMode.Run;
                        FromEditMode();
                        // Reloads the games so shapes just saved are used, then asks for a new
                        // round.
                        LoadGames();
                        TaskAction(EnumTaskAction.IntNew);
                    }
                    break;

                case buttonAllClear:
                    AllRemoveOrInit();
                    break;

                case buttonPointRemove:
                    PointRemove();
                    break;
                
                case buttonClipCreate:
                    ClipCreate();
                    break;
                
                case buttonClipRemove:
                    ClipRemove();
                    break;
                
                case buttonClipsSave:
                    ClipsSave();
                    break;
            }
        }

        protected override void TaskOnCanvasMousePosition(EnumMouseAction mouseAction, Point position, EnumNumber number)
        {
            // A left click on the canvas while the task is running moves on to the next round.
            if (mouseAction == EnumMouseAction.LeftDown && TaskStateActual == EnumTaskState.Run)
            {
                TaskAction(EnumTaskAction.IntNext);
            }
        }

        protected override void TaskOnLevelChange(EnumLevelChange action)
        {
            TaskAction(EnumTaskAction.IntNew);
        }

        protected override EnumTaskOnReturn TaskOnNew(EnumTaskAction action)
        {
            Init();
            return EnumTaskOnReturn.OK;
        }

        protected override EnumTaskOnReturn TaskOnStart(EnumTaskAction action)
        {
            GenerovatZadani();
            return EnumTaskOnReturn.OK;
        }

        /// <summary>
        /// Clears the play canvas and puts the task media element back onto it, because Clear also
        /// removes that element.
        /// </summary>
        private void Init()
        {
            Close();

            taskGUIItems[EnumNumber.First].canvas.Children.Add(taskMediaElement);
        }

        private void Close()
        {
            taskGUIItems[EnumNumber.First].canvas.Children.Clear();
        }

        private OneGame oneZadaniActual;

        /// <summary>
        /// Takes the next game and draws it. size is the number of pixels per saved unit: half the
        /// smaller canvas side, divided by 100, divided by the level. Example: on an 800×600
        /// canvas, level 1 gives 3, so a 0–100 shape spans 300 px, and level 3 gives 1.
        /// </summary>
        private void GenerovatZadani()
        {
            // Updates the layout so ActualWidth and ActualHeight hold current values before size
            // is computed.
            taskGUIItems[EnumNumber.First].canvas.UpdateLayout();

            if (games.Source == null || games.Source.Count == 0) return;

            oneZadaniActual = games.Next();

            // When Next yields no game, the task name is cleared and nothing is drawn.
            if (oneZadaniActual == null)
            {
                infoItemTaskName.Value = string.Empty;
                return;
            }

            infoItemTaskName.Value = oneZadaniActual.name;
            
            var size=Math.Min(taskGUIItems[EnumNumber.First].canvas.ActualWidth, 
                      taskGUIItems[EnumNumber.First].canvas.ActualHeight)/2 
                     /100/ infoItemLevel.Value;
            oneZadaniActual.CreateObjectAll(taskGUIItems[EnumNumber.First].canvas,size);

            // Applies the current help colouring to the parts just created.
            Colored();
            
        }

        public async Task TaskObjekctComplete()
        {
            await TaskMakeSoundSync(EnumDataPathType.CommonSound, "AnoSpravne.wma", string.Empty, string.Empty);
        }
        /// <summary>
        /// async void: it waits half a second and plays the finishing sound, and only then stops
        /// the task; callers return at once.
        /// </summary>
        public async void TaskDone ()
        {
            await Task.Delay(500);
            await TaskMakeSoundSync(EnumDataPathType.CommonSound, "UlohaDokoncena.wma", string.Empty, string.Empty);
            TaskAction(EnumTaskAction.IntStop);
        }

        /// <summary>
        /// Relies on each part's rect being set when the game was drawn. The colour index advances
        /// per object, not per part, so every part of one object gets the same colour, and after
        /// the eighth object the colours repeat. Without help, every part is dark grey.
        /// </summary>
        void Colored()
        {
            if (oneZadaniActual == null) return;
            int i = 0;
            foreach (var oneObject in oneZadaniActual.objects)                    
            {
                foreach (var part in oneObject.patrs.Values)                    
                {
                    if (help)
                        part.rect.Fill = XUtils.Graphics.Brushes.GetSolidColorBrush(barvy[i]);
                    else
                        part.rect.Fill = Brushes.DarkGray;
                }
                i++;
                i %= barvy.Length;
            }
        }
    }
}
