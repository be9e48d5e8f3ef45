using System;
using System.Collections.Generic;
using UniversalDataV4.Constants;
using static UniversalDataV4.Constants.ConstantTypes;
using UniversalDataV4.Convert;
using UniversalDataV4.Exceptions;
using UniversalDataV4.Values;
using static UniversalDataV4.Convert.DataConvert;
using TypeSwitchExtensions;
using System.Windows.Media.Media3D;
using System.Xml.Serialization;

namespace UniversalDataV4.Values
{
    /// <summary>
    /// Базовый класс для параметров, свойства которых - точки в трёхмерном пространстве. Является производным от класса <see cref="DataValueExtBase"/>
    /// </summary>
    public abstract class DataValuePoint3DBase : DataValueExtBase
    {
        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DBase() : base(EnumDataValueType.Pnt3D) { }

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DBase(EnumDataValueType valueType, string name) : base(EnumDataValueType.Pnt3D | valueType, name) { }

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DBase(DataValuePoint2DBase source) => source.CopyTo(this);

        /// <summary>
        /// Вспомогательная функция копирования полей данных текущего экземпляра в другой
        /// </summary>
        /// <param name="target">Экземпляр типа <see cref="DataValuePoint3DBase"/>, в который выполняется копирование полей текущего типа</param>
        public override void CopyTo(DataValueExtBase target)
        {
            // Only the shared fields of the base class are copied here; the coordinate values live
            // in the generic subclass, and its CopyTo copies them after calling this one.
            base.CopyTo(target);
            // значения копируются в производных классах
        }
    }

    /// <summary>
    /// Общий базовый класс для параметров, свойства которых - точки в трехмерном пространстве. Является производным от класса <see cref="DataValuePoint3DBase"/>
    /// </summary>
    /// <typeparam name="T">Тип координат</typeparam>
    public abstract class DataValuePoint3DBase<T> : DataValuePoint3DBase
    {
        /// <summary>
        /// Значение координаты X
        /// </summary>
        protected T valueX;
        /// <summary>
        /// Значение координаты Y
        /// </summary>
        protected T valueY;
        /// <summary>
        /// Значение координаты Z
        /// </summary>
        protected T valueZ;

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DBase() : base(EnumDataValueType.None, string.Empty) { }

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DBase(EnumDataValueType dataType, string name) : base(dataType, name) { }

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DBase(EnumDataValueType dataType, string name, T valueX, T valueY, T valueZ) : base(dataType, name)
        {
            // The three coordinates are assigned after the base constructor has run, so any work
            // the base constructor does sees the default values of T, not the values passed in.
            this.valueX = valueX; this.valueY = valueY; this.valueZ = valueZ;
        }

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DBase(DataValuePoint3DBase<T> source) => source.CopyTo(this);

        /// <summary>
        /// Вспомогательная функция инициализации дополнительных данных для конвертации
        /// </summary>
        protected override void InitExt()
        {
            // Each entry binds one XML attribute name to a getter and setter for one coordinate
            // field. The names "Vx", "Vy" and "Vz" must match the names passed to ValueToString
            // and ValueFromString in the Xml properties below, or those properties cannot find
            // their coordinate.
            converInfos = new Convernfo[] {
                new Convernfo()
                {dataType = Convernfo.EnumValueType.Value, nameValue = "Vx", type = typeof(T), delegateGetValue = delegate() { return (object)valueX; }, delegateSetValue = delegate(object valueObj) { valueX = (T)valueObj; }},
                new Convernfo()
                {dataType = Convernfo.EnumValueType.Value, nameValue = "Vy", type = typeof(T), delegateGetValue = delegate() { return (object)valueY; }, delegateSetValue = delegate(object valueObj) { valueY = (T)valueObj; }},
                new Convernfo()
                {dataType = Convernfo.EnumValueType.Value, nameValue = "Vz", type = typeof(T), delegateGetValue = delegate() { return (object)valueZ; }, delegateSetValue = delegate(object valueObj) { valueZ = (T)valueObj; }}
            };
        }

