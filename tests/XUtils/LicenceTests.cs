/*
 * Exercises the licence code with invalid input only. CheckUserParams maps each bad password to
 * its error, and an XML signature fails once its content changes. The start-up activation check
 * stays inactive with no file or with a badly signed one. Validation against a local HTTP listener
 * ends in ErrValOther when the listener refuses.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LicenceServer;
using XUtils.Infos;
using XUtils.Security;
using Xunit;

namespace Tests.Licence
{
    /// <summary>
    /// Licence rules, start-up check and the refusing licence server. Only invalid passwords are
    /// built here. One collection: the licence code keeps its state in statics.
    /// </summary>
    [Collection("Licence")]
    public class LicenceTests
    {
        private const string Key = "test-sign-key";

        /// <summary>
        /// xUnit builds a new instance for each test, so the shared static app info is reset before
        /// every test. The same Key signs both activation and validation messages.
        /// </summary>
        public LicenceTests()
        {
            InfoAppStatic.Info = new InfoApp();
            InfoAppStatic.Info.Base.AppIdent = "K";
            InfoAppStatic.Info.Base.AppNameShort = "TST";
            InfoAppStatic.Info.AppActivation.SignKey = InfoAppStatic.Info.AppValidation.SignKey = Key;
            InfoAppStatic.Info.AppValidation.ServerPsw = "srv";
        }

        /// <summary>
        /// Stores the new user in InfoUserStatic.Info as well as returning it, replacing any user
        /// an earlier test left there.
        /// </summary>
        private static InfoUser User(string psw)
        {
            return InfoUserStatic.Info = new InfoUser() { Ident = "0101000011", Psw = psw, TargetArea = "A", TargetLocation = "L" };
        }

        [Theory]
        [InlineData("ZZZAAAA---", true, UserIdentAndPsw.EnumUserErr.ErrCrcPswd)]    // "---" is never a checksum
        [InlineData("AAZAAAAABC", false, UserIdentAndPsw.EnumUserErr.ErrTime)]      // month AA = 01/2010 (start-up check skips the checksum)
        [InlineData("ZZQAAAAABC", false, UserIdentAndPsw.EnumUserErr.ErrAppIdent)]  // Q: not Z, X nor the app letter K
        public void Password_is_rejected_with_its_error(string psw, bool checkCrc, UserIdentAndPsw.EnumUserErr error)
        {
            InfoUser user = User(psw);
            // The last argument switches checksum checking on or off. The outcome is read from
            // user.UserError, not from a return value.
            UserIdentAndPsw.CheckUserParams(InfoAppStatic.Info, user, Key, checkCrc);
            Assert.Equal(error, user.UserError);
        }

        [Fact]
        public void Signed_message_verifies_and_changed_one_does_not()
        {
            var msg = new AppValidation() { InfoApp = InfoAppStatic.Info.Base, InfoValid = new InfoValidation(), MsgIdent = "1234567890" };
            string xml = SecuritySignature.CreateXmlSignature(msg, Key);

            Assert.True(SecuritySignature.CheckXmlSignature(xml, Key));
            // Changing one digit of MsgIdent inside the signed XML must make the check fail under
            // the same key.
            Assert.False(SecuritySignature.CheckXmlSignature(xml.Replace("1234567890", "1234567891"), Key));
        }

        [Fact]
        public void Startup_check_without_valid_file_leaves_app_not_active()
        {
            // An empty directory of its own means the first Check finds no activation file.
            string dir = Directory.CreateTempSubdirectory().FullName;
            AppActivationUtils.SetupDirectory = dir;

            AppActivationUtils.Check();
            Assert.NotEqual(AppActivationUtils.EnumActivationState.DoneActive, AppActivationUtils.ActivationState);
            Assert.Equal(AppActivationUtils.EnumActivationError.ErrFileNone, AppActivationUtils.ActivationError);
            Assert.Equal(UserIdentAndPsw.EnumUserType.None, InfoUserStatic.Info.UserType);

            // A file that exists but whose signature does not verify moves the error from
            // ErrFileNone to ErrFileSig.
            File.WriteAllText(Path.Combine(dir, "AppActivation.xml"), "<AppActivation><MsgSignature>0123</MsgSignature></AppActivation>");
            AppActivationUtils.Check();
            Assert.NotEqual(AppActivationUtils.EnumActivationState.DoneActive, AppActivationUtils.ActivationState);
            Assert.Equal(AppActivationUtils.EnumActivationError.ErrFileSig, AppActivationUtils.ActivationError);
        }

        /// <summary>
        /// Port 0 lets the OS pick a free loopback port. Stopping the probe releases that port for
        /// the listener started next.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public async Task Licence_server_stand_in_refuses_activation_and_validation()
        {
            int port = FreePort();
            using (HttpListener server = LicenceServerStub.Start(port))
            {
                string url = "http://127.0.0.1:" + port + "/";
                var request = new AppActivation() { InfoApp = InfoAppStatic.Info.Base, InfoUser = User("ZZZAAAA---"), InfoActiv = new InfoActivation(), MsgIdent = "1234567890" };
                // The refusal surfaces as ServSecErrException, whose ErrStr carries the server's
                // reason code.
                var refusal = await Assert.ThrowsAsync<ServSecErrException>(() =>
                    SecurityUtils.ServerSendReceieive(url, "TST", "srv", "Activation", SecuritySignature.CreateXmlSignature(request, Key)));
                Assert.Equal("PswNoFound", refusal.ErrStr);

                // Pointing the static validation address at the listener routes Validate to it. A
                // refusal there must leave ErrValOther and no ValidationInfo.
                InfoAppStatic.Info.AppValidation.ServerAddress = url;
                await AppValidationUtils.Validate(true);
                Assert.Equal(EnumValidationState.ErrValOther, AppValidationUtils.ValidationState);
                Assert.Null(AppValidationUtils.ValidationInfo);
            }
        }

        [Fact]
        public async Task Refusal_without_reason_is_other_error()
        {
            int port = FreePort();
            using (var server = new HttpListener())
            {
                server.Prefixes.Add("http://127.0.0.1:" + port + "/");
                server.Start();
                // Answers exactly one request with the bare body DoneERR and no reason after it.
                // The continuation runs once GetContextAsync yields that request.
                Task answer = server.GetContextAsync().ContinueWith(t =>
                {
                    byte[] body = Encoding.UTF8.GetBytes("DoneERR");
                    t.Result.Response.OutputStream.Write(body, 0, body.Length);
                    t.Result.Response.Close();
                });
                InfoAppStatic.Info.AppValidation.ServerAddress = "http://127.0.0.1:" + port + "/";
                await AppValidationUtils.Validate(true);
                // Awaiting the answer task after Validate surfaces any exception thrown while the
                // response was written.
                await answer;
                Assert.Equal(EnumValidationState.ErrValOther, AppValidationUtils.ValidationState);
            }
        }
    }
}
