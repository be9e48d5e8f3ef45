/*
 * Posts a command and its data as multipart form fields to a server and returns the reply text.
 * Each failure becomes one of four exception types: one for an HTTP status error, one for a failed
 * send, one for an unreadable reply, and one for a DoneERR reply from the server. The activation
 * and validation code map each type to its own error state, and for DoneERR they use the carried
 * error text.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace XUtils.Security
{
    public class SecurityUtils
    {
        public static async Task<string> ServerSendReceieive(string servAddress, string servIdent, string servPsw, string servCmd, string servData)
        {
            //  * Vytvoření http klienta
            var client = new HttpClient();
            // Sends the body without first waiting for a 100-continue answer.
            client.DefaultRequestHeaders.ExpectContinue = false;

            // * Vytvoření obsahu
            var formContent = new MultipartFormDataContent();
            formContent.Add(new StringContent(servIdent), "Ident");
            formContent.Add(new StringContent(servPsw), "Password");
            formContent.Add(new StringContent(servCmd), "Action");
            // The form field names Ident, Password, Action and Data are what the server reads.
            formContent.Add(new ByteArrayContent(Encoding.UTF8.GetBytes(servData)), "Data");

            // * Vytvoření výstupu http klienta
            HttpResponseMessage response = null;
            try
            {
                response = await client.PostAsync(servAddress, formContent);
                if (!response.IsSuccessStatusCode)
                {
                    throw new ServSecWWWException();
                }
            }
            catch (ServSecWWWException)
            {
                // Rethrown so that the general catch below does not turn a status error into
                // ServSecWebException.
                throw;
            }
            catch (Exception)
            {
                // Any other failure, such as no connection or a bad address, becomes
                // ServSecWebException.
                throw new ServSecWebException();
            }

            string serverString = null;
            try
            {
                serverString = await response.Content.ReadAsStringAsync();
            }
            catch (Exception)
            {
                throw new ServSecSerException();
            }
            // The reply is URL-decoded and stripped of surrounding spaces and line breaks before
            // the DoneERR and DoneOK markers are checked.
            serverString = WebUtility.UrlDecode(serverString);
            serverString = serverString.Trim(new char[] { ' ', '\n', '\r' });

            // * Kontrola chyby v HTTP postu (ERR signatura) nebo doplnění z komplety (OK signatura)
            if (serverString.StartsWith("DoneERR"))
            {
                // The error text is what lies between the first '(' and the next ')', e.g.
                // "DoneERR(InPsw)" gives "InPsw"; without the brackets it is empty.
                int indexStart = serverString.IndexOf("(") + 1;
                int indexEnd = serverString.IndexOf(")", indexStart);
                string errirString = indexStart > 0 && indexEnd > 0 ? serverString.Substring(indexStart, indexEnd - indexStart) : "";
                throw new ServSecErrException() { ErrStr = errirString };
            }
            else if (serverString.EndsWith("DoneOK"))
            {
                // Removes the six-character DoneOK suffix, so <A/>DoneOK gives <A/>. A reply with
                // neither marker is returned unchanged.
                serverString = serverString.Substring(0, serverString.Length - 6);
            }

            return serverString;
        }
    }

    // ==============================================================================
    public class ServSecWWWException : Exception
    {
    }


    public class ServSecWebException : Exception
    {
    }


    public class ServSecSerException : Exception
    {
    }


    public class ServSecErrException : Exception
    {
        /// <summary>
        /// Callers prefix this text with ErrSrv to find an enum member.
        /// </summary>
        public string ErrStr { get; set; } = string.Empty;
    }
}