        /// <summary>
        /// Масштабируемое значение параметра координаты Х 
        /// </summary>
        [XmlIgnore]
        public T ValueX
        {
            // Unlike Value in DataValuePrimitiveBase, these setters do not set change, so writing
            // a coordinate through ValueX, ValueY or ValueZ leaves the change flag as it was.
            get { return valueX; }
            set { valueX = value; }
        }

        /// <summary>
        /// Масштабируемое значение параметра координаты Y
        /// </summary>
        [XmlIgnore]
        public T ValueY
        {
            get { return valueY; }
            set { valueY = value; }
        }

        /// <summary>
        /// Масштабируемое значение параметра координаты Z
        /// </summary>
        [XmlIgnore]
        public T ValueZ
        {
            get { return valueZ; }
            set { valueZ = value; }
        }

        /// <summary>
        /// Масштабируемое значение параметра координаты Х 
        /// </summary>
        [XmlAttribute("Vx")]
        public string ValueXXml
        {
            // The string is produced through the conversion table built in InitExt, looked up by
            // the name "Vx", using the XmlSmall format. This property, not ValueX, is what
            // XmlSerializer writes as the Vx attribute.
            get { ValueToString("Vx", out string ret, EnumStringFormat.XmlSmall); return ret; }
            // During deserialization XmlSerializer calls this setter with the attribute text. It
            // is parsed through the "Vx" entry, whose setter casts the result to T.
            set => ValueFromString("Vx", value, EnumStringFormat.XmlSmall);
        }

        /// <summary>
        /// Масштабируемое значение параметра координаты Y
        /// </summary>
        [XmlAttribute("Vy")]
        public string ValueYXml
        {
            // Uses the "Vy" entry of the conversion table; the attribute name and the table name
            // must stay the same.
            get { ValueToString("Vy", out string ret, EnumStringFormat.XmlSmall); return ret; }
            set => ValueFromString("Vy", value, EnumStringFormat.XmlSmall);
        }

        /// <summary>
        /// Масштабируемое значение параметра координаты Z
        /// </summary>
        [XmlAttribute("Vz")]
        public string ValueZXml
        {
            // Uses the "Vz" entry of the conversion table; the attribute name and the table name
            // must stay the same.
            get { ValueToString("Vz", out string ret, EnumStringFormat.XmlSmall); return ret; }
            set => ValueFromString("Vz", value, EnumStringFormat.XmlSmall);
        }

        /// <summary>
        /// Вспомогательная функция копирования полей данных текущего экземпляра в другой
        /// </summary>
        /// <param name="target">Экземпляр типа <see cref="DataValuePoint3DBase{T}"/>, в который выполняется копирование полей текущего типа</param>
        public override void CopyTo(DataValueExtBase target)
        {
            // The shared base fields are copied first, then the three coordinates are copied.
            base.CopyTo(target);
            // This is a direct cast with no try/catch. A target of a different point type or a
            // different T throws InvalidCastException to the caller, while the primitive CopyTo
            // catches that error and shows a dialog instead.
            DataValuePoint3DBase<T> dst = (DataValuePoint3DBase<T>)target;
            // The fields are assigned directly. For string coordinates the references are shared,
            // which is harmless because strings are immutable.
            dst.valueX = valueX; dst.valueY = valueY; dst.valueZ = valueZ;
        }

        /// <summary>
        /// Получить значение параметра по указанному индексу
        /// </summary>
        /// <param name="index">Индекс значения параметра: 0 - X, 1 - Y, 2 - Z</param>
        /// <returns>Значение параметра, приведённое к типу double</returns>
        public override double ValueAsDouble(int index)
        {
            // Index 0, 1 and 2 select X, Y and Z.
            switch (index)
            {
                case 0: return System.Convert.ToDouble(valueX);
                case 1: return System.Convert.ToDouble(valueY);
                case 2: return System.Convert.ToDouble(valueZ);
                // An index outside 0..2 does not throw; it returns double.MaxValue, so callers
                // must check for that value rather than catch an exception.
                default: return double.MaxValue;
            }
        }
    }

