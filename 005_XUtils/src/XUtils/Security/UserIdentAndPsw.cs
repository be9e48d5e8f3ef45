using System;
using System.Text;
using System.Linq;
using XUtils.Attributes;
using XUtils.Infos;
using XUtils.Device;

namespace XUtils.Security
{
    /// <summary>
    /// Ident parameters and user security ...
    /// </summary>
    public class UserIdentAndPsw
    {
        /// <summary>
        /// Extra or expert user group enum
        /// </summary>
        [Flags]
        public enum EnumAddGroups : UInt32
        {
            /// <summary>
            /// None
            /// </summary>
            None = 0,

            /// <summary>
            /// Group 1
            /// </summary>
            Group1 = 0x01,

            /// <summary>
            /// Group 2
            /// </summary>
            Group2 = 0x02,

            /// <summary>
            /// Group 3
            /// </summary>
            Group3 = 0x04,

            /// <summary>
            /// Group 4
            /// </summary>
            Group4 = 0x08,

            /// <summary>
            /// Group 5
            /// </summary>
            Group5 = 0x10,

            /// <summary>
            /// Group 6
            /// </summary>
            Group6 = 0x20,

            /// <summary>
            /// Group 7
            /// </summary>
            Group7 = 0x40,

            /// <summary>
            /// Group 8
            /// </summary>
            Group8 = 0x80,

            /// <summary>
            /// All
            /// </summary>
            All = 0xFF
        }

        /// <summary>
        /// User error enum
        /// </summary>
        [Flags]
        public enum EnumUserErr : Int32
        {
            /// <summary>
            /// ; None
            /// </summary>
            [Description(Name = "...")]
            None = 0x00,

            /// <summary>
            /// Chyba
            /// </summary>
            [Description(Name = "Chyba(Kód)")]
            ErrUserIdent = 0x01,

            /// <summary>
            /// Chyba
            /// </summary>
            [Description(Name = "Chyba(Heslo)")]
            ErrUserPswd = 0x02,

            /// <summary>
            /// Chyba
            /// </summary>
            [Description(Name = "Chyba(Heslo2)")]
            ErrCrcPswd = 0x03,

            /// <summary>
            /// Chyba
            /// </summary>
            [Description(Name = "Chyba(Aplikace)")]
            ErrAppName = 0x04,

            /// <summary>
            /// Chyba
            /// </summary>
            [Description(Name = "Chyba(Aplikace2)")]
            ErrAppIdent = 0x05,

            /// <summary>
            /// Chyba
            /// </summary>
            [Description(Name = "Chyba(ČasPlatnosti)")]
            ErrTime = 0x06,

            /// <summary>
            /// Chyba
            /// </summary>
            [Description(Name = "Chyba(Jiná)")]
            ErrOther = 0x07
        }

        /// <summary>
        /// User type enum
        /// </summary>
        [Flags]
        public enum EnumUserType : Int32
        {
            /// <summary>
            /// None
            /// </summary>
            [Description(Name = "(Neuvedeno)")]
            None = 0,

            /// <summary>
            /// Another name of None: no valid user
            /// </summary>
            [Description(Name = "(Neuvedeno)")]
            Unknown = None,

            /// <summary>
            /// Gst user
            /// </summary>
            [Description(Name = "Uživatel-Host")]
            GstUser = 10,

            /// <summary>
            /// Reg user
            /// </summary>
            [Description(Name = "Uživatel-Reg")]
            RegUser = 11,

            /// <summary>
            /// Gst special
            /// </summary>
            [Description(Name = "Specialista-Host")]
            GstSpecial = 20,

            /// <summary>
            /// Reg special
            /// </summary>
            [Description(Name = "Specialista-Reg")]
            RegSpecial = 21,

            /// <summary>
            /// Reg expert
            /// </summary>
            [Description(Name = "Expert")]
            RegExpert = 30,

            /// <summary>
            /// Supervisor; never decoded from an ident
            /// </summary>
            [Description(Name = "Supervizor")]
            ASupervisor = 40,

            /// <summary>
            /// Reg admin
            /// </summary>
            [Description(Name = "Admin")]
            RegAdmin = 50,

            /// <summary>
            /// Developer; never decoded from an ident
            /// </summary>
            [Description(Name = "Vývojář")]
            Developer = 60,

            /// <summary>
            /// Test manager; never decoded from an ident
            /// </summary>
            [Description(Name = "Správce testů")]
            TestManager = 70,
        }        

