/*
 * Computes HMAC-SHA256 of UTF-8 text under a UTF-8 key, returned either as bytes or as hex text.
 * In the hex form, each of the 32 bytes becomes two upper-case digits, giving 64 characters.
 */
using System.Security.Cryptography;
using System.Text;

namespace XUtils.Security
{
    public class HashAndSignatureStatic
    {
        public static byte[] CreateHashHMACSHA256AsBytes(string key, string textIn)
        {
            UTF8Encoding enc = new UTF8Encoding();
            using (HMACSHA256 hmacSha = new HMACSHA256(enc.GetBytes(key)))
            {
                return hmacSha.ComputeHash(enc.GetBytes(textIn));
            }
        }


        public static string CreateHashHMACSHA256AsString(string key, string textIn)
        {
            byte[] hashByte = CreateHashHMACSHA256AsBytes(key, textIn);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hashByte) { sb.Append(b.ToString("X2")); }
            return sb.ToString();
        }
    }
}
