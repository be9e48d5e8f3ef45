/*
 * Defines the XML root SrvInfoBase, whose ten string properties are all written as attributes.
 * Together they identify the program, project, application and language, the target area and
 * location, and the user. XmlSerializer leaves out any attribute whose property is null.
 */
using static FrameworkClasses.Common.FrameworkConstants;
using FrameworkClasses.Common;
using XUtils.Classes;
using System.Xml.Serialization;
using XUtils;

namespace FrameworkClasses.Common {
    [XmlRoot("SrvInfoBase")]
	public class SrvInfoBase {
        [XmlAttribute("ProgName")]
        public string ProgName { get; set; }
        [XmlAttribute("ProgVer")]
        public string ProgVer { get; set; }
        [XmlAttribute("ProjName")]
        public string ProjName { get; set; }
        [XmlAttribute("AppName")]
        public string AppName { get; set; }
        [XmlAttribute("AppCode")]
        public string AppCode { get; set; }
        [XmlAttribute("AppLang")]
        public string AppLang { get; set; }
        [XmlAttribute("TargetArea")]
        public string TargetArea { get; set; }          //Name
        [XmlAttribute("TargetLoc")]
        public string TargetLoc { get; set; }           //Name
        [XmlAttribute("UserIdent")]
        public string UserIdent { get; set; }
        [XmlAttribute("UserPswd")]
        public string UserPswd { get; set; }
    }

}
