/*
 * Activates the application against a server or offline, saves the signed result as an XML file in
 * SetupDirectory, and checks that file later. Activate validates the user and builds an
 * AppActivation record that holds an HMAC of the device ident. It signs the record and either
 * posts it to the server or, in offline cases, keeps the local copy; the signed text that passes
 * is written to the file. Check reads the file back, verifies its signature, state, device and
 * application data, then restores InfoUserStatic.Info from it, and DeActivate deletes the file.
 * All three report through the static ActivationState and ActivationError and raise
 * OnActivatonEvent on success.
 */
using System;
using System.IO;
using System.Linq;
using XUtils.Device;
using XUtils.Infos;
using XUtils.Storage;
using XUtils.Xml;
using System.Threading.Tasks;
using System.Text;
using System.Security.Cryptography;

namespace XUtils.Security
{
    public class AppActivationUtils
    {
        /// <summary>
        /// Raised with Activated after a successful Activate, with CheckValid after a successful
        /// Check, and with DeActivated from every DeActivate call. No failure path raises it, and a
        /// null value just skips the call.
        /// </summary>
        public static XUtils.Delegates.DelegatesUniversal.DelegateUniversalGenerToVoid<EnumActivationEvent> OnActivatonEvent;

        // ==========================================================================
        public static string SetupDirectory { get; set; }

        // ==========================================================================
        public static EnumActivationState ActivationState { get; private set; }
        /// <summary>
        /// Set to None at the start of Activate and Check, and to a specific value before each
        /// early return. Success means None together with DoneActive.
        /// </summary>
        public static EnumActivationError ActivationError { get; private set; }

        static AppActivationUtils()
        {
        }

        // ==========================================================================
        public enum EnumActivationError
        {
            /// <summary>
            /// The Description names are display texts. Server members are found by name, as ErrSrv
            /// plus the error text the server sends, so renaming one changes which server errors
            /// are recognised.
            /// </summary>
            [XUtils.Attributes.Description(Name = "---")]
            None = 0,
            [XUtils.Attributes.Description(Name = "Aplikace(Uživatel)")]
            ErrActUsr = 1,
            [XUtils.Attributes.Description(Name = "Aplikace(Internet1)")]
            ErrActWWW = 2,
            [XUtils.Attributes.Description(Name = "Aplikace(Internet2)")]
            ErrActWeb = 3,
            [XUtils.Attributes.Description(Name = "Aplikace(Server)")]
            ErrActSer = 4,
            [XUtils.Attributes.Description(Name = "Aplikace(DeviceCode)")]
            ErrInterCode = 5,
            [XUtils.Attributes.Description(Name = "Server(Heslo)")]
            ErrSrvInPsw = 6,
            [XUtils.Attributes.Description(Name = "Server(Akce)")]
            ErrSrvAction = 7,
            [XUtils.Attributes.Description(Name = "Server(InPodpis)")]
            ErrSrvXmlInSign = 8,
            [XUtils.Attributes.Description(Name = "Server(InObsah)")]
            ErrSrvXmlInContent = 9,
            [XUtils.Attributes.Description(Name = "Server(InStatus)")]
            ErrSrvXmlInState = 10,
            [XUtils.Attributes.Description(Name = "Server(InAplikaceTyp)")]
            ErrSrvXmlInAppType = 11,
            [XUtils.Attributes.Description(Name = "Server(InAplikaceVer)")]
            ErrSrvXmlInAppVer = 12,
            [XUtils.Attributes.Description(Name = "Server(InInitNevytvoren)")]
            ErrSrvInitNoFound = 13,
            [XUtils.Attributes.Description(Name = "Server(InPswNegistrovane)")]
            ErrSrvPswNoFound = 14,
            [XUtils.Attributes.Description(Name = "Server(InPswNeaktivni)")]
            ErrSrvPswNoActive = 15,
            [XUtils.Attributes.Description(Name = "Server(DevTimeError)")]
            ErrSrvDevTimeError = 16,
            [XUtils.Attributes.Description(Name = "Server(StPodpis)")]
            ErrSrvXmlStSign = 17,
            [XUtils.Attributes.Description(Name = "Server(StZařízení)")]
            ErrSrvXmlStDev = 18,
            [XUtils.Attributes.Description(Name = "Server(JinaChyba)")]
            ErrSrvOther = 19,
            [XUtils.Attributes.Description(Name = "Server(OutPodpis)")]
            ErrSrvXmlOutSign = 20,
            [XUtils.Attributes.Description(Name = "Server(OutObsah)")]
            ErrSrvXmlOutContent = 21,
            [XUtils.Attributes.Description(Name = "Server(OutStatus)")]
            ErrSrvXmlOutStatus = 22,
            [XUtils.Attributes.Description(Name = "Server(OutStatus)")]
            ErrSrvXmlOutData = 23,
            [XUtils.Attributes.Description(Name = "Soubor(Není)")]
            ErrFileNone = 24,
            [XUtils.Attributes.Description(Name = "Soubor(Podpis)")]
            ErrFileSig = 25,
            [XUtils.Attributes.Description(Name = "Soubor(Obsah)")]
            ErrFileContent = 26,
            [XUtils.Attributes.Description(Name = "Soubor(Nekativní)")]
            ErrFileStatus = 27,
            [XUtils.Attributes.Description(Name = "Soubor(Zařízení)")]
            ErrFileDevice = 28,
            [XUtils.Attributes.Description(Name = "Soubor(Data)")]
            ErrFileData = 29,
        }

