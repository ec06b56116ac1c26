/*
 * Tests Config's settings file and its form. Because every test shares the one config.xml beside
 * the program, each test first stores the settings it needs with saveConfig and then reads them
 * back through getConfig, the check methods or getGlobalSettings. The form test opens a MainForm
 * as well, so that saving can switch its static menu items.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace luaParser.Tests
{
    public class ConfigTests
    {
        /// <summary>
        /// Nine values in index order, with every field that checkLuaValues and checkFtpValues look
        /// at filled, so both checks pass; "Active" is one of the two ComboBox items.
        /// </summary>
        internal static readonly string[] Complete = { "a.lua", "out", "profile.xml", "profil.xsl", "127.0.0.1", "luaparser", "geheim", "web", "Active" };

        internal static string[] With(int index, string value)
        {
            // Cloning keeps Complete unchanged for the later calls and the other test classes that
            // use it.
            string[] values = (string[])Complete.Clone();
            values[index] = value;
            return values;
        }

        [Fact]
        public void StoredSettingsComeBackAndAreChecked()
        {
            Config.saveConfig(Complete);
            // The version just written matches, so the file must survive this call.
            Config.checkConfigVersion();
            Assert.Equal(Complete, Config.getConfig());
            Assert.True(Config.checkLuaValues());
            Assert.True(Config.checkFtpValues());
            Assert.Equal(Complete, Config.getGlobalSettings());

            // Emptying the host at index 4 fails only the FTP check.
            Config.saveConfig(With(4, ""));
            Assert.False(Config.checkFtpValues());
            Assert.True(Config.checkLuaValues());

            // With no Lua file, getGlobalSettings returns null instead of the values.
            Config.saveConfig(With(0, ""));
            Assert.False(Config.checkLuaValues());
            Assert.Null(Config.getGlobalSettings());

            // a file of another version is replaced by an empty one
            string file = Path.Combine(Path.GetDirectoryName(typeof(Config).Assembly.Location), "config.xml");
            // Only the version attribute changes, so the following checkConfigVersion must
            // overwrite the file with eight empty values and "Passive".
            File.WriteAllText(file, File.ReadAllText(file).Replace("version=\"" + ProgramInfo.VersionString + "\"", "version=\"0.1\""));
            Config.checkConfigVersion();
            Assert.Equal(new string[] { "", "", "", "", "", "", "", "", "Passive" }, Config.getConfig());
        }

        [Fact]
        public void TheFormShowsSavesAndSwitchesMenuItems()
        {
            // The Lua values are complete and the host is empty, so MainForm starts with Upload
            // disabled.
            Config.saveConfig(With(4, ""));
            TestHelpers.OnNewThread(() =>
            {
                using (new MainForm())
                {
                    Assert.False(MainForm.miUpload.Enabled);

                    Config form = new Config();
                    form.Show();
                    // OfType keeps the order of Controls, and the text boxes were added by index,
                    // so boxes[4] is the FTP host.
                    TextBox[] boxes = form.Controls.OfType<TextBox>().ToArray();
                    Assert.Equal("a.lua", boxes[0].Text);
                    Assert.Equal("Active", form.Controls.OfType<ComboBox>().Single().Text);
                    boxes[4].Text = "127.0.0.1";
                    boxes[0].Text = "";
                    // Saving writes the boxes and the combo box, then re-runs the checks on
                    // MainForm's menu items and closes the form.
                    form.Controls.OfType<Button>().Single(b => b.Text == "Speichern").PerformClick();

                    Assert.True(form.IsDisposed);
                    Assert.Equal(With(0, ""), Config.getConfig());
                    Assert.True(MainForm.miUpload.Enabled);
                    Assert.False(MainForm.miParsen.Enabled);
                    Assert.False(MainForm.miParsenUpload.Enabled);

                    // Cancelling must leave the stored values unchanged.
                    form = new Config();
                    form.Show();
                    form.Controls.OfType<TextBox>().First().Text = "b.lua";
                    form.Controls.OfType<Button>().Single(b => b.Text == "Abbrechen").PerformClick();
                    Assert.Equal(With(0, ""), Config.getConfig());
                }
            });
        }
    }
}
