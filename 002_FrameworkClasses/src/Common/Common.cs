/*
 * Defines XML-serialized messages exchanged with a server, each derived from SrvInfoBase: an
 * authentication reply, start-up and code messages, a technical text message and a task result
 * record. Raw string attributes carry the values as they appear in the XML, while [XmlIgnore]
 * companions hold typed versions that this file never fills in. SrvAppUsrAuthent.ForSignature
 * joins inherited and own fields into one string, and SrvTechMsg stores its text HTML-encoded in
 * the XML.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace FrameworkClasses.Common
{
    [XmlRoot("SrvAppUsrAuthent")]
    public class SrvAppUsrAuthent : SrvInfoBase
    {
        public SrvAppUsrAuthent()
        {

        }


        [XmlAttribute("MsgIdent")]
        public string MsgIdent { get; set; }

        [XmlAttribute("DateActual")]
        public string DateActual { get; set; }
        /// <summary>
        /// DateActualDT, AppDateEndDT and UsrDateEndDT are left out of the XML. They keep their
        /// default value unless other code parses the matching date strings into them.
        /// </summary>
        [XmlIgnore]
        public DateTime DateActualDT { get; set; }

        // pri nacteni lze null
        [XmlAttribute("AppStatus")]
        public string AppStatus { get; set; }
        [XmlIgnore]
        public FrameworkConstants.EnumSrvAppStatus AppStatusEnum { get; set; }


        // pri nacteni lze null
        [XmlAttribute("AppDateEnd")]
        public string AppDateEnd { get; set; }
        [XmlIgnore]
        public DateTime AppDateEndDT { get; set; }
        /// <summary>
        /// Not serialized. This flag is paired with AppDateEndDT, defaults to false and is never
        /// set here.
        /// </summary>
        [XmlIgnore]
        public bool AppDateEndValid { get; set; }


        // pri nacteni lze null
        [XmlAttribute("UsrStatus")]
        public string UsrStatus { get; set; }
        [XmlIgnore]
        public FrameworkConstants.EnumSrvUsrStatus UsrStatusEnum { get; set; }


        // pri nacteni lze null
        [XmlAttribute("UsrDateEnd")]
        public string UsrDateEnd { get; set; }
        [XmlIgnore]
        public DateTime UsrDateEndDT { get; set; }
        [XmlIgnore]
        public bool UsrDateEndValid { get; set; }

        [XmlAttribute("UsrText")]
        public string UsrText { get; set; }

        [XmlAttribute("MsgSignature")]
        public string MsgSignature { get; set; }

        [XmlAttribute("MsgText")]
        public string MsgText { get; set; }

        /// <summary>
        /// Concatenates the inherited identification fields, UserPswd included, and the message's
        /// own status and date attributes, with no separators; a null field appends nothing.
        /// MsgSignature and MsgText are not part of the result. Because the order is part of the
        /// output, reordering or adding fields gives a different string for the same message. With
        /// no separators, ProgName "A" with ProgVer "1" starts the same as ProgName "A1" with an
        /// empty ProgVer.
        /// </summary>
        public string ForSignature()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append(ProgName).Append(ProgVer);
            buf.Append(ProjName);
            buf.Append(AppName).Append(AppCode).Append(AppLang);
            buf.Append(TargetArea).Append(TargetLoc);
            buf.Append(UserIdent).Append(UserPswd);
            buf.Append(UsrText);

            buf.Append(MsgIdent);
            buf.Append(DateActual);
            buf.Append(AppStatus);
            buf.Append(AppDateEnd);
            buf.Append(UsrStatus);
            buf.Append(UsrDateEnd);

            return buf.ToString();
        }

    }

    [XmlRoot("SrvUserStartUp")]
    public class SrvUserStartUp : SrvInfoBase
    {
        public SrvUserStartUp()
        {

        }
    }

    [XmlRoot("SrvUserSetCode")]
    public class SrvUserSetCode : SrvInfoBase
    {
        public SrvUserSetCode()
        {

        }

    }

    [XmlRoot("SrvTechMsg")]
    public class SrvTechMsg : SrvInfoBase
    {
        public SrvTechMsg()
        {

        }

        [XmlIgnore]
        public string Text { get; set; }

        /// <summary>
        /// The XML attribute holds Text HTML-encoded, and reading it decodes it again. Text
        /// "a&lt;b" is stored as "a&amp;lt;b" (which XmlSerializer escapes once more) and comes
        /// back as "a&lt;b".
        /// </summary>
        [XmlAttribute("Text")]
        public string TextXml
        {
            get
            {
                return System.Net.WebUtility.HtmlEncode(Text);
            }
            set
            {
                Text = System.Net.WebUtility.HtmlDecode(value);
            }
        }

        /// <summary>
        /// Not serialized, so it is empty after a round trip through XML.
        /// </summary>
        [XmlIgnore]
        public string FileName { get; set; }

        /// <summary>
        /// Lists the text and the inherited application, target and user identity fields one per
        /// entry, each followed by a newline and a space.
        /// </summary>
        public override string ToString()
        {
            StringBuilder buf = new StringBuilder();
            buf.Append("Text: ").Append(Text).Append("\n ");
            buf.Append("AppCode: ").Append(AppCode).Append("\n ");
            buf.Append("AppName: ").Append(AppName).Append("\n ");
            buf.Append("TargetArea: ").Append(TargetArea).Append("\n ");
            buf.Append("TargetLocation: ").Append(TargetLoc).Append("\n ");
            buf.Append("UserIdent: ").Append(UserIdent).Append("\n ");
            return buf.ToString();
        }
    }

    [XmlRoot("UserTaskInfo")]
    public class SrvUserTaskInfo : SrvInfoBase
    {
        public SrvUserTaskInfo()
        {

        }

        [XmlAttribute("Task")]
        public string Task { get; set; }

        [XmlAttribute("Ver")]
        public string Ver { get; set; }

        [XmlAttribute("Spec")]
        public string Spec { get; set; }

        [XmlAttribute("Level")]
        public int Level { get; set; }

        [XmlAttribute("Score")]
        public int Score { get; set; }

        [XmlAttribute("Time")]
        public int Time { get; set; }

    }
}
