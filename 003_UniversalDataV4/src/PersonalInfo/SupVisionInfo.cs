/*
 * Holds the three texts of a supervisor record, each empty by default. XmlSerializer writes the
 * public XML-named fields as elements and ignores the properties, which read and write those same
 * fields.
 */
using System.Xml.Serialization;

namespace UniversalDataV4.PersonalInfo
{
    /// <summary>
    /// Supervisor of the measurements (name, address, contact); stored with XmlSerializer
    /// </summary>
    public class SupVisionInfo
    {
        [XmlElement("Name")] public string NameXML = string.Empty;
        [XmlElement("Address")] public string AddressXML = string.Empty;
        [XmlElement("Contact")] public string ContactXML = string.Empty;

        [XmlIgnore] public string Name { get => NameXML; set => NameXML = value; }
        [XmlIgnore] public string Address { get => AddressXML; set => AddressXML = value; }
        [XmlIgnore] public string Contact { get => ContactXML; set => ContactXML = value; }
    }
}