        /// <summary>
        /// Check user parametes
        /// </summary>
        /// <param name="appInfoItems">Activation appInfoItems</param>
        /// <param name="userInfoItems">User Info Items</param>
        /// <param name="keySign">Out</param>
        /// <param name="checkCRC">Check CRC</param>
        public static void CheckUserParams(InfoApp appInfoItems, InfoUser userInfoItems, string keySign, bool checkCRC = true)
        {
            // These are reset first, so an early return leaves exactly one error and no user type.
            userInfoItems.UserError = EnumUserErr.None;
            userInfoItems.UserType = EnumUserType.None;

            //check ident
            userInfoItems.Ident = GetOnlyValidItems(userInfoItems.Ident, true, false);
            // Only digits are kept, and exactly 10 must remain. For example, "12-34 567890"
            // becomes "1234567890".
            if (string.IsNullOrWhiteSpace(userInfoItems.Ident) || (userInfoItems.Ident.Length != 10))
            {
                userInfoItems.UserError = EnumUserErr.ErrUserIdent;
                return;
            }

            //check psw
            userInfoItems.Psw = GetOnlyValidItems(userInfoItems.Psw.ToUpper(), false, true);
            // Only letters and '-' are kept, upper-cased, and exactly 10 must remain.
            if (string.IsNullOrWhiteSpace(userInfoItems.Psw) || (userInfoItems.Psw.Length != 10))
            {
                userInfoItems.UserError = EnumUserErr.ErrUserPswd;
                return;
            }

            //check app
            if ((userInfoItems.Psw[2] != 'Z') && (userInfoItems.Psw[2] != 'X') && (userInfoItems.Psw[2] != appInfoItems.Base.AppIdent[0]))
            {
                // Character 2 sets the app scope. 'Z' and 'X' accept any app; any other letter
                // must equal the first character of AppIdent.
                userInfoItems.UserError = EnumUserErr.ErrAppIdent;
                return;
            }

            //chekc CRC
            if (checkCRC == true)
            {
                // Characters 7 to 9 must equal the checksum computed over characters 0 to 6 and
                // the app and user data.
                if (GetCheckSum(appInfoItems, userInfoItems, keySign) != userInfoItems.Psw.Substring(7, 3))
                {
                    userInfoItems.UserError = EnumUserErr.ErrCrcPswd;
                    return;
                }
            }

            //check valid date
            userInfoItems.TimeValid = ValidTimeTo(userInfoItems.Psw);
            // With no date, meaning "ZZ" or a short password, the password never expires.
            if (userInfoItems.TimeValid.HasValue)
            {
                // The valid-to value is at midnight, so the password is already expired during
                // that day itself.
                if (DateTime.Now > userInfoItems.TimeValid.Value)
                {
                    userInfoItems.UserError = EnumUserErr.ErrTime;
                    return;
                }
            }
        }

        /// <summary>
        /// Set user params
        /// </summary>
        /// <param name="userInfoItems">User item params</param>
        /// <param name="checkPsw">Parse from user psw</param>
        public static void SetUserParams(InfoUser userInfoItems, bool checkPsw = true)
        {
            // Everything starts at None, so an early return or an exception leaves no type and no
            // groups.
            userInfoItems.UserType = EnumUserType.None;
            userInfoItems.ExtraGroups = EnumAddGroups.None;
            userInfoItems.ExpermGroups = EnumAddGroups.None;

            //Set type of user
            try
            {
                var numUser = Int32.MaxValue;

                //check parse num user - 6 digits after 4 chars
                try
                {
                    // Digits 4 to 9 of the ident give the user number. An ident shorter than 10
                    // characters only sets ErrOther.
                    numUser = int.Parse(userInfoItems.Ident.Substring(4, 6));
                }
                catch
                {
                    userInfoItems.UserError = EnumUserErr.ErrOther;
                    return;
                }

                // The ranges are 0 admin, 1-2 expert, 3-9 reg special, 10 guest special, 11-999990
                // reg user and 999999 guest. The numbers 999991-999998 keep None.
                if (numUser == 0) userInfoItems.UserType = EnumUserType.RegAdmin;           //reg admin
                else if (1 <= numUser && numUser <= 2) userInfoItems.UserType = EnumUserType.RegExpert;      //reg expert
                else if (3 <= numUser && numUser <= 9) userInfoItems.UserType = EnumUserType.RegSpecial;     //reg specialish
                else if (numUser == 10) userInfoItems.UserType = EnumUserType.GstSpecial;                   //gst special
                else if (11 <= numUser && numUser <= 999990) userInfoItems.UserType = EnumUserType.RegUser; //reg
                else if (numUser == 999999) userInfoItems.UserType = EnumUserType.GstUser;

                //extra groups part
                if (userInfoItems.UserType == EnumUserType.RegAdmin)
                {
                    // An admin gets every group whatever the password letters are.
                    userInfoItems.ExtraGroups = EnumAddGroups.All;
                    userInfoItems.ExpermGroups = EnumAddGroups.All;
                }
                else
                {
                    // Two letters form one byte, with Psw[3] as the high nibble and Psw[4] as the
                    // low nibble. The letters 'A'-'P' give 0-15. For example, "BC" gives 0x12,
                    // which is Group2 and Group5.
                    var res = (byte)((userInfoItems.Psw[3] - (byte)'A') << 4 | userInfoItems.Psw[4] - 'A');
                    userInfoItems.ExtraGroups = (EnumAddGroups)res;

                    var res1 = (byte)((userInfoItems.Psw[5] - (byte)'A') << 4 | userInfoItems.Psw[6] - 'A');
                    userInfoItems.ExpermGroups = (EnumAddGroups)res1;
                }
            }
            catch
            {
                // Any failure, such as a password shorter than 7 characters, clears the type and
                // both group sets. UserError is left unchanged.
                userInfoItems.UserType = EnumUserType.None;
                userInfoItems.ExtraGroups = userInfoItems.ExpermGroups = EnumAddGroups.None;
            }
        }        

