using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace XUtils.Xml
{
    /// <summary>
    /// Class to/from XML (XmlSerializer); element names are the property names.
    /// </summary>
    public class XmlSerialization
    {
        [Flags]
        public enum EnumParams
        {
            None = 0x00,
            /// <summary>
            /// Without the XML declaration
            /// </summary>
            OmitXmlDescription = 0x01,
            /// <summary>
            /// Without the XML declaration, indentation and namespace declarations
            /// </summary>
            Mini = OmitXmlDescription | 0x02,
        }

        public static string ClassToXmlString<T>(T data, EnumParams param = EnumParams.None)
        {
            var settings = new XmlWriterSettings()
            {
                OmitXmlDeclaration = param.HasFlag(EnumParams.OmitXmlDescription),
                Indent = !param.HasFlag(EnumParams.Mini),
                Encoding = Encoding.UTF8,
            };
            var namespaces = new XmlSerializerNamespaces();
            if (param.HasFlag(EnumParams.Mini))
                namespaces.Add(string.Empty, string.Empty);

            using (var sw = new Utf8StringWriter())
            {
                using (var writer = XmlWriter.Create(sw, settings))
                {
                    new XmlSerializer(typeof(T)).Serialize(writer, data, param.HasFlag(EnumParams.Mini) ? namespaces : null);
                }
                return sw.ToString();
            }
        }

        /// <summary>
        /// Null when the text is no XML of T.
        /// </summary>
        public static T XmlStringToClass<T>(string xml) where T : class
        {
            try
            {
                using (var sr = new StringReader(xml))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(sr);
                }
            }
            catch
            {
                return null;
            }
        }

        public static void ClassToXmlFile<T>(string dir, string fileName, T data)
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, fileName), ClassToXmlString(data), Encoding.UTF8);
        }

        /// <summary>
        /// Null when the file is missing or holds no XML of T.
        /// </summary>
        public static T XmlFileToClass<T>(string dir, string fileName) where T : class
        {
            string path = Path.Combine(dir, fileName);
            if (!File.Exists(path))
                return null;
            return XmlStringToClass<T>(File.ReadAllText(path));
        }
    }

    internal class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding => Encoding.UTF8;
    }

    /// <summary>
    /// The same serializer under its second name.
    /// </summary>
    public class XmlSerialization02 : XmlSerialization
    {
    }
}
