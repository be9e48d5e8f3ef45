/*
 * Signs and verifies XML messages with an HMAC-SHA256 stored in the MsgSignature element.
 * CreateXmlSignature serializes the message with "0000" as the signature, hashes that text with
 * the key and puts the hash in place of "0000". CheckXmlSignature puts "0000" back and hashes
 * again, so both sides must hash exactly the same text.
 */
using System.Text.RegularExpressions;
using XUtils.Xml;

namespace XUtils.Security
{
    /// <summary>
    /// Security signature xml data
    /// </summary>
    public class SecuritySignature
    {
        /// <summary>
        /// Create Xml signature text 
        /// </summary>
        /// <typeparam name="T">T type</typeparam>
        /// <param name="t">Source</param>
        /// <param name="key">Key secure</param>
        /// <returns>Ok?</returns>
        public static string CreateXmlSignature<T>(T t, string key)
            where T : MsgSignatureBase, new()
        {
            // The checker rebuilds the hashed text with this same placeholder, so the value must
            // match.
            t.MsgSignature = "0000";
            var xml = XmlSerialization02.ClassToXmlString(t, XmlSerialization02.EnumParams.Mini);

            // The declaration is part of the hashed text, so the checked XML must still carry it.
            xml = @"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""yes""?>" + xml;

            var sing = HashAndSignatureStatic.CreateHashHMACSHA256AsString(key, xml);
            xml = Regex.Replace(xml, "<MsgSignature>0000</MsgSignature>", "<MsgSignature>" + sing + "</MsgSignature>");

            return xml;
        }

        /// <summary>
        /// Check signature consistence
        /// </summary>
        /// <param name="xml">XML text</param>
        /// <param name="key">Key secure</param>
        /// <returns>Ok?</returns>
        public static bool CheckXmlSignature(string xml, string key)
        {
            try
            {
                var ind1 = xml.IndexOf("<MsgSignature>") + "<MsgSignature>".Length;

                var ind2 = xml.IndexOf("</MsgSignature>");
                var res = xml.Substring(ind1, ind2 - ind1);

                // Turns the text back into what was hashed when it was signed.
                xml = Regex.Replace(xml, res, "0000");
                var sign = HashAndSignatureStatic.CreateHashHMACSHA256AsString(key, xml);

                return (sign == res);
            }
            catch
            {
                // Any failure, such as missing tags that give a negative Substring length, counts
                // as a bad signature.
                return false;
            }
        }
    }
}
