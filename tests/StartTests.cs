/*
 * Starts the main window from saved settings and checks that its panel is visible, shows the saved
 * folders and hero name, and labels the version. It also checks that startup writes exactly one
 * log line naming the current version.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BovadaHandConverter;
using Xunit;

namespace HandConverter.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void MainWindowShowsThePanelWithTheSavedFoldersAndHeroName()
        {
            SaveSettings(s =>
            {
                s.OutputDirectory = Path.Combine(Home, "out");
                s.ProcessedDirectory = Path.Combine(Home, "done");
                s.heroName = "Hero7";
            });

            frmMain form = ShowMain();

            var panel = PanelOf(form);
            Assert.True(panel.Visible);
            Assert.Equal(Path.Combine(Home, "out"), Get<TextBox>(panel, "outputBox").Text);
            Assert.Equal(Path.Combine(Home, "done"), Get<TextBox>(panel, "processedBox").Text);
            Assert.Equal("Hero7", Get<TextBox>(panel, "heroNameBox").Text);
            Assert.Equal(form.CurrentVersionStr, Get<Label>(panel, "versionLabel").Text);
            // Substring(20) drops a fixed-width prefix from each log line, so only the message
            // text is compared.
            Assert.Equal(new[] { "Current ver:" + form.CurrentVersionStr }, File.ReadAllLines(Logger.LogFile).Select(l => l.Substring(20)));
        }
    }
}
