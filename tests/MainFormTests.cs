/*
 * Checks that MainForm enables its menu items from the Config checks when it is built, and that
 * the Beenden item closes the form. Each form runs on its own thread through
 * TestHelpers.OnNewThread.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace luaParser.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void StartEnablesMenuItemsByTheChecks()
        {
            Config.saveConfig(ConfigTests.Complete);
            TestHelpers.OnNewThread(() =>
            {
                using (new MainForm())
                {
                    // This order fixes the index used in BeendenEndsTheProgram.
                    Assert.Equal(new[] { "Parsen + Upload", "Upload", "Parsen", "Konfiguration", "Beenden" },
                        MainForm.miParsen.Parent.MenuItems.Cast<MenuItem>().Select(item => item.Text));
                    Assert.True(MainForm.miParsenUpload.Enabled);
                    Assert.True(MainForm.miUpload.Enabled);
                    Assert.True(MainForm.miParsen.Enabled);
                }
            });
            // With no FTP user, both FTP items are disabled, while Parsen only needs the Lua
            // values.
            Config.saveConfig(ConfigTests.With(5, ""));
            TestHelpers.OnNewThread(() =>
            {
                using (new MainForm())
                {
                    Assert.False(MainForm.miParsenUpload.Enabled);
                    Assert.False(MainForm.miUpload.Enabled);
                    Assert.True(MainForm.miParsen.Enabled);
                }
            });
        }

        [Fact]
        public void BeendenEndsTheProgram()
        {
            Config.saveConfig(ConfigTests.Complete);
            TestHelpers.OnNewThread(() =>
            {
                MainForm form = new MainForm();
                // Shown fires once the message loop runs, so the click happens inside
                // Application.Run, and the test expects the form to be disposed after Run returns.
                form.Shown += (sender, e) => MainForm.miParsen.Parent.MenuItems[4].PerformClick();
                Application.Run(form);
                Assert.True(form.IsDisposed);
            });
        }
    }
}
