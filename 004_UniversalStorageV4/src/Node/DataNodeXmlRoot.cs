using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UniversalDataV4.Node;
using UniversalDataV4.NodeMemory;
using UniversalDataV4.Values;
using UniversalDataV4.ValuesInfos;
using static UniversalDataV4.Constants.ConstantTypes;

namespace UniversalXmlV4.Node
{
    /// <summary>
    /// The store as XML files: one folder per node (named by its creation ticks) holding the
    /// node's value in Value.xml; child nodes are its subfolders, except below a record, whose
    /// parts are in-memory nodes. The root folder is the store.
    /// </summary>
    public class DataNodeXml : DataNodeBase
    {
        const string valueFile = "Value.xml";

        protected DataNodeXml(DataNodeXml parent, string directory) : base(parent) { DirPath = directory; }

        public string DirPath { get; }
        string FilePath => Path.Combine(DirPath, valueFile);

        protected override List<DataNodeBase> ReadChildren()
        {
            // A record keeps its sets, lists and values in its own Value.xml; they are its children.
            if (Value is DataValueInfoDevice) { return DataNodeMemory.PartsOf(this); }
            List<DataNodeBase> list = new List<DataNodeBase>();
            if (!Directory.Exists(DirPath)) { return list; }

            string[] dirs = Directory.GetDirectories(DirPath);
            Array.Sort(dirs, StringComparer.Ordinal);
            foreach (string dir in dirs)
            {
                DataNodeXml node = new DataNodeXml(this, dir);
                if (File.Exists(node.FilePath))
                {
                    node.Load();
                    list.Add(node);
                }
            }
            return list;
        }

        protected override DataNodeBase NewChild(EnumAddChildType addChildType)
        {
            long ticks = DateTime.Now.Ticks;
            string dir;
            while (Directory.Exists(dir = Path.Combine(DirPath, ticks.ToString())) || children.Exists(c => ((DataNodeXml)c).DirPath == dir))
            { ticks++; }
            return new DataNodeXml(this, dir);
        }

        protected override void Delete(DataNodeBase node)
        {
            if (node is DataNodeMemory) { DataNodeMemory.RemovePart(this, node); return; }
            if (Directory.Exists(((DataNodeXml)node).DirPath)) { Directory.Delete(((DataNodeXml)node).DirPath, true); }
        }

        public override void Load()
        {
            using (XmlReader reader = XmlReader.Create(FilePath))
            {
                reader.MoveToContent();
                Type type = System.Type.GetType(reader.GetAttribute("Type"), true);
                reader.ReadStartElement();
                reader.MoveToContent();
                Value = (DataValueExtBase)new XmlSerializer(type).Deserialize(reader);
            }
        }

        public override void Update()
        {
            Directory.CreateDirectory(DirPath);
            if (Value == null) { return; }

            Type type = Value.GetType();
            using (XmlWriter writer = XmlWriter.Create(FilePath, new XmlWriterSettings() { Indent = true }))
            {
                writer.WriteStartElement("Node");
                writer.WriteAttributeString("Type", type.FullName + ", " + type.Assembly.GetName().Name);
                new XmlSerializer(type).Serialize(writer, Value);
                writer.WriteEndElement();
            }
        }
    }

    /// <summary>
    /// Root of the XML store in the given folder (created when missing). Its value, of type User
    /// (the viewer creates patients under it), is not stored.
    /// </summary>
    public class DataNodeXmlRoot : DataNodeXml
    {
        public DataNodeXmlRoot(string xmlDirectory) : base(null, xmlDirectory)
        {
            Directory.CreateDirectory(xmlDirectory);
            Value = new DataValueInfoHighBase(EnumDataValueType.User, xmlDirectory);
        }
    }
}
