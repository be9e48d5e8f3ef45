using System;
using System.Linq;
using static UniversalDataV4.Constants.ConstantTypes;

namespace UniversalDataV4.ValuesItems
{
    /// <summary>
    /// Base for number-extension collections; it ORs the ItmsNumExt category flag into the element
    /// type, so the stored type carries both the category and the element kind.
    /// </summary>
    public class DataValueItemsNumberExtBase : DataValueItemsNumberValueBase
    {
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        public DataValueItemsNumberExtBase(EnumDataValueType valueType) : base(EnumDataValueType.ItmsNumExt | valueType)
        { }
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        /// <param name="name">Value name</param>
        public DataValueItemsNumberExtBase(EnumDataValueType valueType, string name) : base(EnumDataValueType.ItmsNumExt | valueType, name)
        { }
    }

    /// <summary>
    /// Generic layer that only narrows the element type to ItemNumberExtBase; the collection
    /// storage itself is left to derived classes.
    /// </summary>
    public class DataValueItemsNumberExtBase<T> : DataValueItemsNumberExtBase where T : ItemNumberExtBase
    {
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        public DataValueItemsNumberExtBase(EnumDataValueType valueType) : base(valueType)
        { }
        /// <summary>
        /// Constructor used for derived classes, resulting in correct type
        /// </summary>
        /// <param name="valueType">Type of the Data value</param>
        /// <param name="name">Value name</param>
        public DataValueItemsNumberExtBase(EnumDataValueType valueType, string name) : base(valueType, name)
        { }
    }

    /// <summary>
    /// Эксплуатационная наработка-время (суток, часов, минут, секунд)
    /// </summary>
    public class DataValueItemsNumberExtTimeSpan : DataValueItemsNumberExtBase
    {
        /// <summary>
        /// The time-span collection derives from the non-generic base and keeps its own typed list,
        /// so every list member below is written out here.
        /// </summary>
        protected System.Collections.Generic.List<ItemNumberExtTimeSpan> values = new System.Collections.Generic.List<ItemNumberExtTimeSpan>();

        /// <summary>
        /// Constructor used by XML deserialization
        /// </summary>
        public DataValueItemsNumberExtTimeSpan() : base(EnumDataValueType.Tms)
        { }
        /// <summary>
        /// Constructor with name
        /// </summary>
        public DataValueItemsNumberExtTimeSpan(string name) : base(EnumDataValueType.Tms, name)
        { }
        /// <summary>
        /// Constructor with name and items list
        /// </summary>
        public DataValueItemsNumberExtTimeSpan(string name, System.Collections.Generic.List<ItemNumberExtTimeSpan> values) : base(EnumDataValueType.Tms, name)
        {
            // AddRange copies the references, so later changes to the caller's list do not change
            // this collection; a null list throws ArgumentNullException.
            this.values.AddRange(values);
        }
        /// <summary>
        /// Constructor with name and items array
        /// </summary>
        public DataValueItemsNumberExtTimeSpan(string name, ItemNumberExtTimeSpan[] values) : base(EnumDataValueType.Tms, name)
        {
            // As with the list overload, a null array throws rather than leaving an empty
            // collection.
            this.values.AddRange(values);
        }

        /// <summary>
        /// Значения коллекции
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Collections.Generic.List<ItemNumberExtTimeSpan> Values { get => values; set { values = value; change = true; } }
        /// <summary>
        /// Добавить значение в коллекцию
        /// </summary>
        /// <param name="t">Значение элемента</param>
        public virtual void AddValue(ItemNumberExtTimeSpan t)
        {
            this.values.Add(t);
        }

        /// <summary>
        /// Counts the live list, so it reflects replacements made through Values or ValuesBase.
        /// </summary>
        public override int ValueCount => values.Count;
        [System.Xml.Serialization.XmlIgnore]
        public override UniversalDataV4.Values.ItemAnyValueBase[] ValuesBase { get => vb(); set => values = value.Cast<ItemNumberExtTimeSpan>().ToList(); }
        UniversalDataV4.Values.ItemAnyValueBase[] vb()
        {
            // The result is a fresh array on each read, so edits to it do not reach the stored
            // list.
            var values = new System.Collections.Generic.List<UniversalDataV4.Values.ItemAnyValueBase>(this.values);
            return values.ToArray();
        }
        public override bool ValueToBase(int index, out UniversalDataV4.Values.ItemAnyValueBase data)
        {
            // No bounds check: an index outside 0..ValueCount-1 throws
            // ArgumentOutOfRangeException, so the true result never reports failure.
            data = values[index];
            return true;
        }
        public override void AddValue(UniversalDataV4.Values.ItemAnyValueBase item)
        {
            // An item of another type throws InvalidCastException, and the change flag is not set.
            this.values.Add((ItemNumberExtTimeSpan)item);
        }
    }
}
