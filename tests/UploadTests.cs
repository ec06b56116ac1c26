/*
 * Uploads through Upload and through MainForm's combined menu item to a local FTP server that the
 * whole class shares. It checks that the file lands in the "web" folder and, from the server's
 * log, which data connection and transfer type were used.
 */
using System.IO;
using Xunit;

namespace luaParser.Tests
{
    public class UploadTests : IClassFixture<FtpServer>
    {
        private readonly FtpServer server;

        public UploadTests(FtpServer server)
        {
            this.server = server;
        }

        [Theory]
        [InlineData("Passive", "<- PASV")]
        [InlineData("Active", "<- PORT")]
        public void UploadStoresTheXmlFileInTheTargetFolder(string mode, string command)
        {
            string xml = ParserTests.StoreSettings(TestHelpers.NewFolder(), "", mode);
            File.WriteAllText(xml, "<Profile />\n");
            // The log covers the whole class, so only the text written after this offset belongs
            // to this run.
            int logStart = server.Log.Length;

            TestHelpers.OnNewThread(() => new Upload().uploadFile());

            Assert.Equal("<Profile />\n", File.ReadAllText(Path.Combine(server.Root, "web", "profile.xml")));
            string log = server.Log.Substring(logStart);
            // The server logs PASV for passive mode and PORT for active mode.
            Assert.Contains(command, log);
            // The upload is sent as ASCII type.
            Assert.Contains("<- TYPE A", log);
        }

        [Fact]
        public void ParsenUploadPutsTheFileJustWrittenOnTheServer()
        {
            string xml = ParserTests.StoreSettings(TestHelpers.NewFolder(), "", "Passive");
            TestHelpers.OnNewThread(() =>
            {
                using (new MainForm())
                {
                    // One click should parse and then upload, so the server copy must equal the
                    // freshly written XML.
                    MainForm.miParsenUpload.PerformClick();
                }
            });
            Assert.Contains("<Level>70</Level>", File.ReadAllText(xml));
            Assert.Equal(File.ReadAllText(xml), File.ReadAllText(Path.Combine(server.Root, "web", "profile.xml")));
        }
    }
}
