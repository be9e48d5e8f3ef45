using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using FileServer;
using XUtils.FileStorage;
using Xunit;

namespace Tests.FileServer
{
    // The technical message the framework sends (FrameworkCommon.DataToServerInt): an XML class stored
    // under the program name as "<AppNameShort> <ProgVer> TechMsgUser.xml".
    public class TechMsg
    {
        public string Text { get; set; }
    }

    public class FileStorageServerTests
    {
        [Fact]
        public async Task TechMessageArrivesAndWrongPasswordIsRefused()
        {
            string folder = Path.Combine(Path.GetTempPath(), "FileServerTest" + Guid.NewGuid().ToString("N"));
            int port = 20000 + new Random().Next(20000);
            var server = new FileServerStub(port, folder, "pswd");
            server.Start();
            try
            {
                string url = "http://127.0.0.1:" + port;
                var storage = new FileStorageServer(url, "Projekty/00TechMsgs", "ServerFilesUtilsV5.php") { Pswd = "pswd" };
                await storage.StoreFileAsXmlClass("Prog", "App 1.0 TechMsgUser.xml", new TechMsg() { Text = "Zprava" });

                string stored = Path.Combine(folder, "Projekty", "00TechMsgs", "Prog", "App 1.0 TechMsgUser.xml");
                Assert.Contains("<Text>Zprava</Text>", File.ReadAllText(stored));
                Assert.Equal("Zprava", (await storage.LoadFileAsXmlClass<TechMsg>("Prog", "App 1.0 TechMsgUser.xml")).Text);

                var wrong = new FileStorageServer(url, "Projekty/00TechMsgs", "ServerFilesUtilsV5.php") { Pswd = "other" };
                await Assert.ThrowsAsync<HttpRequestException>(() => wrong.StoreFileAsText("Prog", "x.xml", "x"));
                Assert.False(File.Exists(Path.Combine(folder, "Projekty", "00TechMsgs", "Prog", "x.xml")));
            }
            finally
            {
                server.Stop();
                Directory.Delete(folder, true);
            }
        }
    }
}
