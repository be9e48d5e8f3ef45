/*
 * Stores series of items, such as timed values, points or time spans, inside a value, and makes
 * them writable to XML and copyable through a common base. The base reports no items, ignores
 * assignment and throws on AddValue; a derived collection overrides these against its own typed
 * list. XML goes through ItemsXml, which reads and writes ValuesBase, so a class that does not
 * override ValuesBase writes no items and drops those it reads. Timed items keep a TimeSpan but
 * write it as ticks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UniversalDataV4.Values;
using static UniversalDataV4.Constants.ConstantTypes;

namespace UniversalDataV4.ValuesItems
{
    /// <summary>
    /// Base of the item collections. The derived classes keep the items in their own lists (not written to XML);
    /// here they are written and read through <see cref="ValuesBase"/> and copied by <see cref="CopyTo"/>.
    /// </summary>
    public class DataValueItemsAnyValueBase : DataValueExtBase
    {
        public DataValueItemsAnyValueBase(EnumDataValueType valueType) : base(valueType) { }

        public DataValueItemsAnyValueBase(EnumDataValueType valueType, string name) : base(valueType, name) { }

        [XmlIgnore]
        public virtual int ValueCount => 0;

        [XmlIgnore]
        public virtual ItemAnyValueBase[] ValuesBase { get => new ItemAnyValueBase[0]; set { } }

        /// <summary>
        /// The base reports no item with false and null; the Point3D override returns true and lets
        /// List throw ArgumentOutOfRangeException for an index outside 0 to Count-1.
        /// </summary>
        public virtual bool ValueToBase(int index, out ItemAnyValueBase data)
        {
            data = null;
            return false;
        }

        /// <summary>
        /// Throws NotSupportedException carrying the runtime type's name unless a derived class
        /// overrides it.
        /// </summary>
        public virtual void AddValue(ItemAnyValueBase item) => throw new NotSupportedException(GetType().Name);

        /// <summary>
        /// The items in XML
        /// </summary>
        [XmlArray("Items")]
        public ItemAnyValueBase[] ItemsXml { get => ValuesBase; set => ValuesBase = value; }

        public override void CopyTo(DataValueExtBase target)
        {
            // Each item goes through its Clone into a new array that replaces the target's items
            // via ValuesBase; the cast throws when target is not an item collection.
            base.CopyTo(target);
            ((DataValueItemsAnyValueBase)target).ValuesBase = ValuesBase.Select(v => v.Clone()).ToArray();
        }

        /// <summary>
        /// Shows the item count, e.g. "0" for the base class.
        /// </summary>
        public override string ToString() => ValueCount.ToString();
    }

    /// <summary>
    /// Base of the collections of numbers
    /// </summary>
    public class DataValueItemsNumberValueBase : DataValueItemsAnyValueBase
    {
        public DataValueItemsNumberValueBase(EnumDataValueType valueType) : base(valueType) { }

        public DataValueItemsNumberValueBase(EnumDataValueType valueType, string name) : base(valueType, name) { }
    }

    /// <summary>
    /// Collection of points in three dimensions (double)
    /// </summary>
    public class DataValueItemsNumberPoint3DDouble : DataValueItemsNumberValueBase
    {
        /// <summary>
        /// Only the Values setter raises the inherited change flag; assignment through ValuesBase,
        /// used by XML reading and CopyTo, does not.
        /// </summary>
        protected List<ItemNumberPoint3DDouble> values = new List<ItemNumberPoint3DDouble>();

        public DataValueItemsNumberPoint3DDouble() : base(EnumDataValueType.ItmsNumPnt3D | EnumDataValueType.Dbl) { }

        public DataValueItemsNumberPoint3DDouble(string name) : base(EnumDataValueType.ItmsNumPnt3D | EnumDataValueType.Dbl, name) { }

        [XmlIgnore]
        public List<ItemNumberPoint3DDouble> Values { get => values; set { values = value; change = true; } }

        public override int ValueCount => values.Count;
        [XmlIgnore]
        public override ItemAnyValueBase[] ValuesBase { get => values.ToArray(); set => values = value.Cast<ItemNumberPoint3DDouble>().ToList(); }
        public override bool ValueToBase(int index, out ItemAnyValueBase data)
        {
            data = values[index];
            return true;
        }
        public override void AddValue(ItemAnyValueBase item) => values.Add((ItemNumberPoint3DDouble)item);
    }

    #region Items
    /// <summary>
    /// Base of the number items
    /// </summary>
    public abstract class ItemNumberExtBase : ItemAnyValueBase { }

    /// <summary>
    /// Operating time
    /// </summary>
    public class ItemNumberExtTimeSpan : ItemNumberExtBase
    {
        [XmlIgnore]
        public TimeSpan value;

        [XmlAttribute("V")]
        public long ValueXml { get => value.Ticks; set => this.value = new TimeSpan(value); }
    }

    /// <summary>
    /// Point in three dimensions (double)
    /// </summary>
    public class ItemNumberPoint3DDouble : ItemNumberExtBase
    {
        [XmlAttribute("Vx")] public double valueX;
        [XmlAttribute("Vy")] public double valueY;
        [XmlAttribute("Vz")] public double valueZ;
    }

    /// <summary>
    /// Base of the items with a time (XML attribute T, in ticks)
    /// </summary>
    public abstract class ItemTimeSpanValueBase : ItemAnyValueBase
    {
        [XmlIgnore]
        public TimeSpan time;

        [XmlAttribute("T")]
        public long TimeXml { get => time.Ticks; set => time = new TimeSpan(value); }

        /// <summary>
        /// Joins the time formatted by DataConvert with the item's own text, e.g. the time text
        /// followed by ": 3; 4" for a 2D point (3, 4).
        /// </summary>
        public string ToString(Convert.DataConvert.EnumOutType outType, Convert.DataConvert.EnumStringFormat format)
            => Convert.DataConvert.ToString(time, typeof(TimeSpan), format) + ": " + ToString();
    }

    public abstract class ItemTimeSpanPrimitiveBase : ItemTimeSpanValueBase { }

    public abstract class ItemTimeSpanPrimitiveBase<T> : ItemTimeSpanPrimitiveBase
    {
        [XmlAttribute("V")] public T value;

        /// <summary>
        /// The null-conditional makes a string item without a value give null instead of throwing.
        /// </summary>
        public override string ToString() => value?.ToString();
    }

    public class ItemTimeSpanPrimitiveBool : ItemTimeSpanPrimitiveBase<bool> { }

    public class ItemTimeSpanPrimitiveByte : ItemTimeSpanPrimitiveBase<byte> { }

    public class ItemTimeSpanPrimitiveInt32 : ItemTimeSpanPrimitiveBase<int>
    {
        public ItemTimeSpanPrimitiveInt32() { }
        public ItemTimeSpanPrimitiveInt32(int value, TimeSpan time) { this.value = value; this.time = time; }
    }

    public class ItemTimeSpanPrimitiveInt64 : ItemTimeSpanPrimitiveBase<long> { }

    public class ItemTimeSpanPrimitiveDouble : ItemTimeSpanPrimitiveBase<double> { }

    public class ItemTimeSpanPrimitiveString : ItemTimeSpanPrimitiveBase<string> { }

    public abstract class ItemTimeSpanPoint2DBase : ItemTimeSpanValueBase { }

    public abstract class ItemTimeSpanPoint2DBase<T> : ItemTimeSpanPoint2DBase
    {
        [XmlAttribute("Vx")] public T valueX;
        [XmlAttribute("Vy")] public T valueY;

        /// <summary>
        /// Values are joined with "; ", e.g. x 3 and y 4 give "3; 4".
        /// </summary>
        public override string ToString() => valueX + "; " + valueY;
    }

    public class ItemTimeSpanPoint2DBool : ItemTimeSpanPoint2DBase<bool> { }

    public class ItemTimeSpanPoint2DByte : ItemTimeSpanPoint2DBase<byte> { }

    public class ItemTimeSpanPoint2DInt32 : ItemTimeSpanPoint2DBase<int>
    {
        public ItemTimeSpanPoint2DInt32() { }
        public ItemTimeSpanPoint2DInt32(int x, int y, TimeSpan time) { valueX = x; valueY = y; this.time = time; }
    }

    public class ItemTimeSpanPoint2DInt64 : ItemTimeSpanPoint2DBase<long> { }

    public class ItemTimeSpanPoint2DDouble : ItemTimeSpanPoint2DBase<double> { }

    public class ItemTimeSpanPoint2DString : ItemTimeSpanPoint2DBase<string> { }

    public abstract class ItemTimeSpanPoint3DBase : ItemTimeSpanValueBase { }

    public abstract class ItemTimeSpanPoint3DBase<T> : ItemTimeSpanPoint3DBase
    {
        [XmlAttribute("Vx")] public T valueX;
        [XmlAttribute("Vy")] public T valueY;
        [XmlAttribute("Vz")] public T valueZ;

        public override string ToString() => valueX + "; " + valueY + "; " + valueZ;
    }

    public class ItemTimeSpanPoint3DBool : ItemTimeSpanPoint3DBase<bool> { }

    public class ItemTimeSpanPoint3DByte : ItemTimeSpanPoint3DBase<byte> { }

    public class ItemTimeSpanPoint3DInt32 : ItemTimeSpanPoint3DBase<int> { }

    public class ItemTimeSpanPoint3DInt64 : ItemTimeSpanPoint3DBase<long> { }

    public class ItemTimeSpanPoint3DDouble : ItemTimeSpanPoint3DBase<double> { }
    #endregion
}
