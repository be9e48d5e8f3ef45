using System;
using System.Collections.Generic;
using System.Linq;
using static UniversalDataV4.Constants.ConstantTypes;
using UniversalDataV4.Values;

namespace UniversalDataV4.ValuesItems
{
    #region BASE

    /// <summary>
    /// Common ancestor for all time-span collections (primitive, 2D and 3D); it only passes the
    /// type and name through.
    /// </summary>
    public class DataValueItemsTimeSpanValueBase : DataValueItemsAnyValueBase
    {
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        public DataValueItemsTimeSpanValueBase(EnumDataValueType valueType) : base(valueType)
        { }
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        /// <param name="name">Value name</param>
        public DataValueItemsTimeSpanValueBase(EnumDataValueType valueType, string name) : base(valueType, name)
        { }
    }
    /// <summary>
    /// Предок класса, хранящего коллекцию значений, не имеющих отношения к Universe4D (TimeSpan суток, часов, минут, секунд)
    /// </summary>
    public class DataValueItemsTimeSpanPrimitiveBase : DataValueItemsTimeSpanValueBase
    {
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        public DataValueItemsTimeSpanPrimitiveBase(EnumDataValueType valueType) : base(EnumDataValueType.ItmsTmsPrm | valueType)
        { }
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        /// <param name="name">Value name</param>
        public DataValueItemsTimeSpanPrimitiveBase(EnumDataValueType valueType, string name) : base(EnumDataValueType.ItmsTmsPrm | valueType, name)
        { }
    }

    /// <summary>
    /// Shared storage for primitive time-span collections, where T fixes the element kind for each
    /// derived class.
    /// </summary>
    public class DataValueItemsTimeSpanPrimitiveBase<T> : DataValueItemsTimeSpanPrimitiveBase where T : ItemTimeSpanPrimitiveBase
    {
        protected List<T> values = new List<T>();
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        public DataValueItemsTimeSpanPrimitiveBase(EnumDataValueType valueType) : base(valueType)
        { }
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        /// <param name="name">Value name</param>
        public DataValueItemsTimeSpanPrimitiveBase(EnumDataValueType valueType, string name) : base(valueType, name)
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

        /// <summary>
        /// Reads the live list, so the count follows any replacement made through Values or
        /// ValuesBase.
        /// </summary>
        public override int ValueCount => values.Count;
        [System.Xml.Serialization.XmlIgnore]
        public override UniversalDataV4.Values.ItemAnyValueBase[] ValuesBase { get => vb(); set => values = value.Cast<T>().ToList(); }
        UniversalDataV4.Values.ItemAnyValueBase[] vb()
        {
            // The copy decouples the returned array from the stored list.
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
            // The cast through object compiles for a generic T; a mismatched item throws
            // InvalidCastException.
            this.values.Add((T)(object)item);
        }
    }
    #endregion

    #region Bool, Byte, Int32, Int64, Double, String
    /// <summary>
    /// The element kind Bol is combined with ItmsTmsPrm by the base constructor.
    /// </summary>
    public class DataValueItemsTimeSpanPrimitiveBool : DataValueItemsTimeSpanPrimitiveBase<ItemTimeSpanPrimitiveBool>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveBool() : base(EnumDataValueType.Bol)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveBool(string name) : base(EnumDataValueType.Bol, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveBool(string name, List<ItemTimeSpanPrimitiveBool> items) : base(EnumDataValueType.Bol, name)
        {
            // A null items list throws ArgumentNullException here.
            values.AddRange(items);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveBool(string name, ItemTimeSpanPrimitiveBool[] items) : base(EnumDataValueType.Bol, name)
        {
            values.AddRange(items);
        }
    }
    public class DataValueItemsTimeSpanPrimitiveByte : DataValueItemsTimeSpanPrimitiveBase<ItemTimeSpanPrimitiveByte>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveByte() : base(EnumDataValueType.Byt)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveByte(string name) : base(EnumDataValueType.Byt, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveByte(string name, List<ItemTimeSpanPrimitiveByte> items) : base(EnumDataValueType.Byt, name)
        {
            values.AddRange(items);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveByte(string name, ItemTimeSpanPrimitiveByte[] items) : base(EnumDataValueType.Byt, name)
        {
            values.AddRange(items);
        }
    }
    public class DataValueItemsTimeSpanPrimitiveInt32 : DataValueItemsTimeSpanPrimitiveBase<ItemTimeSpanPrimitiveInt32>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveInt32() : base(EnumDataValueType.I32)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveInt32(string name) : base(EnumDataValueType.I32, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveInt32(string name, List<ItemTimeSpanPrimitiveInt32> items) : base(EnumDataValueType.I32, name)
        {
            values.AddRange(items);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveInt32(string name, ItemTimeSpanPrimitiveInt32[] items) : base(EnumDataValueType.I32, name)
        {
            values.AddRange(items);
        }
    }
    public class DataValueItemsTimeSpanPrimitiveInt64 : DataValueItemsTimeSpanPrimitiveBase<ItemTimeSpanPrimitiveInt64>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveInt64() : base(EnumDataValueType.I64)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveInt64(string name) : base(EnumDataValueType.I64, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveInt64(string name, List<ItemTimeSpanPrimitiveInt64> items) : base(EnumDataValueType.I64, name)
        {
            values.AddRange(items);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveInt64(string name, ItemTimeSpanPrimitiveInt64[] items) : base(EnumDataValueType.I64, name)
        {
            values.AddRange(items);
        }
    }
    public class DataValueItemsTimeSpanPrimitiveDouble : DataValueItemsTimeSpanPrimitiveBase<ItemTimeSpanPrimitiveDouble>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveDouble() : base(EnumDataValueType.Dbl)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveDouble(string name) : base(EnumDataValueType.Dbl, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveDouble(string name, List<ItemTimeSpanPrimitiveDouble> items) : base(EnumDataValueType.Dbl, name)
        {
            values.AddRange(items);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveDouble(string name, ItemTimeSpanPrimitiveDouble[] items) : base(EnumDataValueType.Dbl, name)
        {
            values.AddRange(items);
        }
    }
    public class DataValueItemsTimeSpanPrimitiveString : DataValueItemsTimeSpanPrimitiveBase<ItemTimeSpanPrimitiveString>
    {
        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveString() : base(EnumDataValueType.Str)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveString(string name) : base(EnumDataValueType.Str, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveString(string name, List<ItemTimeSpanPrimitiveString> items) : base(EnumDataValueType.Str, name)
        {
            values.AddRange(items);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveString(string name, ItemTimeSpanPrimitiveString[] items) : base(EnumDataValueType.Str, name)
        {
            values.AddRange(items);
        }
    }
    #endregion

}