        /// <summary>
        /// Passed to OnActivatonEvent; None is never raised by this class.
        /// </summary>
        public enum EnumActivationEvent
        {
            None,
            Activated,
            DeActivated,
            CheckValid,
        }

        /// <summary>
        /// Compared after XML deserialization both in the server reply and in the saved file.
        /// Correct is the same value as DoneActive.
        /// </summary>
        public enum EnumActivationState
        {
            [XUtils.Attributes.Description(Name = "Aplikace neaktivována")]
            NoActive,
            [XUtils.Attributes.Description(Name = "Kontrola uživatele")]
            CheckUser,
            [XUtils.Attributes.Description(Name = "Kontrola zařízení")]
            CheckDevice,
            [XUtils.Attributes.Description(Name = "Kontrola od serveru")]
            CheckServer,
            [XUtils.Attributes.Description(Name = "Kontrola uložené aktivace")]
            CheckFile,
            [XUtils.Attributes.Description(Name = "Aplikace aktivována")]
            DoneActive,
            /// <summary>
            /// Another name of DoneActive (the XML keeps the name DoneActive)
            /// </summary>
            [XUtils.Attributes.Description(Name = "Aplikace aktivována")]
            Correct = DoneActive,
        }

        // ==========================================================================
        private const string DateTimeFormat = "yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'";
        /// <summary>
        /// Public display formats for a validity date; this class does not use them.
        /// </summary>
        public const string TimeValidFormat = "dd'(den) 'MM'(měsíc)' yyyy'(rok)'";
        public const string TimeValidFormatShort = "dd'.'MM'.'yyyy";

        /// <summary>
        /// Written by Activate, read by Check and deleted by DeActivate, always inside
        /// SetupDirectory.
        /// </summary>
        private const string activationFileName = "AppActivation.xml";

