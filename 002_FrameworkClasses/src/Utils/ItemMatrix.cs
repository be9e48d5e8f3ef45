using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using XUtils.Delegates;

namespace FrameworkClasses.Utils
{
    /// <summary>
    /// Matrix of tiles [x, y] shown in a UniformGrid. A click on a tile sets SelectedX/Y and calls
    /// onAction; with Select possible and Continue returned the tile becomes the selected one.
    /// SetActiveItem selects from code. The look comes from the tile state (Activated, Selected),
    /// the colours of SetColorForBrush and the Border/Background bits of the global and local
    /// vzhled (Background shows the tile's own BackgroundBrushFront).
    /// </summary>
    public class ItemMatrix<T> : ItemMatrixBase where T : ItemOneBase, new()
    {
        EnumPieceType pieceType;
        EnuItemStatePossible statePossible;
        Dictionary<EnumColors, Brush> colors;
        GraphicsData graphicsGlobal;
        UniformGrid uniformGrid;
        bool shown;     // tiles are on a grid (ToGrig); before that only data change

        public T[,] items = new T[0, 0];
        public EnumPieceVzhled itemVzhledGlobal { get; set; } = EnumPieceVzhled.Default;
        public int Okraj { get; set; } = 10;
        public int ItemsX { get { return items.GetLength(0); } }
        public int ItemsY { get { return items.GetLength(1); } }
        public int SelectedX { get; private set; } = -1;
        public int SelectedY { get; private set; } = -1;
        public T SelectedItem { get; private set; }
        public Func<T, EnumActionNext> onAction;

        public GraphicsData GraphicsGlobal
        {
            get { return graphicsGlobal ?? (graphicsGlobal = new GraphicsData()); }
        }

        public ItemMatrix(EnumPieceType pieceType, EnuItemStatePossible statePossible)
        {
            this.pieceType = pieceType;
            this.statePossible = statePossible;
        }

        public void SetColorForBrush(EnumColors color, Brush brush)
        {
            if (colors == null) { colors = new Dictionary<EnumColors, Brush>(); }
            colors[color] = brush;
        }

        /// <summary>
        /// New tiles (cols x rows), init called for each; the selection is cleared.
        /// </summary>
        public void CreateMatrixWith(int cols, int rows, Action<T, int, int> init = null)
        {
            items = new T[Math.Max(cols, 0), Math.Max(rows, 0)];
            SelectedItem = null;
            SelectedX = SelectedY = -1;
            All((empty, x, y) =>
            {
                T item = items[x, y] = new T();
                if (item.Data == null) { item.Data = NewData(); }
                item.Data.parent = this;
                item.Data.iOneItem = item;
                item.Data.PieceType = pieceType;
            });
            if (init != null) { All(init); }
        }

        public void All(Action<T, int, int> action)
        {
            for (int y = 0; y < ItemsY; y++)
            {
                for (int x = 0; x < ItemsX; x++)
                {
                    action(items[x, y], x, y);
                }
            }
        }

        // Apart (not inlined), so the matrix rules run where no WPF type can load.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static OneItemData NewData()
        {
            return new OneItemData();
        }

        public List<T> AllItemsToList()
        {
            List<T> list = new List<T>();
            All((item, x, y) => list.Add(item));
            return list;
        }

        public void AllItemsReset()
        {
            All((item, x, y) => item.Reset());
        }

        /// <summary>
        /// Tiles for which predicate is true (all of them are visited).
        /// </summary>
        public List<T> Find(Func<T, int, int, bool> predicate)
        {
            List<T> found = new List<T>();
            All((item, x, y) => { if (predicate(item, x, y)) { found.Add(item); } });
            return found;
        }

        /// <summary>
        /// True when predicate holds for every tile; null predicate ... every tile is Ok.
        /// </summary>
        public bool TestEnd(Func<T, int, int, bool> predicate)
        {
            bool end = true;
            All((item, x, y) => end &= predicate == null ? item.Data.Ok == true : predicate(item, x, y));
            return end;
        }

        public void SetActiveItem(int x, int y)
        {
            SetActiveItem(items[x, y]);
        }

        /// <summary>
        /// Makes item the selected tile (state Selected); null clears the selection.
        /// </summary>
        public void SetActiveItem(T item)
        {
            if (SelectedItem != null) { SelectedItem.Data.ResetStatePart(EnuItemStateActual.Selected); }
            SelectedItem = item;
            SelectedX = SelectedY = -1;
            if (item == null) { return; }
            All((one, x, y) => { if (one == item) { SelectedX = x; SelectedY = y; } });
            item.Data.SetStatePart(EnuItemStateActual.Selected);
        }

        /// <summary>
        /// A click on item: nothing when no state is possible; onAction decides whether a
        /// selectable tile becomes selected.
        /// </summary>
        public void Click(T item)
        {
            if (statePossible == EnuItemStatePossible.None) { return; }
            All((one, x, y) => { if (one == item) { SelectedX = x; SelectedY = y; } });
            EnumActionNext next = onAction == null ? EnumActionNext.Continue : onAction(item);
            if (next == EnumActionNext.Continue && (statePossible & EnuItemStatePossible.Select) != 0)
            {
                SetActiveItem(item);
            }
        }

