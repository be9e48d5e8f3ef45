/*
 * Describes the main configuration that XmlSerializer reads and writes. ConfigMain is the
 * top-level type and carries server-communication flags, text file names, theme, manual and
 * file-server settings, app and author info, and two lists of item types defined below. Each
 * public field maps to the XML element, array or attribute named in the attribute above it, so
 * renaming a field leaves the XML unchanged, but changing an attribute's name breaks existing
 * files. Every list is created by its initializer, so a file that omits an array still leaves an
 * empty list rather than null.
 */
using FrameworkClasses.Common;
using System.Collections.Generic;
using System.Xml.Serialization;
using XUtils.Infos;


namespace FrameworkClasses.Common {

    public class ConfigMain {

        [XmlElement("ConfigName")]
        public string configName = string.Empty;

        /// <summary>
        /// Because EnumCommunWithServer is a [Flags] enum, a combined value is written as
        /// space-separated member names, for example "ServerCommunEnable TaskData".
        /// </summary>
        [XmlElement("SettingsServer")]
        public FrameworkConstants.EnumCommunWithServer settingsServer;

        [XmlElement("FrameworkTexts")]
        public string frameworkTextsFile = string.Empty;

        [XmlElement("ModuleTexts")]
        public string moduleTextsFile = string.Empty;

        [XmlArray("OthersTexts")]
        [XmlArrayItem("OtherText", typeof(XUtils.Classes.KeyValuePair))]
        public List<XUtils.Classes.KeyValuePair> othersTexts = new List<XUtils.Classes.KeyValuePair>();

        [XmlArray("ExItems")]
        [XmlArrayItem("ExItem", typeof(ConfigMainExItem))]
        public List<ConfigMainExItem> exItems = new List<ConfigMainExItem>();

        [XmlArray("EnItems")]
        [XmlArrayItem("EnItem", typeof(ConfigMainEnItem))]
        public List<ConfigMainEnItem> enItems = new List<ConfigMainEnItem>();

        [XmlElement("GraphicsTheme")]
        public string graphicsThemeDirAndFile = string.Empty;         // base dir (Common) to themes

        [XmlArray("AppTextTasks")]
        [XmlArrayItem("TaskInfo", typeof(string))]
        public List<string> appTextTasks = new List<string>(); // info during init Enable tasks (Task1, Task2, Task3)

        [XmlElement("ManualName")]
        public string manualName = string.Empty;

        [XmlElement("FilesServer")]
        public string filesServer = string.Empty;         // file server address (task data, tech messages)

        #region Team
        [XmlElement("App")]
        public XUtils.Infos.InfoApp App = new InfoApp();    //Application info

        /// <summary>
        /// The XML uses Authors and Author, while the field is spelled Autors, so code must use
        /// that spelling.
        /// </summary>
        [XmlArray("Authors")]
        [XmlArrayItem("Author", typeof(InfoAuthor))]
        public List<InfoAuthor> Autors = new List<InfoAuthor>();      //  authors
        #endregion
    }



    /// <summary>
    /// One ExItem element whose values are all XML attributes. XmlSerializer needs the
    /// parameterless constructor to create the object.
    /// </summary>
    public class ConfigMainExItem {

        /// <summary>
        /// None is 0, so an item read without a PosSct or PosGrp attribute gets None.
        /// </summary>
        public enum EnumPos {
            None,
            First,
            Last
        }

        [XmlAttribute("PosSct")]
        public EnumPos posSection;

        [XmlAttribute("PosGrp")]
        public EnumPos posGroup;

        [XmlAttribute("Section")]
        public string section = string.Empty;

        [XmlAttribute("Group")]
        public string group = string.Empty;

        [XmlAttribute("Text")]
        public string text = string.Empty;

        public ConfigMainExItem() {
        }
    }

    /// <summary>
    /// One EnItem element that pairs a user type with two group values and an identifier. The
    /// identifier is written as the LocalIdent attribute, although the field is named UserIdent.
    /// </summary>
    public class ConfigMainEnItem {

        [XmlAttribute("UserType")]
        public XUtils.Security.UserIdentAndPsw.EnumUserType UserType;

        [XmlAttribute("ExtraGroup")]
        public XUtils.Security.UserIdentAndPsw.EnumAddGroups ExtraGroup;

        [XmlAttribute("ExpermGroup")]
        public XUtils.Security.UserIdentAndPsw.EnumAddGroups ExpermGroup;

        [XmlAttribute("LocalIdent")]
        public string UserIdent = string.Empty;

        public ConfigMainEnItem() {
        }
    }

}
