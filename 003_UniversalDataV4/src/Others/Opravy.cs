/*
 * Reads the first and last name items of an info group as trimmed text, both through one helper
 * that never returns null.
 */
using UniversalDataV4.Constants;
using UniversalDataV4.InfGroups;
using UniversalDataV4.Values;

namespace UniversalDataV4
{
    /// <summary>
    /// Names read from the basic info group of a patient
    /// </summary>
    public static class Opravy
    {
        public static string GetNameFirst(InfoGroup infoGroup) => Get(infoGroup, ConstantItems.Patient.InfoGroups.BasicItems.NameFirst);

        public static string GetNameLast(InfoGroup infoGroup) => Get(infoGroup, ConstantItems.Patient.InfoGroups.BasicItems.NameLast);

        /// <summary>
        /// A missing group, a missing item, an item of another class or a null text all give an
        /// empty string.
        /// </summary>
        static string Get(InfoGroup infoGroup, string name) => infoGroup?.Items.Get<DataValuePrimitiveString>(name)?.Value?.Trim() ?? string.Empty;
    }
}
