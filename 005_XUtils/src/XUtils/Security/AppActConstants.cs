using System;

namespace XUtils.Security
{
    public class AppActConstants
    {
        [Flags]
        public enum EnumAppActFlags
        {
            None = 0x00,
            ActivationAny = 0x01,
            ActivationReq = 0x02,
            /// <summary>
            /// When set, Check() skips comparing the stored device ident with this device.
            /// </summary>
            NoDevIdent = 0x04,
            /// <summary>
            /// The program starts also without a valid activation (user type None).
            /// </summary>
            AppLocalOnly = 0x08,
        }
    }
}
