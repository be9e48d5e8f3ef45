/*
 * Tests a file-storage client against a local HTTP file server: a message class is stored as XML,
 * found on disk and loaded back, and a store with a wrong password must leave no file. The server
 * gets its own temporary folder and a random port, and both are cleared in finally.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using FileServer;
using FrameworkClasses.Common;
using XUtils.FileStorage;
using Xunit;

namespace Tests.FileServer
{
    public class FileStorageServerTests
    {
        [Fact]
        public async Task TechMessageArrivesAndWrongPasswordIsRefused()
        {
            // A new folder for each run, so leftovers from earlier runs cannot make the file
            // checks pass.
            string folder = Path.Combine(Path.GetTempPath(), "FileServerTest" + Guid.NewGuid().ToString("N"));
            // Next(20000) returns 0–19999, so the port lies in 20000–39999.
            int port = 20000 + new Random().Next(20000);
            var server = new FileServerStub(port, folder, "pswd");
            server.Start();
            try
            {
                // As FrameworkCommon.DataToServerInt sends a technical message: SrvTechMsg under the program name.
                string url = "http://127.0.0.1:" + port;
                // The client's Pswd must match the server's "pswd"; the first argument of each
                // store call becomes a subfolder under the remote path.
                var storage = new FileStorageServer(url, "Projekty/00TechMsgs", "ServerFilesUtilsV5.php") { Pswd = "pswd" };
                await storage.StoreFileAsXmlClass("Zrak", "Zrak 1.0.0 TechMsgUser.xml", new SrvTechMsg() { ProgName = "Zrak", Text = "Zpráva <1>" });

                Assert.True(File.Exists(Path.Combine(folder, "Projekty", "00TechMsgs", "Zrak", "Zrak 1.0.0 TechMsgUser.xml")));
                SrvTechMsg back = await storage.LoadFileAsXmlClass<SrvTechMsg>("Zrak", "Zrak 1.0.0 TechMsgUser.xml");
                Assert.Equal(("Zrak", "Zpráva <1>"), (back.ProgName, back.Text));

                // A refused store leaves nothing on the server and does not throw (the sender is async void).
                var wrong = new FileStorageServer(url, "Projekty/00TechMsgs", "ServerFilesUtilsV5.php") { Pswd = "other" };
                // The refused store must complete without throwing; only the missing file shows
                // the refusal.
                await wrong.StoreFileAsText("Zrak", "x.xml", "x");
                Assert.False(File.Exists(Path.Combine(folder, "Projekty", "00TechMsgs", "Zrak", "x.xml")));
            }
            finally
            {
                // Finally runs even when an assertion fails, so the server is stopped and the
                // folder removed on every outcome.
                server.Stop();
                Directory.Delete(folder, true);
            }
        }
    }
}
