using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TypeSwitchExtensions;
using UniversalDataV4.Constants;
using static UniversalDataV4.Constants.ConstantTypes;
using UniversalDataV4.Convert;
using UniversalDataV4.Exceptions;
using UniversalDataV4.Others;
using UniversalDataV4.Values;
using static UniversalDataV4.Convert.DataConvert;
using System.Reflection;
using System.Windows.Media.Media3D;
using System.Xml.Serialization;

namespace UniversalDataV4.Values
{
    /// <summary>
    /// Базовый класс для типа значения - перечисления. Является производным от класса <see cref="DataValueExtBase"/>
    /// </summary>
    public abstract class DataValueEnumBase : DataValueExtBase
    {
        /// <summary>
        /// Значение типа данных Перечисление, т. е. в реалии это переменная object
        /// </summary>
        protected object value;
        /// <summary>
        /// Полное наименование типа (пространство и имя) экземпляра перечисления. Это дополнительный параметр для библиотеки перечислений
        /// </summary>
        [XmlIgnore] public string TypeFull = string.Empty;
        /// <summary>
        /// Имя блока библиотеки перечислений. Это дополнительный параметр для библиотеки перечислений
        /// </summary>
        [XmlIgnore] public string AsmName = string.Empty;

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValueEnumBase() : base(EnumDataValueType.Enum) { }

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValueEnumBase(EnumDataValueType valueType) : base(EnumDataValueType.Enum) { }

        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValueEnumBase(EnumDataValueType valueType, string name) : base(EnumDataValueType.Enum, name) { }
        
        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValueEnumBase(DataValueEnumBase source) => source.CopyTo(this);

        /// <summary>
        /// Вспомогательная функция копирования полей данных текущего экземпляра в другой
        /// </summary>
        /// <param name="target">Экземпляр типа <see cref="DataValueEnumBase"/>, в который выполняется копирование полей текущего типа</param>
        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);
            DataValueEnumBase dst = (DataValueEnumBase)target;
            dst.value = value; dst.TypeFull = TypeFull; dst.AsmName = AsmName;
        }

        /// <summary>
        /// Вспомогательная функция инициализации дополнительных данных для конвертации
        /// </summary>
        protected override void InitExt()
        {
            // On read the value is turned into a string, or null (no attribute) when there is no
            // value. On write the incoming object is stored as it is,
            // usually the name string from XML, and it is resolved to an enum member later by
            // Validate.
            converInfos = new Convernfo[] {
                new Convernfo() {dataType = Convernfo.EnumValueType.Value, nameValue = "V", type = typeof(String),
                    delegateGetValue = delegate() { return value?.ToString(); },
                    delegateSetValue = delegate(object valueObj) { value = valueObj; } }
            };
        }

        /// <summary>
        /// Получить-установить значение перечисления
        /// </summary>
        [XmlIgnore]
        public object Value
        {
            // Reading the value first tries to resolve a stored name string into an enum member.
            // If that fails, the getter returns null rather than the raw string.
            get { if (!Validate()) return null; return value; }
            set
            {
                this.value = value;
                change = true;
            }
        }

        /// <summary>
        /// Получить-установить значение перечисления в строковом виде
        /// </summary>
        [XmlAttribute("V")]
        public string ValueXml
        {
            get { ValueToString("V", out string ret, EnumStringFormat.XmlSmall); return ret; }
            set => ValueFromString("V", value, EnumStringFormat.XmlSmall);
        }

        /// <summary>
        /// Валидация. Если в текущих данных было только полное имя типа, то вызов этой функции найдёт текущий тип и заполнит данные
        /// </summary>
        /// <returns></returns>
        public bool Validate()
        {
            try
            {
                // A null value cannot be resolved.
                if (value == null) return false;
                // A value that is already an enum member needs no lookup.
                if (value.GetType().BaseType.Name.Equals("Enum")) return true;
                // Apart from enum members, only strings can be resolved; any other type is
                // rejected.
                if (!value.GetType().Name.Equals("String")) return false;
                // The enum type is found by scanning the assemblies already loaded into the
                // domain, matching AsmName and then TypeFull. An assembly that has not been loaded
                // yet is not found, and the result is false.
                Type tt = AppDomain.CurrentDomain.GetAssemblies()
                        .Where(x => x.GetName().Name == AsmName)
                        .SelectMany(x => x.GetTypes())
                        .FirstOrDefault(x => x.FullName == TypeFull);
                if (tt == null) return false;
                // Enum.Parse replaces the stored string with the enum member, so later calls
                // return early at the enum check above. A name that is not a member throws, and
                // the catch below turns that into false.
                value=Enum.Parse(tt, (string)value);
                return true;
            }
            catch
            {
                return false;
            }        
        }
    }

    /// <summary>
    /// Значение. тип Enum. Параметр перечисления - в реалии объект произвольного типа
    /// </summary>
    public class DataValueEnum : DataValueEnumBase
    {
        /// <summary>
        /// Создание экземпляра типа <see cref="DataValueEnum"/>
        /// </summary>
        public DataValueEnum() : this(string.Empty, false) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValueEnum"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        public DataValueEnum(string name) : this(name, false) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValueEnum"/> по наименованию параметра и значению
        /// </summary>
        /// <param name="name">Наименование параметра/value</param>
        /// <param name="value">Значение</param>
        public DataValueEnum(string name, object value) : base(EnumDataValueType.Enum, name) { Value = value; }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValueEnum"/> копированием полей данных и общих полей экземпляра типа <see cref="DataValueEnum"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValueEnum"/>, копируемый в этот</param>
        public DataValueEnum(DataValueEnum source) : base(source) { }
    }
}
