/*
 * Describes the XML layout of a module's task menu: ModuleConfig holds Sections, each Section
 * holds Groups, each Group holds Blocks, and each Block holds a mixed Items list of Task, Text and
 * Ref entries. Every node inherits the Hide and Ident attributes from FrmItemBase. Fields marked
 * [XmlIgnore] carry runtime state that is not read from the file.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FrameworkClasses.Common
{
    [XmlRoot("ModuleConfig")]
    public class FrmModuleTasksConfig
    {
        [XmlArray("Sections")]
        [XmlArrayItem("Section", typeof(FrmSection))]
        public List<FrmSection> sections { get; set; }

    }

    public class FrmItemBase
    {
        [XmlAttribute("Hide")]
        public bool Hide = false;

        /// <summary>
        /// Not read from XML, so it stays false until runtime code sets it.
        /// </summary>
        [XmlIgnore]
        public bool Enable = false;

        [XmlAttribute("Ident")]
        public string Ident = string.Empty;


    }

    public class FrmSection : FrmItemBase
    {

        [XmlAttribute]
        public string Name { get; set; }

        [XmlArray("Groups")]
        [XmlArrayItem("Group", typeof(FrmGroup))]
        public List<FrmGroup> groups { get; set; }

    }


    //blok skupiny tasků
    public class FrmGroup : FrmItemBase
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlArray("Blocks")]
        [XmlArrayItem("Block", typeof(FrmBlock))]
        public List<FrmBlock> blocks { get; set; }
    }

    public class FrmBlock : FrmItemBase
    {
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// A block without a FontSize attribute keeps 25.
        /// </summary>
        [XmlAttribute]
        public int FontSize = 25;

        [XmlIgnore]
        public System.Windows.Media.Color color = System.Windows.Media.Colors.Black;

        /// <summary>
        /// The element name of each child picks its type, so &lt;Task&gt;, &lt;Text&gt; and
        /// &lt;Ref&gt; load into FrmTaskConfig, FrmTextConfig and FrmRefConfig within one list;
        /// elements with other names are not loaded into it.
        /// </summary>
        [XmlArray("Items")]
        [XmlArrayItem("Task", typeof(FrmTaskConfig))]
        [XmlArrayItem("Text", typeof(FrmTextConfig))]
        [XmlArrayItem("Ref", typeof(FrmRefConfig))]
        public List<FrmItemBase> tasks { get; set; }
    }

    public class FrmTextConfig : FrmItemBase
    {
        [XmlAttribute]
        public string File { get; set; }
    }

    public class FrmRefConfig : FrmItemBase
    {
        [XmlAttribute]
        public string Text { get; set; }

        [XmlAttribute]
        public string File { get; set; }
    }

    //konfigurace jedné instance úkolu 
    public class FrmTaskConfig : FrmItemBase
    {
        [XmlAttribute]
        public string Class { get; set; }


        [XmlAttribute]
        public string SubTask { get; set; }

        [XmlAttribute]
        public string Texts { get; set; }

        [XmlAttribute]
        public string Manual { get; set; }

        //pro praci s tasky
        [XmlIgnore]
        public List<ModuleBase.TaskEntry> moduleItems = null;
    }
}
