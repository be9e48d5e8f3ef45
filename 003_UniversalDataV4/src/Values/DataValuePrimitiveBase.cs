using System;
using System.Collections.Generic;
using UniversalDataV4.Constants;
using static UniversalDataV4.Constants.ConstantTypes;
using UniversalDataV4.Convert;
using UniversalDataV4.Exceptions;
using UniversalDataV4.Others;
using UniversalDataV4.Values;
using static UniversalDataV4.Convert.DataConvert;
using TypeSwitchExtensions;
using System.Windows.Media.Media3D;
using System.Xml.Serialization;

namespace UniversalDataV4.Values
{
    /// <summary>
    /// Базовый класс для примитивных типов значений. Является производным от класса <see cref="DataValueExtBase"/>
    /// </summary>
    public abstract class DataValuePrimitiveBase : DataValueExtBase
    {
        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePrimitiveBase() : base(EnumDataValueType.Prm) { }

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePrimitiveBase(EnumDataValueType valueType) : base(EnumDataValueType.Prm | valueType) { }

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePrimitiveBase(EnumDataValueType valueType, string name) : base(EnumDataValueType.Prm | valueType, name) { }

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePrimitiveBase(DataValuePrimitiveBase source) => source.CopyTo(this);

        /// <summary>
        /// Вспомогательная функция копирования полей данных текущего экземпляра в другой
        /// </summary>
        /// <param name="target">Экземпляр типа <see cref="DataValuePrimitiveBase"/>, в который выполняется копирование полей текущего типа</param>
        public override void CopyTo(DataValueExtBase target)
        {
            // Only the shared fields are copied here; the typed value is copied by
            // DataValuePrimitiveBase<T>.CopyTo.
            base.CopyTo(target);
            // значения копируются в производных классах
        }
    }

    /// <summary>
    /// Общий базовый класс для примитивных типов значений. Является производным от класса <see cref="DataValuePrimitiveBase"/>
    /// </summary>
    /// <typeparam name="T">Тип значения</typeparam>
    public class DataValuePrimitiveBase<T> : DataValuePrimitiveBase
    {
        /// <summary>
        /// Значение данных типа <see cref="T"/>
        /// </summary>
        protected T value;

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePrimitiveBase() { }

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePrimitiveBase(EnumDataValueType valueType) : base(valueType) { }

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePrimitiveBase(EnumDataValueType valueType, string name) : base(valueType, name) { }

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePrimitiveBase(EnumDataValueType valueType, string name, T value) : base(valueType, name)
        { this.value = value; }

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePrimitiveBase(DataValuePrimitiveBase<T> source) => source.CopyTo(this);

        /// <summary>
        /// Вспомогательная функция инициализации дополнительных данных для конвертации
        /// </summary>
        protected override void InitExt()
        {
            // There is a single conversion entry named "V". It must match the name used by
            // ValueXml. Its setter casts the object to T, so the converter must return exactly
            // type T.
            converInfos = new Convernfo[] {
                new Convernfo() {dataType = Convernfo.EnumValueType.Value, nameValue = "V", type = typeof(T), delegateGetValue = delegate () { return (object)value; }, delegateSetValue = delegate(object valueObj) { value = (T)valueObj; }}
            };
        }

        /// <summary>
        /// Масштабируемое значение параметра типа <see cref="T"/>
        /// </summary>
        [XmlIgnore]
        public T Value
        {
            get { return value; }
            // Writes through this property set change to true. CopyTo and ValueXml write the field
            // or go through the table, so they do not set change here.
            set { this.value = value; change = true; }
        }

        /// <summary>
        /// Масштабируемое значение параметра типа <see cref="T"/>
        /// </summary>
        [XmlAttribute("V")]
        public string ValueXml
        {
            // The V attribute text is produced through the "V" conversion entry in the XmlSmall
            // format.
            get { ValueToString("V", out string ret, EnumStringFormat.XmlSmall); return ret; }
            // XmlSerializer calls this setter on load. The text is parsed and stored through the
            // "V" entry, which does not go through the Value setter, so change is not set here.
            set => ValueFromString("V", value, EnumStringFormat.XmlSmall);
        }


