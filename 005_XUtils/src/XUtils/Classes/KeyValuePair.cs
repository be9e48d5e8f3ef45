using System.Xml.Serialization;

namespace XUtils.Classes
{
    /// <summary>
    /// Klic a hodnota string
    /// </summary>
    public class KeyValuePair
    {
        /// <summary>
        /// Klíč
        /// </summary>
        [XmlAttribute("Key")]
        public string key = null;

        /// <summary>
        /// Hodnota
        /// </summary>
        [XmlAttribute("Value")]
        public string value = null;
    }
}