        /// <summary>
        /// Time valid in psw to DT
        /// </summary>
        /// <param name="userPswdStr"></param>
        /// <returns></returns>
        public static DateTime? ValidTimeTo(string userPswdStr)
        {
            if (string.IsNullOrWhiteSpace(userPswdStr))
                return null;
            if (userPswdStr.Length < 10)
                return null;
            // "ZZ" in the first two characters means no expiry.
            if (userPswdStr[0] == 'Z' && userPswdStr[1] == 'Z')
                return null;

            // The letters form a base-26 month count, not years and months. For example, "BC"
            // gives 1*26+2 = 28 months.
            int year = (byte)(userPswdStr[0] - 'A');
            int mon = (byte)(userPswdStr[1] - 'A');

            var res = new DateTime(2010, 1, 31);
            // AddMonths from the 31st clamps to the last day of shorter months.
            res = res.AddMonths(year * 26 + mon);

            return res;
        }

        /// <summary>
        /// Get checksum from ident params
        /// </summary>
        /// <param name="appInfoItems">App base info</param>
        /// <param name="userInfoItems">UserInfoItems</param>
        /// <param name="keySign">KeySign</param>
        /// <returns>String items</returns>
        public static string GetCheckSum(InfoApp appInfoItems, InfoUser userInfoItems, string keySign)
        {
            try
            {
                var sb = new StringBuilder();

                //app data
                sb.Append(appInfoItems.Base.ProjName);
                sb.Append(appInfoItems.Base.AppNameShort);

                //app ident only if != than zero or X
                if (userInfoItems.Psw[2] != 'Z' && userInfoItems.Psw[2] != 'X')
                    sb.Append(appInfoItems.Base.AppIdent);

                //system only if != than zero or Y
                if (userInfoItems.Psw[2] != 'Z' && userInfoItems.Psw[2] != 'Y')
                    sb.Append(appInfoItems.Base.System);

                //language
                sb.Append(appInfoItems.Base.Language);

                //user data
                sb.Append(InfoUserStatic.Info.TargetArea);
                // The user fields come from InfoUserStatic.Info, not from the userInfoItems
                // argument. Only Psw[2] is read from the argument.
                sb.Append(InfoUserStatic.Info.TargetLocation);
                sb.Append(InfoUserStatic.Info.Ident);
                // Only the first 7 characters are signed, because the last 3 hold this checksum.
                sb.Append(InfoUserStatic.Info.Psw.Substring(0, 7));

                // Compute the hash of the data combined with the key.
                var hash = HashAndSignatureStatic.CreateHashHMACSHA256AsBytes(keySign, sb.ToString());

                // The first five bytes are counted once more, with the top bit of byte 0 masked
                // off, and then every byte is added twice. A 32-byte hash gives at most 17467,
                // which is far from int overflow.
                int summ = (int)hash[4] + hash[3] + hash[2] + hash[1] + (hash[0] & 0x7F);
                foreach (byte itemB in hash)
                    summ += 2 * (int)itemB;

                var res = String.Empty;
                // These are three base-26 letters, most significant first. 26^3 = 17576 exceeds
                // the maximum sum, so nothing is dropped. For example, 703 gives "BBB".
                for (int i = 0; i < 3; i++)
                {
                    int mod = summ % 26;
                    summ /= 26;
                    res = (char)((byte)'A' + mod) + res;
                }

                return res;
            }
            catch
            {
            }

            // On failure the empty string never equals the 3-letter part, so the CRC check fails.
            return string.Empty;
        }