    /// <summary>
    /// Значение. тип Bool. Точка в трёхмерном пространстве
    /// </summary>
    public class DataValuePoint3DBool : DataValuePoint3DBase<bool>
    {
        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DBool() : base(EnumDataValueType.Bol, string.Empty, false, false, false) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DBool"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePoint3DBool(string name) : base(EnumDataValueType.Bol, name, false, false, false) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DBool"/> по наименованию параметра и значениям координат
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="valueX">Значение координаты Х</param>
        /// <param name="valueY">Значение координаты Y</param>
        /// <param name="valueZ">Значение координаты Z</param>
        public DataValuePoint3DBool(string name, bool valueX, bool valueY, bool valueZ) : base(EnumDataValueType.Bol, name, valueX, valueY, valueZ) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DBool"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePoint3DBool"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePoint3DBool"/>, копируемый в этот</param>
        public DataValuePoint3DBool(DataValuePoint3DBool source) : base(source) { }
        /// <summary>
        /// Глубокое клонирование экземпляра текущего типа. Клон содержит копии всех полей текущего типа и его базовых классов.
        /// </summary>
        /// <returns>Копия текущего типа</returns>
        public override DataValueExtBase Clone() => new DataValuePoint3DBool(this);
    }

    /// <summary>
    /// Значение. тип Byte. Точка в трёхмерном пространстве
    /// </summary>
    public class DataValuePoint3DByte : DataValuePoint3DBase<byte>
    {
        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DByte() : base(EnumDataValueType.Byt, string.Empty, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DByte"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePoint3DByte(string name) : base(EnumDataValueType.Byt, name, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DByte"/> по наименованию параметра и значениям координат
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="valueX">Значение координаты Х</param>
        /// <param name="valueY">Значение координаты Y</param>
        /// <param name="valueZ">Значение координаты Z</param>
        public DataValuePoint3DByte(string name, byte valueX, byte valueY, byte valueZ) : base(EnumDataValueType.Byt, name, valueX, valueY, valueZ) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DByte"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePoint3DByte"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePoint3DByte"/>, копируемый в этот</param>
        public DataValuePoint3DByte(DataValuePoint3DByte source) : base(source) { }
        /// <summary>
        /// Глубокое клонирование экземпляра текущего типа. Клон содержит копии всех полей текущего типа и его базовых классов.
        /// </summary>
        /// <returns>Копия текущего типа</returns>
        public override DataValueExtBase Clone() => new DataValuePoint3DByte(this);
    }

    /// <summary>
    /// Значение. тип Int32. Точка в трёхмерном пространстве
    /// </summary>
    public class DataValuePoint3DInt32 : DataValuePoint3DBase<int>
    {
        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DInt32() : base(EnumDataValueType.I32, string.Empty, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DInt32"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePoint3DInt32(string name) : base(EnumDataValueType.I32, name, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DInt32"/> по наименованию параметра и значениям координат
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="valueX">Значение координаты Х</param>
        /// <param name="valueY">Значение координаты Y</param>
        /// <param name="valueZ">Значение координаты Z</param>
        public DataValuePoint3DInt32(string name, int valueX, int valueY, int valueZ) : base(EnumDataValueType.I32, name, valueX, valueY, valueZ) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DInt32"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePoint3DInt32"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePoint3DInt32"/>, копируемый в этот</param>
        public DataValuePoint3DInt32(DataValuePoint3DInt32 source) : base(source) { }
        /// <summary>
        /// Глубокое клонирование экземпляра текущего типа. Клон содержит копии всех полей текущего типа и его базовых классов.
        /// </summary>
        /// <returns>Копия текущего типа</returns>
        public override DataValueExtBase Clone() => new DataValuePoint3DInt32(this);
    }