        /// <summary>
        /// Вспомогательная функция копирования полей данных текущего экземпляра в другой
        /// </summary>
        /// <param name="target">Экземпляр типа <see cref="DataValuePrimitiveBase{T}"/>, в который выполняется копирование полей текущего типа</param>
        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);
            try
            {
                // If the target is not a DataValuePrimitiveBase<T> with the same T, the cast
                // throws. The error is caught below and reported in a dialog; the shared fields
                // have already been copied but the value has not, so the target keeps its old
                // value.
                DataValuePrimitiveBase<T> dst = (DataValuePrimitiveBase<T>)target;
                dst.value = value;
            }
            catch (Exception e)
            {
                // The exception is reported in a dialog and not rethrown, so CopyTo, Clone and the
                // copy constructors return normally after a failed copy.
                DataExceptions.MessageDialog(e.ToString(), "DataValuePrimitiveBase<T> [public override void CopyTo(DataValueExtBase target)]");
            }

        }
        public override DataValueExtBase Clone()
        {
            // The new instance is created from the type code and userIdent through TableOfClasses,
            // not through a copy constructor. This is why the primitive subclasses need no Clone
            // of their own. The instance that comes back must be a DataValuePrimitiveBase<T> with
            // the same T, or CopyTo below will show its error dialog.
            DataValueExtBase val = TableOfClasses.GetInstance(dataValueType, userIdent);
            // The created instance is filled by copying this object into it, which copies both the
            // shared fields and the value.
            this.CopyTo(val);
            return val;
        }

        /// <summary>
        /// Получить значение параметра
        /// </summary>
        /// <returns>Значение параметра, приведённое к типу double</returns>
        public override double ValueAsDouble()
        {
            // A bool becomes 1.0 or 0.0. A string is parsed using the current culture, and text
            // that is not a number throws FormatException. For percents the stored double is
            // returned as it is, with no scaling.
            return System.Convert.ToDouble(value);
        }

        /// <summary>
        /// Получить значение параметра по указанному индексу
        /// </summary>
        /// <param name="index">Индекс значения параметра: 0 - X, 1 - Y, 2 - Z</param>
        /// <returns>Значение параметра, приведённое к типу double</returns>
        public override double ValueAsDouble(int index)
        {
            // A primitive holds a single value, so the index is ignored and every index returns
            // the same value.
            return ValueAsDouble();
        }
    }

    /// <summary>
    /// Значение. тип Bool. Примитивный тип данных
    /// </summary>
    public class DataValuePrimitiveBool : DataValuePrimitiveBase<bool>
    {
        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveBool"/>
        /// </summary>
        public DataValuePrimitiveBool() : this(string.Empty, false) { }
        
        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveBool"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePrimitiveBool(string name) : this(name, false) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveBool"/> по наименованию параметра и значению
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="value">Значение</param>
        public DataValuePrimitiveBool(string name, bool value) : base(EnumDataValueType.Bol, name, value) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveBool"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePrimitiveBool"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePrimitiveBool"/>, копируемый в этот</param>
        public DataValuePrimitiveBool(DataValuePrimitiveBool source) : base(source) { }
    }

    /// <summary>
    /// Значение. тип Byte. Примитивный тип данных
    /// </summary>
    public class DataValuePrimitiveByte : DataValuePrimitiveBase<byte>
    {
        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveByte"/>
        /// </summary>
        public DataValuePrimitiveByte() : this(string.Empty, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveByte"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePrimitiveByte(string name) : this(name, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveByte"/> по наименованию параметра и значению
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="value">Значение</param>
        public DataValuePrimitiveByte(string name, byte value) : base(EnumDataValueType.Byt, name, value) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveByte"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePrimitiveByte"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePrimitiveByte"/>, копируемый в этот</param>
        public DataValuePrimitiveByte(DataValuePrimitiveByte source) : base(source) { }
    }

    /// <summary>
    /// Значение. тип Int32. Примитивный тип данных
    /// </summary>
    public class DataValuePrimitiveInt32 : DataValuePrimitiveBase<Int32>
    {
        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveInt32"/>
        /// </summary>
        public DataValuePrimitiveInt32() : this(string.Empty, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveInt32"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePrimitiveInt32(string name) : this(name, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveInt32"/> по наименованию параметра и значению
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="value">Значение</param>
        public DataValuePrimitiveInt32(string name, Int32 value) : base(EnumDataValueType.I32, name, value) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveInt32"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePrimitiveInt32"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePrimitiveInt32"/>, копируемый в этот</param>
        public DataValuePrimitiveInt32(DataValuePrimitiveInt32 source) : base(source) { }
    }

    /// <summary>
    /// Значение. тип Int64. Примитивный тип данных
    /// </summary>
    public class DataValuePrimitiveInt64 : DataValuePrimitiveBase<Int64>
    {
        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveInt64"/>
        /// </summary>
        public DataValuePrimitiveInt64() : this(string.Empty, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveInt64"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePrimitiveInt64(string name) : this(name, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveInt64"/> по наименованию параметра и значению
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="value">Значение</param>
        public DataValuePrimitiveInt64(string name, Int64 value) : base(EnumDataValueType.I64, name, value) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveInt64"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePrimitiveInt64"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePrimitiveInt64"/>, копируемый в этот</param>
        public DataValuePrimitiveInt64(DataValuePrimitiveInt64 source) : base(source) { }
    }

    /// <summary>
    /// Значение. тип Double. Примитивный тип данных
    /// </summary>
    public class DataValuePrimitiveDouble : DataValuePrimitiveBase<Double>
    {
        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveDouble"/>
        /// </summary>
        public DataValuePrimitiveDouble() : this(string.Empty, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveDouble"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePrimitiveDouble(string name) : this(name, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveDouble"/> по наименованию параметра и значению
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="value">Значение</param>
        public DataValuePrimitiveDouble(string name, Double value) : base(EnumDataValueType.Dbl, name, value) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveDouble"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePrimitiveDouble"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePrimitiveDouble"/>, копируемый в этот</param>
        public DataValuePrimitiveDouble(DataValuePrimitiveDouble source) : base(source) { }
    }

    /// <summary>
    /// Значение. тип String. Примитивный тип данных
    /// </summary>
    public class DataValuePrimitiveString : DataValuePrimitiveBase<String>
    {
        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveString"/>
        /// </summary>
        public DataValuePrimitiveString() : this(string.Empty, string.Empty) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveString"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePrimitiveString(string name) : this(name, string.Empty) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveString"/> по наименованию параметра и значению
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="value">Значение</param>
        public DataValuePrimitiveString(string name, string value) : base(EnumDataValueType.Str, name, value) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveString"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePrimitiveString"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePrimitiveString"/>, копируемый в этот</param>
        public DataValuePrimitiveString(DataValuePrimitiveString source) : base(source) { }
    }

    /// <summary>
    /// Значение. тип Percent. Примитивный тип данных
    /// </summary>
    public class DataValuePrimitivePercents : DataValuePrimitiveBase<Double>
    {
        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitivePercents"/>
        /// </summary>
        public DataValuePrimitivePercents() : this(string.Empty, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitivePercents"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePrimitivePercents(string name) : this(name, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitivePercents"/> по наименованию параметра и значению
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="value">Значение</param>
        public DataValuePrimitivePercents(string name, Double value) : base(EnumDataValueType.Prc, name, value) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitivePercents"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePrimitivePercents"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePrimitivePercents"/>, копируемый в этот</param>
        public DataValuePrimitivePercents(DataValuePrimitivePercents source) : base(source) { }
    }

    /// <summary>
    /// Значение. тип Int8. Примитивный тип данных
    /// </summary>
    public class DataValuePrimitiveInt8 : DataValuePrimitiveBase<SByte>
    {
        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveInt8"/>
        /// </summary>
        public DataValuePrimitiveInt8() : this(string.Empty, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveInt8"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePrimitiveInt8(string name) : this(name, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveInt8"/> по наименованию параметра и значению
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="value">Значение</param>
        public DataValuePrimitiveInt8(string name, SByte value) : base(EnumDataValueType.I8, name, value) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveInt8"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePrimitiveInt8"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePrimitiveInt8"/>, копируемый в этот</param>
        public DataValuePrimitiveInt8(DataValuePrimitiveInt8 source) : base(source) { }
    }

    /// <summary>
    /// Значение. тип Int16. Примитивный тип данных
    /// </summary>
    public class DataValuePrimitiveInt16 : DataValuePrimitiveBase<Int16>
    {
        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveInt16"/>
        /// </summary>
        public DataValuePrimitiveInt16() : this(string.Empty, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveInt16"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePrimitiveInt16(string name) : this(name, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveInt16"/> по наименованию параметра и значению
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="value">Значение</param>
        public DataValuePrimitiveInt16(string name, Int16 value) : base(EnumDataValueType.I16, name, value) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveInt16"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePrimitiveInt16"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePrimitiveInt16"/>, копируемый в этот</param>
        public DataValuePrimitiveInt16(DataValuePrimitiveInt16 source) : base(source) { }
    }

    /// <summary>
    /// Значение. тип UInt16. Примитивный тип данных
    /// </summary>
    public class DataValuePrimitiveUInt16 : DataValuePrimitiveBase<UInt16>
    {
        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveUInt16"/>
        /// </summary>
        public DataValuePrimitiveUInt16() : this(string.Empty, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveUInt16"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePrimitiveUInt16(string name) : this(name, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveUInt16"/> по наименованию параметра и значению
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="value">Значение</param>
        public DataValuePrimitiveUInt16(string name, UInt16 value) : base(EnumDataValueType.U16, name, value) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveUInt16"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePrimitiveUInt16"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePrimitiveUInt16"/>, копируемый в этот</param>
        public DataValuePrimitiveUInt16(DataValuePrimitiveUInt16 source) : base(source) { }
    }

    /// <summary>
    /// Значение. тип UInt32. Примитивный тип данных
    /// </summary>
    public class DataValuePrimitiveUInt32 : DataValuePrimitiveBase<UInt32>
    {
        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveUInt32"/>
        /// </summary>
        public DataValuePrimitiveUInt32() : this(string.Empty, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveUInt32"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePrimitiveUInt32(string name) : this(name, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveUInt32"/> по наименованию параметра и значению
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="value">Значение</param>
        public DataValuePrimitiveUInt32(string name, UInt32 value) : base(EnumDataValueType.U32, name, value) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveUInt32"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePrimitiveUInt32"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePrimitiveUInt32"/>, копируемый в этот</param>
        public DataValuePrimitiveUInt32(DataValuePrimitiveUInt32 source) : base(source) { }
    }

    /// <summary>
    /// Значение. тип UInt64. Примитивный тип данных
    /// </summary>
    public class DataValuePrimitiveUInt64 : DataValuePrimitiveBase<UInt64>
    {
        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveUInt64"/>
        /// </summary>
        public DataValuePrimitiveUInt64() : this(string.Empty, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveUInt64"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePrimitiveUInt64(string name) : this(name, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveUInt64"/> по наименованию параметра и значению
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="value">Значение</param>
        public DataValuePrimitiveUInt64(string name, UInt64 value) : base(EnumDataValueType.U64, name, value) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveUInt64"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePrimitiveUInt64"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePrimitiveUInt64"/>, копируемый в этот</param>
        public DataValuePrimitiveUInt64(DataValuePrimitiveUInt64 source) : base(source) { }
    }

    /// <summary>
    /// Значение. тип Single. Примитивный тип данных
    /// </summary>
    public class DataValuePrimitiveSingle : DataValuePrimitiveBase<Single>
    {
        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveSingle"/>
        /// </summary>
        public DataValuePrimitiveSingle() : this(string.Empty, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveSingle"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePrimitiveSingle(string name) : this(name, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveSingle"/> по наименованию параметра и значению
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="value">Значение</param>
        public DataValuePrimitiveSingle(string name, Single value) : base(EnumDataValueType.Sgl, name, value) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePrimitiveSingle"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePrimitiveSingle"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePrimitiveSingle"/>, копируемый в этот</param>
        public DataValuePrimitiveSingle(DataValuePrimitiveSingle source) : base(source) { }
    }
}
