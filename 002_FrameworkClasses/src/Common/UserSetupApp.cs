/*
 * Defines per-user application settings serialized under the UserSetupApp root: a profile switch,
 * window position, a primary-monitor flag that defaults to true, and server and client addresses
 * and ports. The ports are stored as strings, so code must parse them before using them as
 * numbers.
 */
using System.Xml.Serialization;
using XUtils.Classes;
using FrameworkClasses.Common;
using XUtils.Infos;
using XUtils.Setup;
using XUtils;

namespace FrameworkClasses.Common {
    [XmlRoot("UserSetupApp")]
    public class UserSetupApp {

        [XmlElement("ProfileEnable")]
        public bool ProfileEnable;

        [XmlElement("WindowPosition")]
        public SetupDialogPosition WindowPosition = new SetupDialogPosition();

        [XmlElement("MonitorPrimary")]
        public bool MonitorPrimary = true;

        #region API local server
        [XmlElement("ServerAddress")]
        public string ServerAddress = string.Empty;
        [XmlElement("ServerPort")]
        public string ServerPort = string.Empty;

        [XmlElement("ClientAddress")]
        public string ClientAddress = string.Empty;
        [XmlElement("ClientPort")]
        public string ClientPort = string.Empty;
        #endregion

    }

}