    /// <summary>
    /// Значение. тип Int64. Точка в трёхмерном пространстве
    /// </summary>
    public class DataValuePoint3DInt64 : DataValuePoint3DBase<long>
    {
        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DInt64() : base(EnumDataValueType.I64, string.Empty, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DInt64"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePoint3DInt64(string name) : base(EnumDataValueType.I64, name, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DInt64"/> по наименованию параметра и значениям координат
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="valueX">Значение координаты Х</param>
        /// <param name="valueY">Значение координаты Y</param>
        /// <param name="valueZ">Значение координаты Z</param>
        public DataValuePoint3DInt64(string name, long valueX, long valueY, long valueZ) : base(EnumDataValueType.I64, name, valueX, valueY, valueZ) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DInt64"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePoint3DInt64"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePoint3DInt64"/>, копируемый в этот</param>
        public DataValuePoint3DInt64(DataValuePoint3DInt64 source) : base(source) { }
        /// <summary>
        /// Глубокое клонирование экземпляра текущего типа. Клон содержит копии всех полей текущего типа и его базовых классов.
        /// </summary>
        /// <returns>Копия текущего типа</returns>
        public override DataValueExtBase Clone() => new DataValuePoint3DInt64(this);
    }

    /// <summary>
    /// Значение. тип Double. Точка в трёхмерном пространстве
    /// </summary>
    public class DataValuePoint3DDouble : DataValuePoint3DBase<double>
    {
        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DDouble() : base(EnumDataValueType.Dbl, string.Empty, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DDouble"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePoint3DDouble(string name) : base(EnumDataValueType.Dbl, name, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DDouble"/> по наименованию параметра и значениям координат
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="valueX">Значение координаты Х</param>
        /// <param name="valueY">Значение координаты Y</param>
        /// <param name="valueZ">Значение координаты Z</param>
        public DataValuePoint3DDouble(string name, double valueX, double valueY, double valueZ) : base(EnumDataValueType.Dbl, name, valueX, valueY, valueZ) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DDouble"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePoint3DDouble"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePoint3DDouble"/>, копируемый в этот</param>
        public DataValuePoint3DDouble(DataValuePoint3DDouble source) : base(source) { }
        /// <summary>
        /// Глубокое клонирование экземпляра текущего типа. Клон содержит копии всех полей текущего типа и его базовых классов.
        /// </summary>
        /// <returns>Копия текущего типа</returns>
        public override DataValueExtBase Clone() => new DataValuePoint3DDouble(this);
    }

    /// <summary>
    /// Значение. тип String. Точка в трёхмерном пространстве
    /// </summary>
    public class DataValuePoint3DString : DataValuePoint3DBase<string>
    {
        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DString() : base(EnumDataValueType.Str, string.Empty, string.Empty, string.Empty, string.Empty) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DString"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePoint3DString(string name) : base(EnumDataValueType.Str, name, string.Empty, string.Empty, string.Empty) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DString"/> по наименованию параметра и значениям координат
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="valueX">Значение координаты Х</param>
        /// <param name="valueY">Значение координаты Y</param>
        /// <param name="valueZ">Значение координаты Z</param>
        public DataValuePoint3DString(string name, string valueX, string valueY, string valueZ) : base(EnumDataValueType.Str, name, valueX, valueY, valueZ) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DString"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePoint3DString"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePoint3DString"/>, копируемый в этот</param>
        public DataValuePoint3DString(DataValuePoint3DString source) : base(source) { }
        /// <summary>
        /// Глубокое клонирование экземпляра текущего типа. Клон содержит копии всех полей текущего типа и его базовых классов.
        /// </summary>
        /// <returns>Копия текущего типа</returns>
        public override DataValueExtBase Clone() => new DataValuePoint3DString(this);
    }

