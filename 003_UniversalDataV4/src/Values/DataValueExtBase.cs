using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UniversalDataV4.Convert;
using static UniversalDataV4.Constants.ConstantTypes;
using static UniversalDataV4.Convert.DataConvert;

namespace UniversalDataV4.Values
{
    /// <summary>
    /// Root of every value: name, time, type code and the named parts (<see cref="Convernfo"/>) its text forms go through.
    /// The known types let XmlSerializer write and read any value through this base.
    /// </summary>
    [XmlInclude(typeof(DataValuePrimitiveBool)), XmlInclude(typeof(DataValuePrimitiveByte)), XmlInclude(typeof(DataValuePrimitiveInt32)), XmlInclude(typeof(DataValuePrimitiveInt64))]
    [XmlInclude(typeof(DataValuePrimitiveDouble)), XmlInclude(typeof(DataValuePrimitiveString)), XmlInclude(typeof(DataValuePrimitivePercents)), XmlInclude(typeof(DataValuePrimitiveInt8))]
    [XmlInclude(typeof(DataValuePrimitiveInt16)), XmlInclude(typeof(DataValuePrimitiveUInt16)), XmlInclude(typeof(DataValuePrimitiveUInt32)), XmlInclude(typeof(DataValuePrimitiveUInt64))]
    [XmlInclude(typeof(DataValuePrimitiveSingle)), XmlInclude(typeof(DataValueEnum)), XmlInclude(typeof(DataValuePoint2DSingle))]
    [XmlInclude(typeof(DataValuePoint3DBool)), XmlInclude(typeof(DataValuePoint3DByte)), XmlInclude(typeof(DataValuePoint3DInt32)), XmlInclude(typeof(DataValuePoint3DInt64))]
    [XmlInclude(typeof(DataValuePoint3DDouble)), XmlInclude(typeof(DataValuePoint3DString)), XmlInclude(typeof(DataValuePoint3DInt8)), XmlInclude(typeof(DataValuePoint3DInt16))]
    [XmlInclude(typeof(DataValuePoint3DUInt16)), XmlInclude(typeof(DataValuePoint3DUInt32)), XmlInclude(typeof(DataValuePoint3DUInt64)), XmlInclude(typeof(DataValuePoint3DSingle))]
    [XmlInclude(typeof(DataValueListString)), XmlInclude(typeof(DataValueMatrix2DBool)), XmlInclude(typeof(DataValueMatrix2DString))]
    [XmlInclude(typeof(ValuesOthers.DataValueVersion)), XmlInclude(typeof(ValuesOthers.DataValueDateTime)), XmlInclude(typeof(ValuesOthers.DataValueTimeSpan))]
    [XmlInclude(typeof(ValuesItems.DataValueItemsNumberExtTimeSpan)), XmlInclude(typeof(ValuesItems.DataValueItemsNumberPoint3DDouble))]
    [XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPrimitiveBool)), XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPrimitiveByte)), XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPrimitiveInt32))]
    [XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPrimitiveInt64)), XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPrimitiveDouble)), XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPrimitiveString))]
    [XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPoint2DBool)), XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPoint2DByte)), XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPoint2DInt32))]
    [XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPoint2DInt64)), XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPoint2DDouble)), XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPoint2DString))]
    [XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPoint3DBool)), XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPoint3DByte)), XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPoint3DInt32))]
    [XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPoint3DInt64)), XmlInclude(typeof(ValuesItems.DataValueItemsTimeSpanPoint3DDouble))]
    [XmlInclude(typeof(InfGroups.InfoGroup)), XmlInclude(typeof(ValuesInfos.DataValueInfoHighBase)), XmlInclude(typeof(ValuesInfos.DataValueInfoPatient))]
    [XmlInclude(typeof(ValuesInfos.DataValueInfoVisit)), XmlInclude(typeof(ValuesInfos.DataValueInfoMeasure)), XmlInclude(typeof(ValuesInfos.DataValueInfoDevice))]
    [XmlInclude(typeof(ValuesInfos.DataValueInfoSet)), XmlInclude(typeof(ValuesInfos.DataValueInfoList))]
    public abstract class DataValueExtBase
    {
        /// <summary>
        /// Set by the Value(s) setters
        /// </summary>
        protected bool change;
        /// <summary>
        /// Named parts of the value, built by <see cref="InitExt"/>
        /// </summary>
        protected Convernfo[] converInfos = new Convernfo[0];
        protected EnumDataValueType dataValueType;
        protected string userIdent;
        string name = string.Empty;
        DateTime dateTime;

        public DataValueExtBase() { InitExt(); }

        public DataValueExtBase(EnumDataValueType dataValueType) : this(dataValueType, string.Empty) { }

        public DataValueExtBase(EnumDataValueType dataValueType, string name)
        {
            this.dataValueType = dataValueType;
            this.name = name;
            InitExt();
        }

        /// <summary>
        /// Builds <see cref="converInfos"/>; values with parts override it
        /// </summary>
        protected virtual void InitExt() { }

        [XmlAttribute("Name")]
        public string Name { get => name; set => name = value; }

        [XmlIgnore]
        public DateTime DateTime { get => dateTime; set => dateTime = value; }

        [XmlAttribute("DateTime")]
        public DateTime DateTimeXML { get => dateTime; set => dateTime = value; }

        /// <summary>
        /// The value has a time (XmlSerializer writes DateTimeXML only then)
        /// </summary>
        [XmlIgnore]
        public bool DateTimeXMLSpecified { get => dateTime != DateTime.MinValue; set { } }

        [XmlIgnore]
        public EnumDataValueType DataValueType => dataValueType;

        [XmlIgnore]
        public EnumDataValueType DataType => dataValueType;

        [XmlIgnore]
        public string UserIdent { get => userIdent; set => userIdent = value; }

        [XmlIgnore]
        public bool IsInfoItem => this is ValuesInfos.DataValueInfoHighBase;

        /// <summary>
        /// Any object of the user (not stored)
        /// </summary>
        [XmlIgnore]
        public object Tag { get; set; }

        /// <summary>
        /// Copies the shared fields into the target
        /// </summary>
        public virtual void CopyTo(DataValueExtBase target)
        {
            target.name = name;
            target.dateTime = dateTime;
            target.dataValueType = dataValueType;
            target.userIdent = userIdent;
        }

        /// <summary>
        /// New instance of the same class with the fields copied by <see cref="CopyTo"/>
        /// </summary>
        public virtual DataValueExtBase Clone()
        {
            DataValueExtBase value = (DataValueExtBase)Activator.CreateInstance(GetType());
            CopyTo(value);
            return value;
        }

        /// <summary>
        /// Value as a number; NaN when the value has none
        /// </summary>
        public virtual double ValueAsDouble() => double.NaN;

        public virtual double ValueAsDouble(int index) => ValueAsDouble();

        /// <summary>
        /// Text of the named part
        /// </summary>
        public bool ValueToString(string name, out string text, EnumStringFormat format)
        {
            Convernfo info = converInfos.FirstOrDefault(c => c.nameValue == name);
            text = info == null ? null : DataConvert.ToString(info.delegateGetValue(), info.type, format);
            return info != null;
        }

        /// <summary>
        /// Sets the named part from its text
        /// </summary>
        public bool ValueFromString(string name, string text, EnumStringFormat format)
        {
            Convernfo info = converInfos.FirstOrDefault(c => c.nameValue == name);
            if (info == null || text == null) return false;
            info.delegateSetValue(DataConvert.FromString(text, info.type, format));
            return true;
        }

        /// <summary>
        /// Text of all parts; NotNull gives an empty text for missing parts
        /// </summary>
        public string ToString(EnumOutType outType, EnumStringFormat format)
        {
            return string.Join("; ", converInfos.Select(c => DataConvert.ToString(c.delegateGetValue(), c.type, format) ?? string.Empty));
        }

        public override string ToString() => ToString(EnumOutType.NotNull, EnumStringFormat.XmlSmall);
    }

    /// <summary>
    /// Base of the items of the item collections
    /// </summary>
    [XmlInclude(typeof(ValuesItems.ItemNumberExtTimeSpan)), XmlInclude(typeof(ValuesItems.ItemNumberPoint3DDouble))]
    [XmlInclude(typeof(ValuesItems.ItemTimeSpanPrimitiveBool)), XmlInclude(typeof(ValuesItems.ItemTimeSpanPrimitiveByte)), XmlInclude(typeof(ValuesItems.ItemTimeSpanPrimitiveInt32))]
    [XmlInclude(typeof(ValuesItems.ItemTimeSpanPrimitiveInt64)), XmlInclude(typeof(ValuesItems.ItemTimeSpanPrimitiveDouble)), XmlInclude(typeof(ValuesItems.ItemTimeSpanPrimitiveString))]
    [XmlInclude(typeof(ValuesItems.ItemTimeSpanPoint2DBool)), XmlInclude(typeof(ValuesItems.ItemTimeSpanPoint2DByte)), XmlInclude(typeof(ValuesItems.ItemTimeSpanPoint2DInt32))]
    [XmlInclude(typeof(ValuesItems.ItemTimeSpanPoint2DInt64)), XmlInclude(typeof(ValuesItems.ItemTimeSpanPoint2DDouble)), XmlInclude(typeof(ValuesItems.ItemTimeSpanPoint2DString))]
    [XmlInclude(typeof(ValuesItems.ItemTimeSpanPoint3DBool)), XmlInclude(typeof(ValuesItems.ItemTimeSpanPoint3DByte)), XmlInclude(typeof(ValuesItems.ItemTimeSpanPoint3DInt32))]
    [XmlInclude(typeof(ValuesItems.ItemTimeSpanPoint3DInt64)), XmlInclude(typeof(ValuesItems.ItemTimeSpanPoint3DDouble))]
    public abstract class ItemAnyValueBase
    {
        /// <summary>
        /// Copy of the item
        /// </summary>
        public virtual ItemAnyValueBase Clone() => (ItemAnyValueBase)MemberwiseClone();
    }

    /// <summary>
    /// Value made of other values
    /// </summary>
    public abstract class DataValueHighBase : DataValueExtBase
    {
        public DataValueHighBase() { }

        public DataValueHighBase(EnumDataValueType dataValueType, string name) : base(dataValueType, name) { }

        /// <summary>
        /// The values it is made of
        /// </summary>
        [XmlIgnore]
        public abstract IEnumerable<DataValueExtBase> ItemsAllBase { get; }
    }

    /// <summary>
    /// Value holding a list of values of one kind
    /// </summary>
    public abstract class DataValueListBase : DataValueExtBase
    {
        public DataValueListBase() { }

        public DataValueListBase(EnumDataValueType valueType, string name) : base(EnumDataValueType.Lst | valueType, name) { }

        [XmlIgnore]
        public abstract int ValueCount { get; }

        /// <summary>
        /// Text of the value at the index; false outside the list
        /// </summary>
        public abstract bool ValueToString(int index, out string text, EnumStringFormat format);
    }

    /// <summary>
    /// List of texts
    /// </summary>
    public class DataValueListString : DataValueListBase
    {
        public DataValueListString() : this(string.Empty, new string[0]) { }

        public DataValueListString(string name, string[] values) : base(EnumDataValueType.Str, name) { Values.AddRange(values); }

        [XmlElement("V")]
        public List<string> Values { get; set; } = new List<string>();

        public override int ValueCount => Values.Count;

        public override bool ValueToString(int index, out string text, EnumStringFormat format)
        {
            text = index >= 0 && index < Values.Count ? Values[index] : null;
            return text != null;
        }

        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);
            ((DataValueListString)target).Values = new List<string>(Values);
        }

        public override string ToString() => string.Join(", ", Values);
    }

    /// <summary>
    /// Values kept in order and found by name
    /// </summary>
    public class DataValueCollection<T> : IEnumerable<T> where T : DataValueExtBase
    {
        readonly List<T> items = new List<T>();

        public int Count => items.Count;

        public T this[int index] => items[index];

        public IEnumerable<T> All => items;

        public void Add(T item) => items.Add(item);

        /// <summary>
        /// New value of the name added at the end
        /// </summary>
        public TT Add<TT>(string name) where TT : T, new()
        {
            TT item = new TT() { Name = name };
            items.Add(item);
            return item;
        }

        /// <summary>
        /// First value of the name, null when there is none or it is of another class
        /// </summary>
        public TT Get<TT>(string name) where TT : T => items.FirstOrDefault(i => i.Name == name) as TT;

        public TT GetOrCreate<TT>(string name) where TT : T, new() => Get<TT>(name) ?? Add<TT>(name);

        public bool Remove(T item) => items.Remove(item);

        /// <summary>
        /// Adds clones of all values to the target
        /// </summary>
        public void CopyTo(DataValueCollection<T> target)
        {
            foreach (T item in items) target.Add((T)item.Clone());
        }

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}
