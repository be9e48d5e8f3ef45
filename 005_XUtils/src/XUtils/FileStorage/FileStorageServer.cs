/*
 * Implements the same storage over HTTP. Each load, store or listing becomes one form POST through
 * Send to a single script URL, using one HttpClient shared by all instances. Load requests accept
 * a 404 and return null. Other non-success codes raise HttpRequestException, which StoreFileAsText
 * swallows. GetDirFilePath and GetTotalStringPathAndFileName only build URLs under baseUrl and
 * send nothing. The script receives Dir and File as given, not these URLs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using XUtils.Xml;

namespace XUtils.FileStorage
{
    /// <summary>
    /// Soubory na souborovem serveru. Kazde volani je HTTP POST (application/x-www-form-urlencoded)
    /// na skript serverUrl/baseDir/scriptName s poli Password, Action (Store, Load, Dirs, Files),
    /// Dir, File a podle akce Data (text k ulozeni) nebo Mask. Skript pracuje ve sve slozce baseDir.
    /// Odpoved: 200 s obsahem souboru (Load), "DoneOK" (Store), jmena po radcich (Dirs, Files);
    /// 403 "DoneERR(InPsw)" pri spatnem hesle, 404 kdyz soubor neni.
    /// </summary>
    public class FileStorageServer : IFileStorage
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly string baseUrl;
        private readonly string scriptUrl;

        public string Pswd { get; set; }

        public FileStorageServer(string serverUrl, string baseDir, string scriptName)
        {
            // Slashes are trimmed so each join has exactly one separator. For example, serverUrl
            // "srv/" and baseDir "/data/" give "srv/data", and scriptName "s" then gives the
            // script URL "srv/data/s".
            baseUrl = serverUrl.TrimEnd('/') + "/" + baseDir.Trim('/');
            scriptUrl = baseUrl + "/" + scriptName;
        }

        public string GetDirFilePath(string dir)
        {
            // Backslashes become slashes and outer slashes are trimmed. For example, dir "a\b\"
            // gives baseUrl + "/a/b".
            return string.IsNullOrEmpty(dir) ? baseUrl : baseUrl + "/" + dir.Replace('\\', '/').Trim('/');
        }

        public string GetTotalStringPathAndFileName(string dir, string file = null)
        {
            return string.IsNullOrEmpty(file) ? GetDirFilePath(dir) : GetDirFilePath(dir) + "/" + file;
        }

        // Odesle jeden pozadavek; chybu serveru (napr. 403 spatne heslo) hlasi HttpRequestException.
        private async Task<HttpResponseMessage> Send(string action, string dir, string file, string data = null, string mask = null, bool missingOK = false)
        {
            // Pswd goes with every request, and a null Pswd is sent as an empty password. Data and
            // Mask are added only when they are given.
            var fields = new Dictionary<string, string>
            {
                { "Password", Pswd ?? string.Empty },
                { "Action", action },
                { "Dir", (dir ?? string.Empty).Replace('\\', '/') },
                { "File", file ?? string.Empty },
            };
            if (data != null)
                fields.Add("Data", data);
            if (mask != null)
                fields.Add("Mask", mask);
            HttpResponseMessage response = await client.PostAsync(scriptUrl, new FormUrlEncodedContent(fields));
            // Only callers that pass missingOK turn a 404 into null. The listings do not, so any
            // error status there throws from EnsureSuccessStatusCode.
            if (missingOK && response.StatusCode == HttpStatusCode.NotFound)
                return null;
            response.EnsureSuccessStatusCode();
            return response;
        }

        public async Task<byte[]> LoadFileAsBinary(string dir, string file)
        {
            HttpResponseMessage response = await Send("Load", dir, file, missingOK: true);
            return response == null ? null : await response.Content.ReadAsByteArrayAsync();
        }

        public async Task<string> LoadFileAsText(string dir, string file)
        {
            HttpResponseMessage response = await Send("Load", dir, file, missingOK: true);
            return response == null ? null : await response.Content.ReadAsStringAsync();
        }

        public async Task<string[]> LoadFilesAsText(string[] pathAndFileNames)
        {
            string[] result = new string[pathAndFileNames.Length];
            for (int i = 0; i < pathAndFileNames.Length; i++)
                result[i] = await LoadFileAsText(string.Empty, pathAndFileNames[i]);
            return result;
        }

        public async Task<T> LoadFileAsXmlClass<T>(string dir, string file)
        {
            return FileStorageLocal.FromXml<T>(await LoadFileAsText(dir, file));
        }

        // Volajici (FrameworkCommon.DataToServerInt, async void) vysledek necekaji: odmitnuti nebo
        // nedostupny server se jen neulozi, aby vyjimka neukoncila program.
        public async Task StoreFileAsText(string dir, string file, string text)
        {
            try { await Send("Store", dir, file, data: text ?? string.Empty); }
            catch (HttpRequestException) { }
            catch (TaskCanceledException) { }
        }

        public Task StoreFileAsXmlClass<T>(string dir, string file, T data)
        {
            return StoreFileAsText(dir, file, XmlSerialization.ClassToXmlString(data));
        }

        public Task<string[]> GetDirNames(string dir, string mask)
        {
            return List("Dirs", dir, mask);
        }

        public async Task<string[]> GetFileNames(string dir, string mask, bool withPath = true)
        {
            string[] names = await List("Files", dir, mask);
            // withPath builds URLs under baseUrl from dir and each name, not local paths.
            return withPath ? names.Select(item => GetTotalStringPathAndFileName(dir, item)).ToArray() : names;
        }

        private async Task<string[]> List(string action, string dir, string mask)
        {
            HttpResponseMessage response = await Send(action, dir, string.Empty, mask: FileStorageLocal.MaskOrAll(mask));
            string text = await response.Content.ReadAsStringAsync();
            // Names come one per line. Empty entries are dropped, so a trailing newline or an
            // empty reply adds no name.
            return text.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