    /// <summary>
    /// Значение. тип Int8. Точка в трёхмерном пространстве
    /// </summary>
    public class DataValuePoint3DInt8 : DataValuePoint3DBase<sbyte>
    {
        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DInt8() : base(EnumDataValueType.I8, string.Empty, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DInt8"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePoint3DInt8(string name) : base(EnumDataValueType.I8, name, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DInt8"/> по наименованию параметра и значениям координат
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="valueX">Значение координаты Х</param>
        /// <param name="valueY">Значение координаты Y</param>
        /// <param name="valueZ">Значение координаты Z</param>
        public DataValuePoint3DInt8(string name, sbyte valueX, sbyte valueY, sbyte valueZ) : base(EnumDataValueType.I8, name, valueX, valueY, valueZ) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DInt8"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePoint3DInt8"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePoint3DInt8"/>, копируемый в этот</param>
        public DataValuePoint3DInt8(DataValuePoint3DInt8 source) : base(source) { }
        /// <summary>
        /// Глубокое клонирование экземпляра текущего типа. Клон содержит копии всех полей текущего типа и его базовых классов.
        /// </summary>
        /// <returns>Копия текущего типа</returns>
        public override DataValueExtBase Clone() => new DataValuePoint3DInt8(this);
    }

    /// <summary>
    /// Значение. тип Int16. Точка в трёхмерном пространстве
    /// </summary>
    public class DataValuePoint3DInt16 : DataValuePoint3DBase<short>
    {
        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DInt16() : base(EnumDataValueType.I16, string.Empty, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DInt16"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePoint3DInt16(string name) : base(EnumDataValueType.I16, name, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DInt16"/> по наименованию параметра и значениям координат
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="valueX">Значение координаты Х</param>
        /// <param name="valueY">Значение координаты Y</param>
        /// <param name="valueZ">Значение координаты Z</param>
        public DataValuePoint3DInt16(string name, short valueX, short valueY, short valueZ) : base(EnumDataValueType.I16, name, valueX, valueY, valueZ) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DInt16"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePoint3DInt16"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePoint3DInt16"/>, копируемый в этот</param>
        public DataValuePoint3DInt16(DataValuePoint3DInt16 source) : base(source) { }
        /// <summary>
        /// Глубокое клонирование экземпляра текущего типа. Клон содержит копии всех полей текущего типа и его базовых классов.
        /// </summary>
        /// <returns>Копия текущего типа</returns>
        public override DataValueExtBase Clone() => new DataValuePoint3DInt16(this);
    }

    /// <summary>
    /// Значение. тип UInt16. Точка в трёхмерном пространстве
    /// </summary>
    public class DataValuePoint3DUInt16 : DataValuePoint3DBase<UInt16>
    {
        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DUInt16() : base(EnumDataValueType.U16, string.Empty, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DUInt16"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePoint3DUInt16(string name) : base(EnumDataValueType.U16, name, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DUInt16"/> по наименованию параметра и значениям координат
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="valueX">Значение координаты Х</param>
        /// <param name="valueY">Значение координаты Y</param>
        /// <param name="valueZ">Значение координаты Z</param>
        public DataValuePoint3DUInt16(string name, UInt16 valueX, UInt16 valueY, UInt16 valueZ) : base(EnumDataValueType.U16, name, valueX, valueY, valueZ) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DUInt16"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePoint3DUInt16"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePoint3DUInt16"/>, копируемый в этот</param>
        public DataValuePoint3DUInt16(DataValuePoint3DUInt16 source) : base(source) { }
        /// <summary>
        /// Глубокое клонирование экземпляра текущего типа. Клон содержит копии всех полей текущего типа и его базовых классов.
        /// </summary>
        /// <returns>Копия текущего типа</returns>
        public override DataValueExtBase Clone() => new DataValuePoint3DUInt16(this);
    }

