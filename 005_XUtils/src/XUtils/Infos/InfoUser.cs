/*
 * Holds one licence user's data, with Reset clearing it to an empty user, and keeps the shared
 * instance in InfoUserStatic.Info that the program reads and may replace.
 */
using System;
using XUtils.Security;

namespace XUtils.Infos
{
    /// <summary>
    /// The licence user; travels inside the signed activation messages and file.
    /// </summary>
    public class InfoUser
    {
        public string Ident { get; set; } = string.Empty;
        public string Psw { get; set; } = string.Empty;
        public string TargetArea { get; set; } = string.Empty;
        public string TargetLocation { get; set; } = string.Empty;
        public UserIdentAndPsw.EnumUserType UserType { get; set; }
        public UserIdentAndPsw.EnumUserErr UserError { get; set; }
        public UserIdentAndPsw.EnumAddGroups ExtraGroups { get; set; }
        public UserIdentAndPsw.EnumAddGroups ExpermGroups { get; set; }
        public DateTime? TimeValid { get; set; }

        /// <summary>
        /// Back to an unknown user with no rights.
        /// </summary>
        public void Reset()
        {
            // Strings go back to empty, not null, as their initializers set them.
            Ident = Psw = TargetArea = TargetLocation = string.Empty;
            UserType = UserIdentAndPsw.EnumUserType.None;
            UserError = UserIdentAndPsw.EnumUserErr.None;
            ExtraGroups = ExpermGroups = UserIdentAndPsw.EnumAddGroups.None;
            TimeValid = null;
        }
    }

    public static class InfoUserStatic
    {
        /// <summary>
        /// Reset clears this object in place, so references already taken to it see the cleared
        /// values; assigning a new instance leaves them on the old one.
        /// </summary>
        public static InfoUser Info { get; set; } = new InfoUser();
    }
}
