// STAND-IN: a small working file server in place of the real one (not in the tree) that
// XUtils.FileStorage.FileStorageServer talks to. It listens on http://127.0.0.1:<port>/, stores what
// is uploaded under its folder and serves it back, checking the password it was started with.
// Protocol (the one FileStorageServer speaks): POST <any path>/<script>, form fields Password,
// Action (Store | Load | Dirs | Files), Dir, File, Data, Mask. The URL path without the script name
// is the script's own folder under the root, e.g. /Projekty/00TechMsgs/ServerFilesUtilsV5.php.
// Start: FileServer <port> <folder> <password>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace FileServer
{
    public class FileServerStub
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string root;
        private readonly string password;

        public FileServerStub(int port, string folder, string password)
        {
            root = Path.GetFullPath(folder);
            this.password = password;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public static void Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("FileServer <port> <folder> <password>");
                return;
            }
            var server = new FileServerStub(int.Parse(args[0]), args[1], args[2]);
            server.Start();
            Console.WriteLine("File server stand-in on http://127.0.0.1:" + args[0] + "/, folder " + server.root + "; Enter stops it.");
            Console.ReadLine();
            server.Stop();
        }

        public void Start()
        {
            Directory.CreateDirectory(root);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { break; }
                    try { Answer(context); }
                    catch (Exception ex) { Reply(context.Response, 500, "DoneERR(" + ex.GetType().Name + ")"); }
                }
            });
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            Dictionary<string, string> form;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                form = reader.ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries)
                    .Select(item => item.Split('=', 2))
                    .ToDictionary(item => WebUtility.UrlDecode(item[0]), item => item.Length > 1 ? WebUtility.UrlDecode(item[1]) : string.Empty);

            if (context.Request.HttpMethod != "POST" || !form.TryGetValue("Password", out string psw) || psw != password)
            {
                Reply(response, 403, "DoneERR(InPsw)");
                return;
            }
            string scriptDir = Path.GetDirectoryName(context.Request.Url.AbsolutePath.TrimStart('/')) ?? string.Empty;
            string path = Path.GetFullPath(Path.Combine(root, scriptDir, Value(form, "Dir"), Value(form, "File")));
            if (!path.StartsWith(root))
            {
                Reply(response, 400, "DoneERR(Path)");
                return;
            }
            switch (Value(form, "Action"))
            {
                case "Store":
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllText(path, Value(form, "Data"));
                    Reply(response, 200, "DoneOK");
                    break;
                case "Load":
                    if (!File.Exists(path))
                        Reply(response, 404, "DoneERR(NoFile)");
                    else
                        Reply(response, 200, File.ReadAllBytes(path));
                    break;
                case "Dirs":
                case "Files":
                    string[] names = !Directory.Exists(path) ? new string[0] : Value(form, "Action") == "Dirs"
                        ? Directory.GetDirectories(path, Value(form, "Mask")) : Directory.GetFiles(path, Value(form, "Mask"));
                    Reply(response, 200, string.Join("\n", names.Select(item => Path.GetFileName(item))));
                    break;
                default:
                    Reply(response, 400, "DoneERR(Action)");
                    break;
            }
        }

        private static string Value(Dictionary<string, string> form, string key)
        {
            return form.TryGetValue(key, out string value) ? value : string.Empty;
        }

        private static void Reply(HttpListenerResponse response, int status, string text)
        {
            Reply(response, status, Encoding.UTF8.GetBytes(text));
        }

        private static void Reply(HttpListenerResponse response, int status, byte[] body)
        {
            response.StatusCode = status;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
