// STAND-IN (stub) for the licence server of the program. It replaces the server that
// XUtils.Security.AppActivationUtils.Activate and AppValidationUtils.Validate post to through
// SecurityUtils.ServerSendReceieive (InfoApp.AppActivation/AppValidation.ServerAddress).
// It listens on 127.0.0.1 only, reads the multipart/form-data POST as the client sends it
// (parts Ident, Password, Action, Data) and ALWAYS REFUSES: it holds no licence and no key, so it
// answers "DoneERR(<reason>)", which the client parses as a refusal. It grants and signs nothing.
// Start: dotnet run --project stubs/LicenceServer -- <port>   (then ServerAddress = http://127.0.0.1:<port>/)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace LicenceServer
{
    public static class LicenceServerStub
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            using (HttpListener listener = Start(port))
            {
                Console.WriteLine("Licence server stand-in (always refuses) on http://127.0.0.1:" + port + "/");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        /// <summary>
        /// Starts answering on http://127.0.0.1:port/; Stop/Close the listener to end.
        /// </summary>
        public static HttpListener Start(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(() => Serve(listener));
            return listener;
        }

        private static async Task Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch { return; }

                byte[] body = Encoding.UTF8.GetBytes(Answer(context.Request));
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The refusal for one request; the reason texts are the ones the client maps to its
        /// errors (ErrSrv + reason).
        /// </summary>
        private static string Answer(HttpListenerRequest request)
        {
            Dictionary<string, string> form = request.HttpMethod == "POST" ? ReadMultipart(request) : null;
            if (form == null || !form.TryGetValue("Action", out string action))
                return "DoneERR(Action)";
            if (string.IsNullOrWhiteSpace(Get(form, "Ident")) || string.IsNullOrWhiteSpace(Get(form, "Password")))
                return "DoneERR(InPsw)";
            if (action != "Activation" && action != "Validation")
                return "DoneERR(Action)";

            try
            {
                XElement root = XDocument.Parse(Get(form, "Data")).Root;
                if (root.Element("MsgSignature") == null || root.Element("InfoApp") == null)
                    return "DoneERR(XmlInContent)";
            }
            catch
            {
                return "DoneERR(XmlInContent)";
            }

            // No licence is registered here: no password is known, no application is set up.
            return action == "Activation" ? "DoneERR(PswNoFound)" : "DoneERR(InitNoFound)";
        }

        private static string Get(Dictionary<string, string> form, string name)
        {
            return form.TryGetValue(name, out string value) ? value : null;
        }

        /// <summary>
        /// Parts of a multipart/form-data body by their name; null when the body is no such form.
        /// </summary>
        private static Dictionary<string, string> ReadMultipart(HttpListenerRequest request)
        {
            Match boundary = Regex.Match(request.ContentType ?? string.Empty, "^multipart/form-data;.*boundary=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
            if (!boundary.Success)
                return null;

            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();

            var form = new Dictionary<string, string>();
            foreach (string part in body.Split("--" + boundary.Groups[1].Value))
            {
                int head = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (head < 0)
                    continue;
                Match name = Regex.Match(part.Substring(0, head), "[;\\s]name=\"?([^\";\\r\\n]+)\"?", RegexOptions.IgnoreCase);
                if (!name.Success)
                    continue;
                string value = part.Substring(head + 4);
                form[name.Groups[1].Value] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
            }
            return form;
        }
    }
}
