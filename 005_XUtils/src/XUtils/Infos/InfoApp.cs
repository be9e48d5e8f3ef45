using System.Xml.Serialization;
using XUtils.Security;

namespace XUtils.Infos
{
    /// <summary>
    /// Info about the application; read from the element App of the program's config XML. Every
    /// part exists after construction, also when the XML leaves it out.
    /// </summary>
    public class InfoApp
    {
        /// <summary>
        /// Base info; travels inside the signed activation and validation messages.
        /// </summary>
        public class InfoAppBase
        {
            public string Language { get; set; }
            public string System { get; set; }
            public string AppNameFull { get; set; }
            public string AppNameShort { get; set; }
            public string AppIdent { get; set; }
            public string ProgVer { get; set; }
            public string ProjName { get; set; }
        }

        public class InfoAppDesc
        {
            public string Full { get; set; }
            public string Short { get; set; }
            public string Info { get; set; }
        }

        public class InfoAppExt
        {
            /// <summary>
            /// '|'-separated list, e.g. "A|B"
            /// </summary>
            public string TargetArea { get; set; } = string.Empty;
            /// <summary>
            /// '|'-separated list
            /// </summary>
            public string TargetLocation { get; set; } = string.Empty;
            public string ProgName { get; set; }
        }

        public class InfoAppActivation
        {
            public AppActConstants.EnumAppActFlags Flags { get; set; }
            public string SignKey { get; set; }
            public string ServerAddress { get; set; }
            public string ServerPsw { get; set; }
        }

        public class InfoAppValidation
        {
            public AppValidConstants.EnumAppValidFlags Flags { get; set; }
            public string SignKey { get; set; }
            public string ServerAddress { get; set; }
            public string ServerPsw { get; set; }
        }

        public class InfoUserValidation
        {
            public UserValidConstants.EnumUserValidFlags Flags { get; set; }
        }

        // ==========================================================================
        public InfoAppBase Base { get; set; } = new InfoAppBase();
        public InfoAppDesc Desc { get; set; } = new InfoAppDesc();
        public InfoAppExt Ext { get; set; } = new InfoAppExt();
        public InfoAppActivation AppActivation { get; set; } = new InfoAppActivation();
        public InfoAppValidation AppValidation { get; set; } = new InfoAppValidation();
        public InfoUserValidation UserValidation { get; set; } = new InfoUserValidation();
        public string AddTypeInfo { get; set; }

        [XmlIgnore]
        public IInfoItems Items { get; set; }

        /// <summary>
        /// Takes over every part of the source (the config read at start).
        /// </summary>
        public void From(InfoApp source)
        {
            Base = source.Base ?? new InfoAppBase();
            Desc = source.Desc ?? new InfoAppDesc();
            Ext = source.Ext ?? new InfoAppExt();
            AppActivation = source.AppActivation ?? new InfoAppActivation();
            AppValidation = source.AppValidation ?? new InfoAppValidation();
            UserValidation = source.UserValidation ?? new InfoUserValidation();
            AddTypeInfo = source.AddTypeInfo;
            Items = source.Items;
        }
    }
}
