/*
 * Strips diacritics by decomposing text and dropping its combining marks.
 */
using System.Globalization;
using System.Linq;
using System.Text;

namespace XUtils.Others
{
    public static class Cestina01
    {
        /// <summary>
        /// Text without diacritics, e.g. "Můj profil" gives "Muj profil".
        /// </summary>
        public static string RemoveDiacritism(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            // FormD splits "ů" into "u" plus a combining ring; dropping NonSpacingMark removes the
            // ring, and FormC recomposes what remains.
            var chars = text.Normalize(NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark);
            return new string(chars.ToArray()).Normalize(NormalizationForm.FormC);
        }
    }
}
