using System;
using UniversalDataV4.Constants;
using static UniversalDataV4.Constants.ConstantTypes;
using UniversalDataV4.Convert;
using static UniversalDataV4.Convert.DataConvert;
using UniversalDataV4.DataStructures;
using UniversalDataV4.Exceptions;
using UniversalDataV4.Others;
using ZalnetorType = System.Single;
using ZalnetorValue = UniversalDataV4.Values.DataValuePoint2DSingle;

namespace UniversalDataV4.Values
{
    /// <summary>
    /// Значение. тип Single. Точка в двухмерном пространстве
    /// </summary>
    public class DataValuePoint2DSingle : DataValuePoint2DBase<ZalnetorType>
    {
        /// <summary>
        /// Конструктор сборщика, отвечающего
        /// </summary>
        public DataValuePoint2DSingle() : base(EnumDataValueType.Sgl, string.Empty, 0, 0)
        { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint2DSingle"/> по наименованию параметра
        /// </summary>
        /// <param name="name">Наименование параметра/value value</param>
        public DataValuePoint2DSingle(string name) : base(EnumDataValueType.Sgl, name, 0, 0) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint2DSingle"/> по наименованию параметра и значениям координат
        /// </summary>
        /// <param name="name">Наименование параметра/value value</param>
        /// <param name="valueX">Значение координаты Х</param>
        /// <param name="valueY">Значение координаты Y</param>
        public DataValuePoint2DSingle(string name, ZalnetorType valueX, ZalnetorType valueY) : base(EnumDataValueType.Sgl, name, valueX, valueY) { }

        /// <summary>
        /// Создание экземпляра типа <see cref="DataValuePoint2DSingle"/> копированием полей данных и общих полей экземпляра типа <see cref="ZalnetorValue"/>
        /// </summary>
        /// <param name="source">Экземпляр типа <see cref="DataValuePoint2DSingle"/>, копируемый в этот</param>
        public DataValuePoint2DSingle(ZalnetorValue source) : base(source) { }
        /// <summary>
        /// Глубокое клонирование экземпляра текущего типа. Клон содержит копии всех полей текущего типа и его базовых классов.
        /// </summary>
        /// <returns>Копия текущего типа</returns>
        public override DataValueExtBase Clone() => new ZalnetorValue(this);
    }
}
