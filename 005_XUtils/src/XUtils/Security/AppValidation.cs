/*
 * Asks a validation server about the running application and keeps its answer in static fields.
 * Validate first clears the previous result. It then signs an AppValidation request that carries
 * the app's base info and state Check, and posts it with action Validation. Each failure maps to
 * an EnumValidationState value. A signed, readable reply is stored whole in AppValidationRec, its
 * InfoValid part goes to ValidationInfo, the state becomes DataOK, and Msg exposes the server's
 * message.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using XUtils.Infos;

namespace XUtils.Security
{
    public class AppValidationUtils
    {
        /// <summary>
        /// Both fields stay null until a reply passes the signature and parse checks. Validate
        /// clears them first, so a failed call never leaves an older answer behind.
        /// </summary>
        public static AppValidation AppValidationRec;
        public static InfoValidation ValidationInfo;

        public static EnumValidationState ValidationState { get; set; }
        /// <summary>
        /// Never null: gives an empty string when there is no result or no message.
        /// </summary>
        public static string Msg => (ValidationInfo == null || string.IsNullOrWhiteSpace(ValidationInfo.Msg)) ? string.Empty : ValidationInfo.Msg;

        // ==========================================================================
        public static async Task Validate(bool check = true)
        {
            ValidationState = EnumValidationState.None;
            AppValidationRec = null;
            ValidationInfo = null;

            // With check set to false, the call only clears the previous result and leaves the
            // state at None.
            if (!check) { return; }

            AppValidation appValidationIn = new AppValidation();
            appValidationIn.InfoApp = InfoAppStatic.Info.Base;
            // Check combines NoUsed and Active: 0x01 | 0x04 = 0x05.
            appValidationIn.InfoValid = new InfoValidation() { State = InfoValidation.EnumValidation.Check };

            appValidationIn.MsgIdent = CreateMsgIdent(10);

            string appInForServer = SecuritySignature.CreateXmlSignature(appValidationIn, InfoAppStatic.Info.AppActivation.SignKey);

            string serverString = null;
            try
            {
                serverString = await SecurityUtils.ServerSendReceieive(InfoAppStatic.Info.AppValidation.ServerAddress,
                                                              InfoAppStatic.Info.Base.AppNameShort,
                                                              InfoAppStatic.Info.AppValidation.ServerPsw,
                                                              "Validation",
                                                              appInForServer);
            }
            catch (ServSecWWWException)
            {
                ValidationState = EnumValidationState.ErrValWWW;
                return;
            }
            catch (ServSecWebException)
            {
                ValidationState = EnumValidationState.ErrValWeb;
                return;
            }
            catch (ServSecSerException)
            {
                ValidationState = EnumValidationState.ErrValSer;
                return;
            }
            catch (ServSecErrException te)
            {
                try
                {
                    // The server's error text picks the member named ErrSrv plus that text. An
                    // unknown or empty text makes Enum.Parse throw, which gives ErrValOther.
                    ValidationState = (EnumValidationState)Enum.Parse(typeof(EnumValidationState), "ErrSrv" + te.ErrStr);
                    return;
                }
                catch
                {
                    ValidationState = EnumValidationState.ErrValOther;
                    return;
                }
            }

            //  * Kontrola vstupních dat z Serveru
            // ** Kotrola XML signatury //
            if (SecuritySignature.CheckXmlSignature(serverString, InfoAppStatic.Info.AppValidation.SignKey) == false)
            {
                // The reply's signature is checked before it is parsed.
                ValidationState = EnumValidationState.ErrSrvXmlOutSign;
                return;
            }

            // ** Kontrola odpovědi od Serveru //
            AppValidationRec = XUtils.Xml.XmlSerialization02.XmlStringToClass<AppValidation>(serverString);
            if (AppValidationRec == null)
            {
                ValidationState = EnumValidationState.ErrSrvXmlOutContent;
                return;
            }

            // DataOK needs only a valid signature and a parseable record. The state, end date and
            // message are taken from the server as they are.
            ValidationState = EnumValidationState.DataOK;
            ValidationInfo = AppValidationRec.InfoValid;
            return;
        }

        /// <summary>
        /// Same digit generator as in AppActivationUtils: random bytes below 250 are mapped with %
        /// 10, which keeps every digit equally likely.
        /// </summary>
        private static string CreateMsgIdent(int length)
        {
            StringBuilder sb = new StringBuilder(length);
            byte[] buffer = new byte[1];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                while (sb.Length < length)
                {
                    rng.GetBytes(buffer);
                    if (buffer[0] < 250) { sb.Append((char)('0' + buffer[0] % 10)); }
                }
            }
            return sb.ToString();
        }
    }

    // ==========================================================================
    public class InfoValidation
    {
        /// <summary>
        /// Flag values can combine in one reply, so Active | NewMsgToUser gives 0x0C. NewVersion is
        /// another name for IsNew.
        /// </summary>
        [Flags]
        public enum EnumValidation
        {
            None = 0x00,
            NoUsed = 0x01,
            IsNew = 0x02,
            Active = 0x04,
            Check = NoUsed | Active,
            /// <summary>
            /// Another name of IsNew: a new version exists
            /// </summary>
            NewVersion = IsNew,
            /// <summary>
            /// The server has a message (Msg) for the user
            /// </summary>
            NewMsgToUser = 0x08,
        }

        // ==========================================================================
        public EnumValidation State { get; set; }
        public string DateEnd { get; set; } = string.Empty;
        [XmlIgnore]
        public DateTime? DateEndExt { get { try { return !string.IsNullOrWhiteSpace(DateEnd) ? DateTime.ParseExact(DateEnd, "yyyy-MM-dd", null) : (DateTime?)null; } catch { return null; } } }
        /// <summary>
        /// Text from the server, read through AppValidationUtils.Msg.
        /// </summary>
        public string Msg { get; set; } = string.Empty;
    }

    // ==========================================================================
    public class AppValidation : MsgSignatureBase
    {
        public InfoApp.InfoAppBase InfoApp { get; set; }

        public InfoValidation InfoValid { get; set; }
    }
}
