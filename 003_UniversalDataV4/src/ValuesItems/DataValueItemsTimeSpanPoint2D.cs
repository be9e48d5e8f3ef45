using System;
using System.Collections.Generic;
using System.Linq;
using static UniversalDataV4.Constants.ConstantTypes;
using UniversalDataV4.Values;

namespace UniversalDataV4.ValuesItems
{
    #region BASE

    /// <summary>
    /// Adds the ItmsTmsPnt2D category flag to the element kind for every 2D time-span collection.
    /// </summary>
    public class DataValueItemsTimeSpanPoint2DBase : DataValueItemsTimeSpanValueBase
    {
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        public DataValueItemsTimeSpanPoint2DBase(EnumDataValueType valueType) : base(EnumDataValueType.ItmsTmsPnt2D | valueType)
        { }
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        /// <param name="name">Value name</param>
        public DataValueItemsTimeSpanPoint2DBase(EnumDataValueType valueType, string name) : base(EnumDataValueType.ItmsTmsPnt2D | valueType, name)
        { }
    }

    /// <summary>
    /// Предок класса, хранящего коллекцию значений, не имеющих отношения к Universe4D (TimeSpan суток, часов, минут, секунд)
    /// </summary>
    /// <typeparam name="T">Тип элемента</typeparam>
    public class DataValueItemsTimeSpanPoint2DGener<T> : DataValueItemsTimeSpanPoint2DBase
        where T : ItemTimeSpanPoint2DBase, new()
    {
        /// <summary>
        /// The new() constraint on T lets element instances be created generically, which the 3D
        /// base does not require.
        /// </summary>
        protected List<T> values = new List<T>();

        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        public DataValueItemsTimeSpanPoint2DGener(EnumDataValueType valueType) : base(valueType)
        { }
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        /// <param name="name">Value name</param>
        public DataValueItemsTimeSpanPoint2DGener(EnumDataValueType valueType, string name) : base(valueType, name)
        { }
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        /// <param name="name">Value name</param>
        /// <param name="values">Values array</param>
        public DataValueItemsTimeSpanPoint2DGener(EnumDataValueType valueType, string name, List<T> values) : base(valueType, name)
        {
            // A null list is accepted and yields an empty collection, unlike the derived
            // constructors, which call AddRange without a check.
            if (values != null) this.values.AddRange(values);
        }
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        /// <param name="name">Value name</param>
        /// <param name="values">Values array</param>
        public DataValueItemsTimeSpanPoint2DGener(EnumDataValueType valueType, string name, T[] values) : base(valueType, name)
        {
            // A null array likewise leaves the collection empty.
            if (values != null) this.values.AddRange(values);
        }

        /// <summary>
        /// Значения коллекции
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<T> Values { get => values; set { values = value; change = true; } }
        /// <summary>
        /// Добавить значение в коллекцию
        /// </summary>
        /// <param name="t">Значение элемента</param>
        public virtual void AddValue(T t)
        {
            this.values.Add(t);
        }

        public override int ValueCount => values.Count;
        /// <summary>
        /// No bounds check; an out-of-range index throws ArgumentOutOfRangeException.
        /// </summary>
        public override bool ValueToBase(int index, out ItemAnyValueBase data)
        {
            data = (ItemAnyValueBase)values[index];
            return true;
        }
        [System.Xml.Serialization.XmlIgnore]
        public override UniversalDataV4.Values.ItemAnyValueBase[] ValuesBase { get => vb(); set => values = value.Cast<T>().ToList(); }
        UniversalDataV4.Values.ItemAnyValueBase[] vb()
        {
            // Each read builds a new array, so callers cannot alter the stored list through it.
            var values = new List<UniversalDataV4.Values.ItemAnyValueBase>(this.values);
            return values.ToArray();
        }
        public override void AddValue(ItemAnyValueBase item)
        {
            // A mismatched item throws InvalidCastException.
            this.values.Add((T)(object)item);
        }
    }
    #endregion

