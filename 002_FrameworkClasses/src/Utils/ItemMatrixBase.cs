/*
 * Holds the per-item data of a matrix of displayed items: state, text, bitmap, brushes, look,
 * orientation and rotation. Most setters in OneItemData store the value and then call
 * parent.ShowOrUpdate with the EnumToChange flags for what changed, so the owning matrix redraws
 * only that aspect. With no parent set, values are just stored. ItemMatrixBase gives empty virtual
 * hooks for that redraw and for orientation changes, so a derived matrix does the drawing.
 * ItemOneBase exposes a OneItemData as an IOneItem and forwards Reset to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace FrameworkClasses.Utils
{
    /// <summary>
    /// Border and brush settings kept per item through OneItemData.GraphicsLocal.
    /// </summary>
    public class GraphicsData
    {
        public Brush BorderBrush;
        public Thickness BorderThickness;
        public CornerRadius BorderCornerRadius;
        public Brush BackgroundBrushNormal;
        public Brush BackgroundBrushFront;
        public Brush BackgroundBrushBack;
        public Brush ForegroundBrush;
        public int padding;
    }

    public class OneItemData
    {
        EnuItemStateActual stateActual;
        public EnuItemStateActual StateActual
        {
            get
            {
                return stateActual;
            }
            set
            {
                stateActual = value;
                parent?.ShowOrUpdate(this, EnumToChange.State);
            }
        }

        /// <summary>
        /// ORs the flag in through the property, so the parent is notified, e.g. Normal combined
        /// with a select flag.
        /// </summary>
        public void SetStatePart(EnuItemStateActual statePart)
        {
            StateActual |= statePart;
        }
        public void ResetStatePart(EnuItemStateActual statePart)
        {
            // Subtracts only when every bit of statePart is set; with state 0b110 and part 0b010
            // the result is 0b100, while part 0b001 is skipped, since subtracting it would give
            // 0b101 and damage other bits.
            if ((stateActual & statePart) == statePart)
            {
                StateActual -= statePart; //vyresetuj napr. select
            }
        }
        public ItemMatrixBase parent;
        public IOneItem iOneItem;
        public FrameworkElement element;
        public EnumPieceType PieceType { get; set; } = EnumPieceType.None;
        public GraphicsData GraphicsLocal { get; set; } = new GraphicsData();
        /// <summary>
        /// Notifies only when both element and parent exist, and asks for border, background and
        /// text style together.
        /// </summary>
        public EnumPieceVzhled ItemVzhledLocal
        {
            get => itemVzhledLocal;
            set {
                itemVzhledLocal = value;
                if (element != null && parent != null)
                {
                    parent.ShowOrUpdate(this, EnumToChange.Border | EnumToChange.Background | EnumToChange.TextStyle);
                }
            }
        }
        EnumPieceVzhled itemVzhledLocal = EnumPieceVzhled.Default;

        public EnumOrientation orientation = EnumOrientation.Front;
        public XUtils.Delegates.DelegatesUniversal.DelegateUniversalObjectToVoid OrientationDone;
        /// <summary>
        /// Leaves the orientation field unchanged itself and hands the request to
        /// parent.OrientationInternal with iOneItem; without element or parent nothing happens and
        /// done is never called.
        /// </summary>
        public void SetOrientation(EnumOrientation orientationIn, XUtils.Delegates.DelegatesUniversal.DelegateUniversalVoidToVoid done = null)
        {
            if (element != null && parent != null)
            {
                parent.OrientationInternal(iOneItem, orientationIn, done);
            }
        }
        public int rotation = 0;

        /// <summary>
        /// Write-only; callers read the public rotation field instead.
        /// </summary>
        public int Rotation
        {
            set
            {
                rotation = value;
                parent?.ShowOrUpdate(this, EnumToChange.Rotation);
            }
        }

        protected string text = string.Empty;
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
                parent?.ShowOrUpdate(this, EnumToChange.Text);
            }
        }

        protected System.Windows.Media.Imaging.WriteableBitmap bitmap;
        public System.Windows.Media.Imaging.WriteableBitmap Bitmap
        {
            get
            {
                return bitmap;
            }
            set
            {
                bitmap = value;
                parent?.ShowOrUpdate(this, EnumToChange.Bitmap);
            }
        }

        public System.Windows.Media.Brush BackgroundBrush
        {
            set
            {
                parent?.ShowOrUpdate(this, EnumToChange.Background);
            }
        }
        public System.Windows.Media.Brush BackgroundBrushFront
        {
            get
            {
                return GraphicsLocal.BackgroundBrushFront;
            }
            set
            {
                GraphicsLocal.BackgroundBrushFront = value;
                parent?.ShowOrUpdate(this, EnumToChange.Background);
            }
        }
        public System.Windows.Media.Brush BackgroundBrushBack
        {
            get
            {
                return GraphicsLocal.BackgroundBrushBack;
            }
            set
            {
                GraphicsLocal.BackgroundBrushBack = value;
                parent?.ShowOrUpdate(this, EnumToChange.Background);
            }
        }

        public System.Windows.Media.Brush ForegroundBrush
        {
            get
            {
                return GraphicsLocal.ForegroundBrush;
            }
            set
            {
                GraphicsLocal.ForegroundBrush = value;
                parent?.ShowOrUpdate(this, EnumToChange.Foreground);
            }
        }

        public string TtoolTipText { get; set; }
        public int Ident { get; set; }
        public bool? Ok { get; set; }
        /// <summary>
        /// Text, Bitmap and StateActual go through their properties and each sends its own update;
        /// the other fields are set directly with no notification, and the final All update redraws
        /// everything. The look becomes None rather than its initial Default, and Ident becomes -1.
        /// </summary>
        public virtual void Reset()
        {
            Text = string.Empty;
            Bitmap = null;
            StateActual = EnuItemStateActual.Normal;
            orientation = EnumOrientation.Front;
            itemVzhledLocal = EnumPieceVzhled.None;
            rotation = 0;
            GraphicsLocal.ForegroundBrush = null;
            Ok = null;
            Ident = -1;
            parent?.ShowOrUpdate(this, EnumToChange.All);
        }
    }
    public class ItemOneBase : IOneItem
    {

        public OneItemData Data { get; set; }
        /// <summary>
        /// Data must be set before this is called.
        /// </summary>
        public virtual void Reset()
        {
            Data.Reset();
        }
    }
    /// <summary>
    /// Base for matrices; ShowOrUpdate, ShowOrUpdateAll and OrientationInternal do nothing here and
    /// are meant to be overridden.
    /// </summary>
    public class ItemMatrixBase
    {
        public static TimeSpan TimeStartZero = TimeSpan.FromMilliseconds(0);
        public static TimeSpan TimeStepZero = TimeSpan.FromMilliseconds(0);

        public virtual void ShowOrUpdate(OneItemData oneItemData, EnumToChange toChange)
        { }

        public virtual void ShowOrUpdateAll(EnumToChange toChange)
        {
        }

        /// <summary>
        /// The base version ignores done, so a caller waiting on it is never called back.
        /// </summary>
        public virtual void OrientationInternal(IOneItem iOneItem, EnumOrientation orientation, XUtils.Delegates.DelegatesUniversal.DelegateUniversalVoidToVoid done = null)
        { }
    }
}