        /// <summary>
        /// Get only valid items
        /// </summary>
        /// <param name="strData">Source</param>
        /// <param name="nums">Only nums?</param>
        /// <param name="chars">Only chars?</param>
        /// <returns>Parsed valid items</returns>
        public static string GetOnlyValidItems(string strData, bool nums, bool chars)
        {
            if (string.IsNullOrWhiteSpace(strData))
                return String.Empty;

            // Upper-casing first lets lowercase letters pass the A-Z filter.
            strData = strData.ToUpper();

            var res = new StringBuilder();
            foreach (var item in strData)
            {
                // When both nums and chars are set, each character is tested against both filters.
                if (nums && '0' <= item && item <= '9')
                    res.Append(item);

                if (chars)
                    if (('A' <= item && item <= 'Z') || ('-' == item))
                        res.Append(item);
            }

            return res.ToString();
        }

        /// <summary>
        /// Only the digits of an ident
        /// </summary>
        public static string GetOnlyValidItems(string strData)
        {
            return GetOnlyValidItems(strData, true, false);
        }

        /// <summary>
        /// Get user psw first part
        /// </summary>
        /// <param name="userPswd">User psw</param>
        /// <returns>First part</returns>
        public static string GetUserPswFirstPart(string userPswd)
        {
            if (string.IsNullOrWhiteSpace(userPswd))
                return "---";

            string res = GetOnlyValidItems(userPswd, false, true);
            // "---" is returned when fewer than 7 valid characters remain.
            return (res.Length >= 7) ? res.Substring(0, 7) : "---";
        }

        /// <summary>
        /// Get code from application
        /// </summary>
        /// <returns>Code</returns>
        public static string GetCodeFromApp()
        {
            var ident = DeviceInfoStatic.DeviceIdent;

            // The stride spreads four hex bytes across the ident. For example, 32 characters give
            // a stride of 4 and offsets 0, 8, 16 and 24. Fewer than 8 characters give a stride of
            // 1.
            int items = ident.Length / 2 / 4;
            if (items == 0) items = 1;

            byte res = 0;
            byte sum = 0;
            byte mask = 0x11;

            string res1 = string.Empty;

            for (int i = 0; i < 4; i++)
            {
                //parse hex
                try
                {
                    res = byte.Parse(ident.Substring(i * items * 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                }
                catch
                {
                    // Non-hex or out-of-range pieces count as 0.
                    res = 0;
                }

                // The sum wraps modulo 256 and is taken before the xor.
                sum += res;             //sum

                res ^= mask;            //xor
                // The masks are 0x11, 0x22, 0x44 and 0x88 in turn.
                mask <<= 1;             //next mask

                res1 += res.ToString("X2");
            }

            // The result is always 10 hex characters: four masked bytes, then their sum.
            res1 += sum.ToString("X2");

            return res1;
        }

        /// <summary>
        /// Get decode structure
        /// </summary>
        /// <returns>String</returns>
        public static string GetCodeToApp()
        {
            var gen = GetCodeFromApp();

            var result = new byte[5];
            // This relies on the fixed 10-character output of GetCodeFromApp.
            for (int i = 0; i < 5; i++)
                result[i] = byte.Parse(gen.Substring(i * 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);

            //user data
            result[0] ^= (byte)InfoUserStatic.Info.Psw[2];
            result[1] ^= (byte)InfoUserStatic.Info.Psw[7];
            result[2] ^= (byte)InfoUserStatic.Info.Psw[8];
            result[3] ^= (byte)InfoUserStatic.Info.Psw[9];

            var sign = InfoAppStatic.Info.AppActivation.SignKey;
            for (int i = 0; i < sign.Length; i++)
                result[(i % 4)] += (byte)sign[i];

            // This recomputed sum replaces the one taken from GetCodeFromApp.
            result[4] = (byte)(result[0] + result[1] + result[2] + result[3]);

            string strOut = string.Empty;
            // All is used only to visit every byte, and the lambda always returns true.
            result.All(item => { strOut += item.ToString("X2"); return true; });

            return strOut;
        }

        /// <summary>
        /// Cheks device Ident
        /// </summary>
        /// <param name="toApp">Passed from app</param>
        /// <returns>ok/nok</returns>
        public static bool CheckDeviceIdentToApplication(string toApp)
        {
            // The comparison is exact and case-sensitive against uppercase hex, so lowercase input
            // fails.
            return (GetCodeToApp() == toApp);
        }

        /// <summary>
        /// Get frendly string from Groups 
        /// </summary>
        /// <param name="groups">Passed groups</param>
        /// <returns>string</returns>
        public static string GetFrendlyStringFromGroups(EnumAddGroups groups)
        {
            // Flags ToString gives a comma list, so Group1|Group3 becomes "Skupiny 1, 3". 0xFF
            // prints as All and 0 as None.
            var res = groups.ToString();
            res = res.Replace("None", "(žádné)");
            res = res.Replace("Group", "");
            res = res.Replace("All", "Všechny");
            return "Skupiny " + res;
        }
    }
}