        /// <summary>
        /// Puts the tiles into grid (replacing its content) as square cells inside the margin Okraj.
        /// </summary>
        public void ToGrig(Grid grid, int width, int height)
        {
            grid.Children.Clear();
            shown = true;
            uniformGrid = new UniformGrid() { Columns = ItemsX, Rows = ItemsY, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            All((item, x, y) =>
            {
                Border border = new Border() { RenderTransformOrigin = new Point(0.5, 0.5), RenderTransform = new ScaleTransform(), Background = Brushes.Transparent };
                if (item.Data.PieceType == EnumPieceType.Image) { border.Child = new Image() { Stretch = Stretch.Uniform }; }
                else if (item.Data.PieceType == EnumPieceType.Text) { border.Child = new Viewbox() { Child = new TextBlock() }; }
                border.MouseLeftButtonDown += (sender, e) => Click(item);
                item.Data.element = border;
                uniformGrid.Children.Add(border);
                ShowOrUpdate(item.Data, EnumToChange.All);
            });
            grid.Children.Add(uniformGrid);
            SizeChanged(grid, width, height);
        }

        public void SizeChanged(Grid grid, int width, int height)
        {
            if (uniformGrid == null || ItemsX == 0 || ItemsY == 0) { return; }
            double cell = Math.Max(0, Math.Min((width - 2.0 * Okraj) / ItemsX, (height - 2.0 * Okraj) / ItemsY));
            uniformGrid.Width = cell * ItemsX;
            uniformGrid.Height = cell * ItemsY;
        }

        public override void ShowOrUpdate(OneItemData data, EnumToChange toChange)
        {
            if (shown) { Show(data); }
        }

        // Apart (not inlined), so the matrix rules run where no WPF type can load.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Show(OneItemData data)
        {
            Border border = data.element as Border;
            if (border == null) { return; }
            EnumPieceVzhled vzhled = itemVzhledGlobal | data.ItemVzhledLocal;
            bool active = (data.StateActual & EnuItemStateActual.Activated) != 0;
            bool selected = (data.StateActual & EnuItemStateActual.Selected) != 0;
            EnumColors state = active ? (selected ? EnumColors.BackgroundActiveSelect : EnumColors.BacgroundActive)
                : (selected ? EnumColors.BackgroundNormalSelect : EnumColors.BackgroundNormal);
            Brush brush;
            if ((data.ItemVzhledLocal & EnumPieceVzhled.Background) != 0 && data.GraphicsLocal.BackgroundBrushFront != null) { brush = data.GraphicsLocal.BackgroundBrushFront; }
            else if (colors != null && colors.TryGetValue(state, out brush)) { }
            else { brush = state == EnumColors.BackgroundNormal ? Brushes.Transparent : state == EnumColors.BacgroundActive ? Brushes.Gray : Brushes.LightSkyBlue; }
            border.Background = brush;
            bool hasBorder = (vzhled & EnumPieceVzhled.Border) != 0;
            border.BorderBrush = GraphicsGlobal.BorderBrush ?? Brushes.Gray;
            border.BorderThickness = !hasBorder ? new Thickness(0) : GraphicsGlobal.BorderThickness == new Thickness(0) ? new Thickness(1) : GraphicsGlobal.BorderThickness;
            border.Padding = new Thickness(GraphicsGlobal.padding);
            if (border.Child != null) { border.Child.RenderTransformOrigin = new Point(0.5, 0.5); border.Child.RenderTransform = new RotateTransform(data.rotation); }
            Image image = border.Child as Image;
            if (image != null) { image.Source = data.Bitmap; }
            TextBlock textBlock = (border.Child as Viewbox)?.Child as TextBlock;
            if (textBlock != null)
            {
                textBlock.Text = data.Text;
                textBlock.Foreground = data.GraphicsLocal.ForegroundBrush ?? GraphicsGlobal.ForegroundBrush ?? Brushes.Black;
            }
        }

        public override void ShowOrUpdateAll(EnumToChange toChange)
        {
            All((item, x, y) => ShowOrUpdate(item.Data, toChange));
        }

        /// <summary>
        /// Turns item over (to Back, or to Front from Back) and calls done at the end.
        /// </summary>
        public void Orientation(T item, EnumOrientation orientation, DelegatesUniversal.DelegateUniversalVoidToVoid done)
        {
            OrientationInternal(item, orientation, done);
        }

        public override void OrientationInternal(IOneItem iOneItem, EnumOrientation orientation, DelegatesUniversal.DelegateUniversalVoidToVoid done = null)
        {
            OneItemData data = iOneItem.Data;
            Flip(data, (orientation & EnumOrientation.NoAnimation) != 0, TimeStartZero, null, () =>
            {
                data.orientation = orientation & EnumOrientation.StateMask;
                done?.Invoke();
                data.OrientationDone?.Invoke(iOneItem);
            });
        }

        /// <summary>
        /// Flip of item after start: at90 when it stands edgewise (swap the picture there), at180
        /// when it is turned.
        /// </summary>
        public void Rotate(EnumOrientation orientation, T item, TimeSpan start, Action<T> at90, Action<T> at180)
        {
            Flip(item.Data, (orientation & EnumOrientation.NoAnimation) != 0, start, () => at90?.Invoke(item), () => at180?.Invoke(item));
        }

        void Flip(OneItemData data, bool noAnimation, TimeSpan start, Action at90, Action at180)
        {
            ScaleTransform scale = data.element?.RenderTransform as ScaleTransform;
            if (noAnimation || scale == null)
            {
                at90?.Invoke();
                at180?.Invoke();
                return;
            }
            DoubleAnimation toEdge = new DoubleAnimation(1, 0, TimeSpan.FromMilliseconds(150)) { BeginTime = start };
            toEdge.Completed += (sender, e) =>
            {
                at90?.Invoke();
                DoubleAnimation back = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(150));
                back.Completed += (s, a) => at180?.Invoke();
                scale.BeginAnimation(ScaleTransform.ScaleXProperty, back);
            };
            scale.BeginAnimation(ScaleTransform.ScaleXProperty, toEdge);
        }
    }
}
