using System;
using System.Xml.Serialization;

namespace XUtils.Security
{
    /// <summary>
    /// Xml signature element
    /// </summary>
    public class MsgSignatureBase
    {
        /// <summary>
        /// Msg date
        /// </summary>
        public string MsgDate { get; set; }

        /// <summary>
        /// Msg ident
        /// </summary>
        public string MsgIdent { get; set; }

        /// <summary>
        /// Msg signature "123456"
        /// </summary>
        public string MsgSignature { get; set; }

        /// <summary>
        /// Ext DT
        /// </summary>
        [XmlIgnore]
        public DateTime? MsgDateExt
        {
            get
            {
                if (string.IsNullOrWhiteSpace(MsgDate)) return null;
                try
                {
                    // Only the exact form yyyy-MM-dd parses, using the current culture. Any other
                    // text, including a time part, gives null instead of an exception.
                    return DateTime.ParseExact(MsgDate, "yyyy-MM-dd", null);
                }
                catch
                {
                    return null;
                }
            }
        }
    }
}