    #region Bool, Byte, Int32, Int64, Double, String
    public class DataValueItemsTimeSpanPoint2DBool : DataValueItemsTimeSpanPoint2DGener<ItemTimeSpanPoint2DBool>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPoint2DBool() : base(EnumDataValueType.Bol)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPoint2DBool(string name) : base(EnumDataValueType.Bol, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPoint2DBool(string name, List<ItemTimeSpanPoint2DBool> items) : base(EnumDataValueType.Bol, name)
        {
            // Derived constructors do not check for null, so a null argument throws here even
            // though the base overloads accept it.
            values.AddRange(items);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPoint2DBool(string name, ItemTimeSpanPoint2DBool[] items) : base(EnumDataValueType.Bol, name)
        {
            values.AddRange(items);
        }
    }
    public class DataValueItemsTimeSpanPoint2DByte : DataValueItemsTimeSpanPoint2DGener<ItemTimeSpanPoint2DByte>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPoint2DByte() : base(EnumDataValueType.Byt)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPoint2DByte(string name) : base(EnumDataValueType.Byt, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPoint2DByte(string name, List<ItemTimeSpanPoint2DByte> values) : base(EnumDataValueType.Byt, name)
        {
            // This constructor parameter hides the field, so this.values is needed to reach the
            // stored list.
            this.values.AddRange(values);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPoint2DByte(string name, ItemTimeSpanPoint2DByte[] values) : base(EnumDataValueType.Byt, name)
        {
            this.values.AddRange(values);
        }
    }
    public class DataValueItemsTimeSpanPoint2DInt32 : DataValueItemsTimeSpanPoint2DGener<ItemTimeSpanPoint2DInt32>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPoint2DInt32() : base(EnumDataValueType.I32)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPoint2DInt32(string name) : base(EnumDataValueType.I32, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPoint2DInt32(string name, List<ItemTimeSpanPoint2DInt32> values) : base(EnumDataValueType.I32, name)
        {
            this.values.AddRange(values);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPoint2DInt32(string name, ItemTimeSpanPoint2DInt32[] values) : base(EnumDataValueType.I32, name)
        {
            this.values.AddRange(values);
        }
    }
    public class DataValueItemsTimeSpanPoint2DInt64 : DataValueItemsTimeSpanPoint2DGener<ItemTimeSpanPoint2DInt64>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPoint2DInt64() : base(EnumDataValueType.I64)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPoint2DInt64(string name) : base(EnumDataValueType.I64, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPoint2DInt64(string name, List<ItemTimeSpanPoint2DInt64> values) : base(EnumDataValueType.I64, name)
        {
            this.values.AddRange(values);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPoint2DInt64(string name, ItemTimeSpanPoint2DInt64[] values) : base(EnumDataValueType.I64, name)
        {
            this.values.AddRange(values);
        }
    }
    public class DataValueItemsTimeSpanPoint2DDouble : DataValueItemsTimeSpanPoint2DGener<ItemTimeSpanPoint2DDouble>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPoint2DDouble() : base(EnumDataValueType.Dbl)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPoint2DDouble(string name) : base(EnumDataValueType.Dbl, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPoint2DDouble(string name, List<ItemTimeSpanPoint2DDouble> values) : base(EnumDataValueType.Dbl, name)
        {
            this.values.AddRange(values);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPoint2DDouble(string name, ItemTimeSpanPoint2DDouble[] values) : base(EnumDataValueType.Dbl, name)
        {
            this.values.AddRange(values);
        }
    }
    public class DataValueItemsTimeSpanPoint2DString : DataValueItemsTimeSpanPoint2DGener<ItemTimeSpanPoint2DString>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPoint2DString() : base(EnumDataValueType.Str)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPoint2DString(string name) : base(EnumDataValueType.Str, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPoint2DString(string name, List<ItemTimeSpanPoint2DString> values) : base(EnumDataValueType.Str, name)
        {
            this.values.AddRange(values);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPoint2DString(string name, ItemTimeSpanPoint2DString[] values) : base(EnumDataValueType.Str, name)
        {
            this.values.AddRange(values);
        }
    }
    #endregion

}
