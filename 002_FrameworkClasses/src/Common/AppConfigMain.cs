/*
 * Holds four string fields for an application's data path, setup path, config name and current
 * language, each starting empty rather than null.
 */
using System.Xml.Serialization;
using XUtils.Infos;
using XUtils.Setup;

using static FrameworkClasses.Common.FrameworkConstants;

namespace FrameworkClasses.Common {
    public class AppConfigMain {
        public string appFilesDataPath = string.Empty;
        public string appFilesSetupPath = string.Empty;
        public string appConfigName = string.Empty;
        public string appLanguageActual = string.Empty;
    }    
}
