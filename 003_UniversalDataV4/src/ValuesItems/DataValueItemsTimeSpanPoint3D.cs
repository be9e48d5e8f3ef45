using System;
using System.Collections.Generic;
using System.Linq;
using static UniversalDataV4.Constants.ConstantTypes;
using UniversalDataV4.Values;

namespace UniversalDataV4.ValuesItems
{
    #region BASE

    /// <summary>
    /// Adds the ItmsTmsPnt3D category flag to the element kind; the 3D set has no String variant.
    /// </summary>
    public class DataValueItemsTimeSpanPoint3DBase : DataValueItemsTimeSpanValueBase
    {
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        public DataValueItemsTimeSpanPoint3DBase(EnumDataValueType valueType) : base(EnumDataValueType.ItmsTmsPnt3D | valueType)
        { }
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        /// <param name="name">Value name</param>
        public DataValueItemsTimeSpanPoint3DBase(EnumDataValueType valueType, string name) : base(EnumDataValueType.ItmsTmsPnt3D | valueType, name)
        { }
    }

    /// <summary>
    /// Предок класса, хранящего коллекцию значений, не имеющих отношения к Universe4D (TimeSpan суток, часов, минут, секунд)
    /// </summary>
    /// <typeparam name="T">Тип элемента</typeparam>
    public class DataValueItemsTimeSpanPoint3DBase<T> : DataValueItemsTimeSpanPoint3DBase
        where T : ItemTimeSpanPoint3DBase
    {
        /// <summary>
        /// T has no new() constraint here, unlike the 2D generic base.
        /// </summary>
        protected List<T> values = new List<T>();
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        public DataValueItemsTimeSpanPoint3DBase(EnumDataValueType valueType) : base(valueType)
        { }
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        /// <param name="name">Value name</param>
        public DataValueItemsTimeSpanPoint3DBase(EnumDataValueType valueType, string name) : base(valueType, name)
        { }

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
        [System.Xml.Serialization.XmlIgnore]
        public override UniversalDataV4.Values.ItemAnyValueBase[] ValuesBase { get => vb(); set => values = value.Cast<T>().ToList(); }
        UniversalDataV4.Values.ItemAnyValueBase[] vb()
        {
            // The returned array is a copy and not the stored list.
            var values = new List<UniversalDataV4.Values.ItemAnyValueBase>(this.values);
            return values.ToArray();
        }
        public override bool ValueToBase(int index, out ItemAnyValueBase data)
        {
            // An index outside 0..ValueCount-1 throws instead of returning false.
            data = (ItemAnyValueBase)values[index];
            return true;
        }
        public override void AddValue(ItemAnyValueBase item)
        {
            // A mismatched item throws InvalidCastException.
            this.values.Add((T)(object)item);
        }
    }
    #endregion

    #region Bool, Byte, Int32, Int64, Double
    public class DataValueItemsTimeSpanPoint3DBool : DataValueItemsTimeSpanPoint3DBase<ItemTimeSpanPoint3DBool>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPoint3DBool() : base(EnumDataValueType.Bol)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPoint3DBool(string name) : base(EnumDataValueType.Bol, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPoint3DBool(string name, List<ItemTimeSpanPoint3DBool> values) : base(EnumDataValueType.Bol, name)
        {
            // A null list throws ArgumentNullException, and the items are added by reference.
            this.values.AddRange(values);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPoint3DBool(string name, ItemTimeSpanPoint3DBool[] values) : base(EnumDataValueType.Bol, name)
        {
            this.values.AddRange(values);
        }
    }
    public class DataValueItemsTimeSpanPoint3DByte : DataValueItemsTimeSpanPoint3DBase<ItemTimeSpanPoint3DByte>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPoint3DByte() : base(EnumDataValueType.Byt)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPoint3DByte(string name) : base(EnumDataValueType.Byt, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPoint3DByte(string name, List<ItemTimeSpanPoint3DByte> values) : base(EnumDataValueType.Byt, name)
        {
            this.values.AddRange(values);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPoint3DByte(string name, ItemTimeSpanPoint3DByte[] values) : base(EnumDataValueType.Byt, name)
        {
            this.values.AddRange(values);
        }
    }
    public class DataValueItemsTimeSpanPoint3DInt32 : DataValueItemsTimeSpanPoint3DBase<ItemTimeSpanPoint3DInt32>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPoint3DInt32() : base(EnumDataValueType.I32)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPoint3DInt32(string name) : base(EnumDataValueType.I32, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPoint3DInt32(string name, List<ItemTimeSpanPoint3DInt32> values) : base(EnumDataValueType.I32, name)
        {
            this.values.AddRange(values);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPoint3DInt32(string name, ItemTimeSpanPoint3DInt32[] values) : base(EnumDataValueType.I32, name)
        {
            this.values.AddRange(values);
        }
    }
    public class DataValueItemsTimeSpanPoint3DInt64 : DataValueItemsTimeSpanPoint3DBase<ItemTimeSpanPoint3DInt64>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPoint3DInt64() : base(EnumDataValueType.I64)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPoint3DInt64(string name) : base(EnumDataValueType.I64, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPoint3DInt64(string name, List<ItemTimeSpanPoint3DInt64> values) : base(EnumDataValueType.I64, name)
        {
            this.values.AddRange(values);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPoint3DInt64(string name, ItemTimeSpanPoint3DInt64[] values) : base(EnumDataValueType.I64, name)
        {
            this.values.AddRange(values);
        }
    }
    public class DataValueItemsTimeSpanPoint3DDouble : DataValueItemsTimeSpanPoint3DBase<ItemTimeSpanPoint3DDouble>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPoint3DDouble() : base(EnumDataValueType.Dbl)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPoint3DDouble(string name) : base(EnumDataValueType.Dbl, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPoint3DDouble(string name, List<ItemTimeSpanPoint3DDouble> values) : base(EnumDataValueType.Dbl, name)
        {
            this.values.AddRange(values);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPoint3DDouble(string name, ItemTimeSpanPoint3DDouble[] values) : base(EnumDataValueType.Dbl, name)
        {
            this.values.AddRange(values);
        }
    }
    #endregion

}