        // ==========================================================================
        public static async Task Activate(string codeForNoInternet = null)
        {
            // On failure the state is left at the step reached (CheckUser or CheckServer), so
            // callers must read ActivationError and not the state alone.
            ActivationState = EnumActivationState.CheckUser;
            ActivationError = EnumActivationError.None;
            // Becomes true when the device code is accepted, when the user type is above 11, or
            // when the ident starts with 0000. In those cases no server call is made and the
            // locally signed record is saved.
            bool validateOffLine = false;

            // * Kontrola uživatelského jména a hesla
            UserIdentAndPsw.CheckUserParams(InfoAppStatic.Info, InfoUserStatic.Info, InfoAppStatic.Info.AppActivation.SignKey, true);
            // CheckUserParams reports its result through InfoUserStatic.Info.UserError, which is
            // read here.
            if (InfoUserStatic.Info.UserError != UserIdentAndPsw.EnumUserErr.None)
            {
                ActivationError = EnumActivationError.ErrActUsr;
                return;
            }

            // * Kod pro nemožnost síťové validace //
            if (!string.IsNullOrWhiteSpace(codeForNoInternet))
            {
                // A non-empty code must be accepted for this device, or activation stops with
                // ErrInterCode. A null or whitespace code skips this route.
                if ((UserIdentAndPsw.CheckDeviceIdentToApplication(codeForNoInternet) == false))
                {
                    ActivationError = EnumActivationError.ErrInterCode;
                    return;
                }
                validateOffLine = true;
            }

            // * Uprava verejného hesla aby nebylo na výstup //
            InfoUserStatic.Info.Psw = InfoUserStatic.Info.Psw.Substring(0, 7) + "---";
            // The line above keeps only the first seven characters of Psw and appends three
            // dashes, so ABCDEFGHIJ becomes ABCDEFG---. Psw needs at least seven characters or
            // Substring throws. The shortened form is what gets signed, echoed by the server and
            // saved.
            UserIdentAndPsw.SetUserParams(InfoUserStatic.Info, true);

            // After SetUserParams, a UserType of None is refused as well as any UserError.
            if (InfoUserStatic.Info.UserType == UserIdentAndPsw.EnumUserType.None || InfoUserStatic.Info.UserError != UserIdentAndPsw.EnumUserErr.None)
            {
                ActivationError = EnumActivationError.ErrActUsr;
                return;
            }

            // User types whose numeric value exceeds 11, and idents that begin with 0000, are
            // activated without contacting the server.
            if ((int)InfoUserStatic.Info.UserType > 11) { validateOffLine = true; }
            if (InfoUserStatic.Info.Ident.StartsWith("0000")) { validateOffLine = true; }

            // * Vytvoření hlavního vstupního XML signatury
            AppActivation appActivationIn = new AppActivation()
            {
                InfoApp = InfoAppStatic.Info.Base,
                InfoUser = InfoUserStatic.Info,
                InfoActiv = new InfoActivation()
                {
                    DateTime = DateTime.Now.ToString(DateTimeFormat),
                    DeviceModel = DeviceInfoStatic.DeviceModel,
                    DeviceIdent = HashAndSignatureStatic.CreateHashHMACSHA256AsString(InfoAppStatic.Info.AppActivation.SignKey, DeviceInfoStatic.DeviceIdent),
                    State = EnumActivationState.CheckServer,
                },
            };

            // Offline records are marked DoneActive at once, because Check accepts only files in
            // that state. Records bound for the server stay at CheckServer until the server
            // answers.
            appActivationIn.InfoActiv.State = validateOffLine ? EnumActivationState.DoneActive : EnumActivationState.CheckServer;

            // A fresh 10-digit random MsgIdent must come back unchanged, which ties the server's
            // answer to this request.
            appActivationIn.MsgIdent = CreateMsgIdent(10);

            // This signed text is what gets posted; in the offline case it is also what gets
            // saved.
            string appActivationString = SecuritySignature.CreateXmlSignature<AppActivation>(appActivationIn, InfoAppStatic.Info.AppActivation.SignKey);

            if (!validateOffLine)
            {
                // * Vytvoření a zpracování HTTP postu
                ActivationState = EnumActivationState.CheckServer;
                string serverString = null;
                try
                {
                    // Each failure kind maps to its own error: a bad HTTP status gives ErrActWWW,
                    // a failed send gives ErrActWeb, and an unreadable reply gives ErrActSer.
                    serverString = await SecurityUtils.ServerSendReceieive(InfoAppStatic.Info.AppActivation.ServerAddress,
                                                                       InfoAppStatic.Info.Base.AppNameShort,
                                                                       InfoAppStatic.Info.AppActivation.ServerPsw,
                                                                       "Activation",
                                                                       appActivationString);
                }
                catch (ServSecWWWException)
                {
                    ActivationError = EnumActivationError.ErrActWWW;
                    return;
                }
                catch (ServSecWebException)
                {
                    ActivationError = EnumActivationError.ErrActWeb;
                    return;
                }
                catch (ServSecSerException)
                {
                    ActivationError = EnumActivationError.ErrActSer;
                    return;
                }
                catch (ServSecErrException te)
                {
                    try
                    {
                        // The server's error text selects the member by name, so InPsw gives
                        // ErrSrvInPsw (6). An unknown or empty text makes Enum.Parse throw, and
                        // the result falls back to ErrSrvOther.
                        ActivationError = (EnumActivationError)Enum.Parse(typeof(EnumActivationError), "ErrSrv" + te.ErrStr);
                        return;
                    }
                    catch
                    {
                        ActivationError = EnumActivationError.ErrSrvOther;
                        return;
                    }
                }


                //  * Kontrola vstupních dat z Serveru

                // ** Kotrola XML signatury //
                if (SecuritySignature.CheckXmlSignature(serverString, InfoAppStatic.Info.AppActivation.SignKey) == false)
                {
                    // The reply must carry a valid signature under the same SignKey before it is
                    // parsed.
                    ActivationError = EnumActivationError.ErrSrvXmlOutSign;
                    return;
                }

                // ** Kontrola odpovědi od Serveru //
                AppActivation appActivationOut = XmlSerialization02.XmlStringToClass<AppActivation>(serverString);
                if (appActivationOut == null)
                {
                    // Null from deserialization means the signed text was not a readable
                    // AppActivation.
                    ActivationError = EnumActivationError.ErrSrvXmlOutContent;
                    return;
                }
                if (appActivationOut.InfoActiv.State != EnumActivationState.DoneActive)
                {
                    // The server must return the record in state DoneActive; any other state
                    // refuses activation.
                    ActivationError = EnumActivationError.ErrSrvXmlOutStatus;
                    return;
                }

                if (appActivationOut.InfoApp.Language != appActivationIn.InfoApp.Language ||
                    appActivationOut.InfoApp.System != appActivationIn.InfoApp.System ||
                    appActivationOut.InfoApp.AppNameFull != appActivationIn.InfoApp.AppNameFull ||
                    appActivationOut.InfoApp.AppNameShort != appActivationIn.InfoApp.AppNameShort ||
                    appActivationOut.InfoApp.AppIdent != appActivationIn.InfoApp.AppIdent ||
                    appActivationOut.InfoApp.ProgVer != appActivationIn.InfoApp.ProgVer ||
                    appActivationOut.InfoUser.TargetArea != appActivationIn.InfoUser.TargetArea ||
                    appActivationOut.InfoUser.TargetLocation != appActivationIn.InfoUser.TargetLocation ||
                    appActivationOut.InfoUser.Ident != appActivationIn.InfoUser.Ident ||
                    appActivationOut.InfoUser.Psw != appActivationIn.InfoUser.Psw ||
                    appActivationOut.InfoActiv.DeviceIdent != appActivationIn.InfoActiv.DeviceIdent ||
                    appActivationOut.MsgIdent != appActivationIn.MsgIdent)
                {
                    // Every listed field sent must come back unchanged, including the shortened
                    // Psw, the hashed device ident and MsgIdent; a single mismatch ends here.
                    // DeviceModel and DateTime are not compared.
                    ActivationError = EnumActivationError.ErrSrvXmlOutData;
                    return;
                }

                // The server's signed reply replaces the local text, so the file stores what the
                // server returned.
                appActivationString = serverString;
            }

            // * Uložení odezvy //
            StorageUtils01.DirectoryCreateIfNotExists(SetupDirectory);
            // Overwrites any earlier activation file. Write errors are not caught here and reach
            // the caller, and in that case no success state or event follows.
            File.WriteAllText(Path.Combine(SetupDirectory, activationFileName), appActivationString);

            ActivationState = EnumActivationState.DoneActive;
            ActivationError = EnumActivationError.None;
            if (OnActivatonEvent != null) { OnActivatonEvent(EnumActivationEvent.Activated); }
        }

