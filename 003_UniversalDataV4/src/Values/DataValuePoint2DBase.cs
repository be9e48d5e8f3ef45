/*
 * Holds a named point with two coordinates of one type, kept in two fields and reached in three
 * ways: typed properties, the named parts Vx and Vy used for text conversion, and XML attributes
 * that go through those parts. InitExt runs from the base constructor and builds the part table.
 * The table's delegates capture this instance's fields, so text reads and writes change the same
 * fields as the typed properties.
 */
using System.Xml.Serialization;
using UniversalDataV4.Convert;
using static UniversalDataV4.Constants.ConstantTypes;
using static UniversalDataV4.Convert.DataConvert;

namespace UniversalDataV4.Values
{
    /// <summary>
    /// Base of the points in two dimensions
    /// </summary>
    public abstract class DataValuePoint2DBase : DataValueExtBase
    {
        public DataValuePoint2DBase() { }

        /// <summary>
        /// The type code is the point flag joined with the coordinate type by a bitwise OR.
        /// </summary>
        public DataValuePoint2DBase(EnumDataValueType valueType, string name) : base(EnumDataValueType.Pnt2D | valueType, name) { }
    }

    /// <summary>
    /// Point in two dimensions with coordinates of type T; XML attributes Vx, Vy
    /// </summary>
    public abstract class DataValuePoint2DBase<T> : DataValuePoint2DBase
    {
        protected T valueX;
        protected T valueY;

        public DataValuePoint2DBase(EnumDataValueType valueType, string name, T valueX, T valueY) : base(valueType, name)
        {
            this.valueX = valueX; this.valueY = valueY;
        }

        /// <summary>
        /// Copies name, time, type code, user ident and both coordinates from the source into the
        /// new point.
        /// </summary>
        public DataValuePoint2DBase(DataValuePoint2DBase<T> source) => source.CopyTo(this);

        protected override void InitExt()
        {
            converInfos = new Convernfo[] {
                new Convernfo() {dataType = Convernfo.EnumValueType.Value, nameValue = "Vx", type = typeof(T), delegateGetValue = delegate() { return (object)valueX; }, delegateSetValue = delegate(object valueObj) { valueX = (T)valueObj; }},
                new Convernfo() {dataType = Convernfo.EnumValueType.Value, nameValue = "Vy", type = typeof(T), delegateGetValue = delegate() { return (object)valueY; }, delegateSetValue = delegate(object valueObj) { valueY = (T)valueObj; }}
            };
        }

        [XmlIgnore]
        public T ValueX { get => valueX; set => valueX = value; }

        [XmlIgnore]
        public T ValueY { get => valueY; set => valueY = value; }

        [XmlAttribute("Vx")]
        public string ValueXXml
        {
            // The Vx part always exists here, so the text of the coordinate is returned.
            get { ValueToString("Vx", out string ret, EnumStringFormat.XmlSmall); return ret; }
            // A null text leaves the coordinate unchanged.
            set => ValueFromString("Vx", value, EnumStringFormat.XmlSmall);
        }

        [XmlAttribute("Vy")]
        public string ValueYXml
        {
            get { ValueToString("Vy", out string ret, EnumStringFormat.XmlSmall); return ret; }
            set => ValueFromString("Vy", value, EnumStringFormat.XmlSmall);
        }

        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);
            DataValuePoint2DBase<T> dst = (DataValuePoint2DBase<T>)target;
            dst.valueX = valueX; dst.valueY = valueY;
        }

        /// <summary>
        /// Index 0 gives X and 1 gives Y. Any other index gives double.MaxValue, not the NaN of the
        /// base class. A bool true converts to 1.
        /// </summary>
        public override double ValueAsDouble(int index)
        {
            switch (index)
            {
                case 0: return System.Convert.ToDouble(valueX);
                case 1: return System.Convert.ToDouble(valueY);
                default: return double.MaxValue;
            }
        }
    }
}
