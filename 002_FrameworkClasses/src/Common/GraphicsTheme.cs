/*
 * Loads a named set of gradient brushes from XML and hands them out by name. Each BrushSolidColor
 * entry stores start and end points and a list of RGB color stops. It builds a WPF
 * LinearGradientBrush from them the first time its Brush property is read.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml.Serialization;

namespace FrameworkClasses.Common
{
    public class GraphicsTheme
    {
        [XmlArray("GraphicsItems")]
        [XmlArrayItem("GraphicsItem", typeof(BrushSolidColor))]
        public List<BrushSolidColor> graphicsItems = new List<BrushSolidColor> { };

        public void Init()
        {
            foreach (GraphicsItemBase item in graphicsItems)
            {
                if (item.ItemType == GraphicsItemBase.EnumItemType.BrushLinearGradient)
                {
                    BrushSolidColor brush = (BrushSolidColor)item;
                }
            }
        }

        /// <summary>
        /// Returns the brush of the first item whose name matches exactly, case included, or null
        /// when none does.
        /// </summary>
        public Brush GetBrush(string name)
        {
            foreach (GraphicsItemBase item in graphicsItems)
            {
                if (name == item.name)
                {
                    return ((BrushSolidColor)item).Brush;
                }
            }
            return null;
        }
    }

    public class GraphicsItemBase
    {
        public enum EnumItemType
        {
            None,
            BrushLinearGradient
        }

        [XmlAttribute("Name")]
        public string name = string.Empty;

        [XmlAttribute("ItemType")]
        public EnumItemType ItemType = EnumItemType.BrushLinearGradient;
    }

    public class BrushSolidColor : GraphicsItemBase
    {
        /// <summary>
        /// Cache for Brush. Once the brush is built, later changes to start, end or stops no longer
        /// reach the returned brush.
        /// </summary>
        private LinearGradientBrush brush = null;

        [XmlElement("Start")]
        public BrushColorPoint start = new BrushColorPoint();
        [XmlElement("Stop")]
        public BrushColorPoint end = new BrushColorPoint();

        [XmlArray("ColorStops")]
        [XmlArrayItem("ColorStop", typeof(BrushColorStop))]
        public List<BrushColorStop> stops = new List<BrushColorStop>();

        [XmlIgnore]
        public LinearGradientBrush Brush
        {
            get
            {
                if (brush == null)
                {
                    brush = new LinearGradientBrush()
                    {
                        StartPoint = new System.Windows.Point() { X = start.x, Y = start.y },
                        EndPoint = new System.Windows.Point() { X = end.x, Y = end.y }
                    };
                    foreach (BrushColorStop stop in stops)
                    {
                        // Every stop is fully opaque since alpha is fixed at 255, and stops are
                        // added in list order. For example, r=255, g=0, b=0 at offset 0.5 puts
                        // pure red in the middle.
                        brush.GradientStops.Add(new GradientStop() { Color = Color.FromArgb(255, stop.r, stop.g, stop.b), Offset = stop.offset });
                    }
                }
                return brush;
            }
            private set
            {
                this.brush = value;
            }
        }

    }

    /// <summary>
    /// Start and end points use the default relative mapping of a LinearGradientBrush, where (0,0)
    /// is the top-left and (1,1) the bottom-right of the painted area.
    /// </summary>
    public class BrushColorPoint
    {
        [XmlAttribute]
        public double x;
        [XmlAttribute]
        public double y;
    }

    public class BrushColorStop
    {
        [XmlAttribute]
        public byte r;
        [XmlAttribute]
        public byte g;
        [XmlAttribute]
        public byte b;

        [XmlAttribute]
        public double offset;
    }
}
