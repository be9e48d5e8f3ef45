using System.Xml.Serialization;

namespace XUtils.Classes
{
    /// <summary>
    /// Klic a hodnota - genericke
    /// </summary>
    /// <typeparam name="T">Typ klice</typeparam>
    /// <typeparam name="U">Typ hodnoty</typeparam>
    public class KeyValuePairGener<T, U>
    {
        /// <summary>
        /// Klíč
        /// </summary>
        [XmlAttribute("Key")]
        public T key;

        /// <summary>
        /// Hodnota
        /// </summary>
        [XmlAttribute("Value")]
        public U value;
    }
}
