/*
 * Stores a two-dimensional table of values and converts it to and from XML as its two sizes plus a
 * flat list of texts, row by row. The sizes and the flat list are only views over the one Values
 * array, so XML attributes X and Y must be read before the V elements for the array to have its
 * size when the values arrive. The derived classes fix the element type to bool or string.
 */
using System.Xml.Serialization;
using UniversalDataV4.Convert;
using static UniversalDataV4.Constants.ConstantTypes;

namespace UniversalDataV4.Values
{
    /// <summary>
    /// Table of values [x, y]; stored in XML by its size (X, Y) and the values row by row (V)
    /// </summary>
    public abstract class DataValueMatrix2DBase<T> : DataValueExtBase
    {
        public DataValueMatrix2DBase(EnumDataValueType valueType, string name, ushort sizeX, ushort sizeY) : base(EnumDataValueType.Mtx2D | valueType, name)
        {
            Values = new T[sizeX, sizeY];
        }

        [XmlIgnore]
        public T[,] Values { get; set; } = new T[0, 0];

        /// <summary>
        /// Setting either size makes a new empty array, so any values held so far are dropped.
        /// </summary>
        [XmlAttribute("X")]
        public int SizeX { get => Values.GetLength(0); set => Values = new T[value, SizeY]; }

        [XmlAttribute("Y")]
        public int SizeY { get => Values.GetLength(1); set => Values = new T[SizeX, value]; }

        [XmlElement("V", IsNullable = true)]
        public string[] ValuesXml
        {
            get
            {
                string[] all = new string[Values.Length];
                // Flat index i maps to [i / SizeY, i % SizeY]: with SizeX 2 and SizeY 3, i = 4 is
                // [1, 1]. An empty table gives an empty list, so a SizeY of zero is never divided
                // by.
                for (int i = 0; i < all.Length; i++) all[i] = DataConvert.ToString(Values[i / SizeY, i % SizeY], typeof(T), DataConvert.EnumStringFormat.XmlSmall);
                return all;
            }
            set
            {
                // Null entries are skipped, so those elements keep their default value.
                for (int i = 0; i < value.Length; i++)
                    if (value[i] != null) Values[i / SizeY, i % SizeY] = (T)DataConvert.FromString(value[i], typeof(T), DataConvert.EnumStringFormat.XmlSmall);
            }
        }

        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);
            ((DataValueMatrix2DBase<T>)target).Values = (T[,])Values.Clone();
        }
    }

    public class DataValueMatrix2DBool : DataValueMatrix2DBase<bool>
    {
        public DataValueMatrix2DBool() : this(string.Empty, 0, 0) { }

        public DataValueMatrix2DBool(string name, ushort sizeX, ushort sizeY) : base(EnumDataValueType.Bol, name, sizeX, sizeY) { }
    }

    public class DataValueMatrix2DString : DataValueMatrix2DBase<string>
    {
        public DataValueMatrix2DString() : this(string.Empty, 0, 0) { }

        public DataValueMatrix2DString(string name, ushort sizeX, ushort sizeY) : base(EnumDataValueType.Str, name, sizeX, sizeY) { }
    }
}