        /// <summary>
        /// Builds length decimal digits from cryptographic random bytes. Bytes 250 to 255 are
        /// discarded so that the 250 kept values give exactly 25 per digit; for example, byte 137
        /// gives the digit 7.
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

        public static void DeActivate()
        {
            // Check runs after the file is removed, and this clears the user info. It then stops
            // with ErrFileNone, which the next two lines overwrite with NoActive and None.
            StorageUtils01.FileDeleteIfExist(Path.Combine(SetupDirectory, activationFileName));
            Check();
            ActivationState = EnumActivationState.NoActive;
            ActivationError = EnumActivationError.None;
            if (OnActivatonEvent != null) { OnActivatonEvent(EnumActivationEvent.DeActivated); }
        }

        // ==========================================================================
        public static void Check()
        {
            // The user info is cleared first, so a failed check leaves no user from an earlier
            // run.
            InfoUserStatic.Info.Reset();
            AppActivation appActivation = null;
            ActivationState = EnumActivationState.CheckFile;
            ActivationError = EnumActivationError.None;
            // * kontrola existence souboru
            if (File.Exists(Path.Combine(SetupDirectory, activationFileName)) == false)
            {
                // With no file the application counts as not activated, and ActivationState stays
                // at CheckFile.
                ActivationError = EnumActivationError.ErrFileNone;
                return;
            }

            //* Načtení souboru 
            string appInfoStr = File.ReadAllText(Path.Combine(SetupDirectory, activationFileName));
            if (string.IsNullOrWhiteSpace(appInfoStr))
            {
                // An empty or whitespace-only file is reported the same way as a missing one.
                ActivationError = EnumActivationError.ErrFileNone;
                return;
            }

            // * Kontrola podpisu souboru
            if (SecuritySignature.CheckXmlSignature(appInfoStr, InfoAppStatic.Info.AppActivation.SignKey) == false)
            {
                // The file must carry a valid signature under the app's SignKey, so an edited file
                // fails here.
                ActivationError = EnumActivationError.ErrFileSig;
                return;
            }


            // * Převod XML souboru do třídy
            appActivation = XmlSerialization02.XmlStringToClass<AppActivation>(appInfoStr);
            if (appActivation == null)
            {
                // Null means the signed text did not deserialize into an AppActivation.
                ActivationError = EnumActivationError.ErrFileContent;
                return;
            }

            // * Kontrola aktivačního statusu 
            if (appActivation.InfoActiv.State != EnumActivationState.DoneActive)
            {
                // Only records in state DoneActive are accepted, whether they came from a server
                // reply or from offline activation.
                ActivationError = EnumActivationError.ErrFileStatus;
                return;
            }

            // * Kontrola zařízení pokud je to nastaveno v INFO souboru 
            if (!InfoAppStatic.Info.AppActivation.Flags.HasFlag(AppActConstants.EnumAppActFlags.NoDevIdent))
            {
                // Unless the flags include NoDevIdent, the stored hash must equal the HMAC of this
                // device's ident under the same key. A file copied to another device therefore
                // fails with ErrFileDevice.
                string devIdent = HashAndSignatureStatic.CreateHashHMACSHA256AsString(InfoAppStatic.Info.AppActivation.SignKey, DeviceInfoStatic.DeviceIdent);
                if (appActivation.InfoActiv.DeviceIdent != devIdent)
                {
                    ActivationError = EnumActivationError.ErrFileDevice;
                    return;
                }
            }

            // * Sjednocení údajů o aplikaci
            if(appActivation.InfoApp.Language != InfoAppStatic.Info.Base.Language ||
               appActivation.InfoApp.System != InfoAppStatic.Info.Base.System ||
               appActivation.InfoApp.AppNameFull != InfoAppStatic.Info.Base.AppNameFull ||
               appActivation.InfoApp.AppNameShort != InfoAppStatic.Info.Base.AppNameShort ||
               appActivation.InfoApp.AppIdent != InfoAppStatic.Info.Base.AppIdent ||
               appActivation.InfoApp.ProgVer != InfoAppStatic.Info.Base.ProgVer ||
               !InfoAppStatic.Info.Ext.TargetArea.Split('|').ToArray().Contains(appActivation.InfoUser.TargetArea) ||
               !InfoAppStatic.Info.Ext.TargetLocation.Split('|').Contains(appActivation.InfoUser.TargetLocation) )
            {
                // The stored application data must match the running application exactly.
                // TargetArea and TargetLocation only need to appear among the '|'-separated
                // entries in Info.Ext, so a configured A|B accepts a stored B.
                ActivationError = EnumActivationError.ErrFileData;
                return;
            }


            // * Kontrola uživatelského jména a hesla + poskládání kompletního hesla 
            InfoUserStatic.Info = appActivation.InfoUser;
            // The user from the file replaces the current user info before it is checked, so on
            // success the rest of the program sees the stored user.
            UserIdentAndPsw.CheckUserParams(InfoAppStatic.Info, InfoUserStatic.Info, InfoAppStatic.Info.AppActivation.SignKey, false);
            if (InfoUserStatic.Info.UserError != UserIdentAndPsw.EnumUserErr.None)
            {
                ActivationError = EnumActivationError.ErrActUsr;
                return;
            }

            UserIdentAndPsw.SetUserParams(InfoUserStatic.Info, true);

            // Same refusal rule as in Activate: a UserType of None or any UserError fails with
            // ErrActUsr.
            if (InfoUserStatic.Info.UserType == UserIdentAndPsw.EnumUserType.None || InfoUserStatic.Info.UserError != UserIdentAndPsw.EnumUserErr.None)
            {
                ActivationError = EnumActivationError.ErrActUsr;
                return;
            }

            ActivationState = EnumActivationState.DoneActive;
            ActivationError = EnumActivationError.None;
            // CheckValid, not Activated, signals that a saved activation was confirmed.
            if (OnActivatonEvent != null) { OnActivatonEvent(EnumActivationEvent.CheckValid); }
        }
    }

    // ==========================================================================
    public class InfoActivation
    {
        /// <summary>
        /// Local time when the request was built, stored as text in DateTimeFormat.
        /// </summary>
        public string DateTime { get; set; }

        public string DeviceModel { get; set; }

        /// <summary>
        /// Upper-case hex HMAC-SHA256 of the device ident under SignKey; the raw ident is not
        /// stored.
        /// </summary>
        public string DeviceIdent { get; set; }

        /// <summary>
        /// DoneActive is the only value that Activate and Check accept in a reply or a file.
        /// </summary>
        public AppActivationUtils.EnumActivationState State { get; set; }
    }

    // ==========================================================================
    public class AppActivation : MsgSignatureBase
    {
        /// <summary>
        /// MsgIdent comes from MsgSignatureBase; the signature itself is checked on the XML text by
        /// SecuritySignature.
        /// </summary>
        public InfoApp.InfoAppBase InfoApp { get; set; }

        public InfoUser InfoUser { get; set; }

        public InfoActivation InfoActiv { get; set; }
    }
}