    /// <summary>
    /// Значение. тип UInt32. Точка в трёхмерном пространстве
    /// </summary>
    public class DataValuePoint3DUInt32 : DataValuePoint3DBase<uint>
    {
        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DUInt32() : base(EnumDataValueType.U32, string.Empty, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DUInt32"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePoint3DUInt32(string name) : base(EnumDataValueType.U32, name, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DUInt32"/> по наименованию параметра и значениям координат
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="valueX">Значение координаты Х</param>
        /// <param name="valueY">Значение координаты Y</param>
        /// <param name="valueZ">Значение координаты Z</param>
        public DataValuePoint3DUInt32(string name, UInt32 valueX, UInt32 valueY, UInt32 valueZ) : base(EnumDataValueType.U32, name, valueX, valueY, valueZ) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DUInt32"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePoint3DUInt32"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePoint3DUInt32"/>, копируемый в этот</param>
        public DataValuePoint3DUInt32(DataValuePoint3DUInt32 source) : base(source) { }
        /// <summary>
        /// Глубокое клонирование экземпляра текущего типа. Клон содержит копии всех полей текущего типа и его базовых классов.
        /// </summary>
        /// <returns>Копия текущего типа</returns>
        public override DataValueExtBase Clone() => new DataValuePoint3DUInt32(this);
    }

    /// <summary>
    /// Значение. тип UInt64. Точка в трёхмерном пространстве
    /// </summary>
    public class DataValuePoint3DUInt64 : DataValuePoint3DBase<UInt64>
    {
        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DUInt64() : base(EnumDataValueType.U64, string.Empty, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DUInt64"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePoint3DUInt64(string name) : base(EnumDataValueType.U64, name, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DUInt64"/> по наименованию параметра и значениям координат
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="valueX">Значение координаты Х</param>
        /// <param name="valueY">Значение координаты Y</param>
        /// <param name="valueZ">Значение координаты Z</param>
        public DataValuePoint3DUInt64(string name, UInt64 valueX, UInt64 valueY, UInt64 valueZ) : base(EnumDataValueType.U64, name, valueX, valueY, valueZ) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DUInt64"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePoint3DUInt64"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePoint3DUInt64"/>, копируемый в этот</param>
        public DataValuePoint3DUInt64(DataValuePoint3DUInt64 source) : base(source) { }
        /// <summary>
        /// Глубокое клонирование экземпляра текущего типа. Клон содержит копии всех полей текущего типа и его базовых классов.
        /// </summary>
        /// <returns>Копия текущего типа</returns>
        public override DataValueExtBase Clone() => new DataValuePoint3DUInt64(this);
    }

    /// <summary>
    /// Значение. тип Single. Точка в трёхмерном пространстве
    /// </summary>
    public class DataValuePoint3DSingle : DataValuePoint3DBase<Single>
    {
        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint3DSingle() : base(EnumDataValueType.Sgl, string.Empty, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DSingle"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValuePoint3DSingle(string name) : base(EnumDataValueType.Sgl, name, 0, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DSingle"/> по наименованию параметра и значениям координат
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="valueX">Значение координаты Х</param>
        /// <param name="valueY">Значение координаты Y</param>
        /// <param name="valueZ">Значение координаты Z</param>
        public DataValuePoint3DSingle(string name, Single valueX, Single valueY, Single valueZ) : base(EnumDataValueType.Sgl, name, valueX, valueY, valueZ) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint3DSingle"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValuePoint3DSingle"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePoint3DSingle"/>, копируемый в этот</param>
        public DataValuePoint3DSingle(DataValuePoint3DSingle source) : base(source) { }
        /// <summary>
        /// Глубокое клонирование экземпляра текущего типа. Клон содержит копии всех полей текущего типа и его базовых классов.
        /// </summary>
        /// <returns>Копия текущего типа</returns>
        public override DataValueExtBase Clone() => new DataValuePoint3DSingle(this);
    }
}
