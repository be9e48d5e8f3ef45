/*
 * Defines the XML form of a user permission record: an identifier, a state flag value and a list
 * of blocked passwords. The list starts empty, so XML that omits it leaves no null.
 */
using FrameworkClasses.Common;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FrameworkClasses.Common {


    /// <summary>
    /// permission file
    /// </summary>
    [XmlRoot("UserPermission")]
    public class UserPermission {
        [XmlElement("UserIdent")]
        public string UserIdent { get; set; }

        [XmlElement("State")]
        public FrameworkConstants.EnumUserPermissionState state { get; set; }

        [XmlArray("BlockedPswds")]
        [XmlArrayItem("UserPswd", typeof(string))]
        public List<string> blockedUserPswds = new List<string>();
    }

}
