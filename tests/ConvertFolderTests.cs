/*
 * Runs folder and file conversion through the panel's private handlers and checks what the user
 * sees, what is left on disk and what is saved in settings. Each test saves settings, opens the
 * main window and takes its panel. It then invokes a handler by name with Call, while Answering
 * deals with any message box or dialog the handler opens. The assertions read private labels and
 * fields by name with Get, and also check the log, the history, output and processed folders, and
 * a fresh Settings.Load. Some tests set German culture first so they can check the thread culture
 * is the same after the run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BovadaHandConverter;
using Xunit;

namespace HandConverter.Tests
{
    /// <summary>
    /// All paths in these tests are built under Home.
    /// </summary>
    public class ConvertFolderTests : AppTest
    {
        [Fact]
        public void StartButtonConvertsTheChosenFolderToCompletion()
        {
            string history = Path.Combine(Home, "history");
            // The files sit one level down in sub, so counting both depends on the folder scan
            // descending into subfolders.
            Directory.CreateDirectory(Path.Combine(history, "sub"));
            // Empty .state files are enough, since the run is expected to count them without
            // writing any output.
            File.WriteAllText(Path.Combine(history, "sub", "a.state"), "");
            File.WriteAllText(Path.Combine(history, "sub", "b.state"), "");
            // The output and processed folders come from settings rather than the dialogs, and the
            // assertions below expect both to exist and be empty after the run.
            SaveSettings(s =>
            {
                s.HistoryDirectory = history;
                s.OutputDirectory = Path.Combine(Home, "out");
                s.ProcessedDirectory = Path.Combine(Home, "done");
            });
            var panel = PanelOf(ShowMain());
            // The hero name typed here is expected to be saved by the run, as the check against
            // Settings.Load at the end shows.
            Get<TextBox>(panel, "heroNameBox").Text = "Hero7";
            // German culture is set here so the final culture assertion can show the run leaves
            // the thread culture as it found it.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");

            // The folder dialog is answered OK with the saved history folder selected.
            List<string> shown = Answering(() => Call(panel, "OnBrowseHistoryFolderClick", null, EventArgs.Empty), form => form.DialogResult = DialogResult.OK);

            // Two messages are expected, and the completion message is the second.
            Assert.Equal(2, shown.Count);
            Assert.Equal("Processing complete.", shown[1]);
            // The licence server refuses, so both files are counted and neither converted nor moved.
            Assert.True(File.Exists(Path.Combine(history, "sub", "a.state")));
            Assert.True(File.Exists(Path.Combine(history, "sub", "b.state")));
            // GetFileSystemEntries throws on a missing folder, so these lines also require the run
            // to have created the output and processed folders.
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(Home, "out")));
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(Home, "done")));
            // Both counts read 2 and the failed count reads 0, so files count as processed even
            // though nothing was written.
            Assert.Equal("2", Get<Label>(panel, "fileCountLabel").Text);
            Assert.Equal("2", Get<Label>(panel, "processedFilesLabel").Text);
            Assert.Equal("0", Get<Label>(panel, "failedFilesLabel").Text);
            // Each file is logged by its full path.
            Assert.Contains(Path.Combine(history, "sub", "a.state"), LogText());
            Assert.Contains(Path.Combine(history, "sub", "b.state"), LogText());
            Assert.Equal("de-DE", Thread.CurrentThread.CurrentCulture.Name);
            // Settings are reloaded from storage to show the history folder and hero name were
            // persisted, not only held in memory.
            Settings saved = Settings.Load();
            Assert.Equal(history, saved.HistoryDirectory);
            Assert.Equal("Hero7", saved.heroName);
        }

        [Fact]
        public void FolderChecksGiveTheirMessagesAndLeaveThePreviousRunAlone()
        {
            string history = Path.Combine(Home, "history");
            string empty = Path.Combine(Home, "empty");
            Directory.CreateDirectory(history);
            Directory.CreateDirectory(empty);
            File.WriteAllText(Path.Combine(history, "a.state"), "");
            SaveSettings(s => { });
            var panel = PanelOf(ShowMain());
            string output = Path.Combine(Home, "out"), done = Path.Combine(Home, "done");
            // A first good run over the one-file history folder sets the pending list and
            // processed label that the rejected calls below must leave unchanged.
            Answering(() => Call(panel, "ConvertFolder", history, output, done));

            // A folder that does not exist yields only the invalid-folder message.
            List<string> missing = Answering(() => Call(panel, "ConvertFolder", Path.Combine(Home, "none"), output, done));

            Assert.Equal(new[] { "Please select a valid history file folder." }, missing);
            // The earlier run's single pending file and processed count of 1 survive the rejected
            // call.
            Assert.Single(Get<List<FileInfo>>(panel, "pendingFiles"));
            Assert.Equal("1", Get<Label>(panel, "processedFilesLabel").Text);

            // An existing folder with no .state files gets its own message instead.
            List<string> none = Answering(() => Call(panel, "ConvertFolder", empty, output, done));

            Assert.Equal(new[] { "No Bovada state files were found." }, none);

            // A subfolder that cannot be read (its name is not valid text) is reported, and the
            // user's culture comes back.
            byte[] unreadable = Encoding.UTF8.GetBytes(Path.Combine(history, "bad")).Concat(new byte[] { 0xff, 0 }).ToArray();
            // The directory is made through libc with a raw byte path, because the .NET file APIs
            // take strings. The trailing zero byte ends the C string. The mode string 755 is
            // parsed as octal, which gives rwxr-xr-x.
            mkdir(unreadable, Convert.ToUInt32("755", 8));
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            // The history folder now holds the bad subfolder, and exactly one error message is
            // expected from the scan.
            List<string> error = Answering(() => Call(panel, "ConvertFolder", history, output, done));
            // The directory is removed by the same byte path it was made with.
            rmdir(unreadable);

            Assert.Single(error);
            // After the error path the thread culture is German again, as it is after a normal
            // run.
            Assert.Equal("de-DE", Thread.CurrentThread.CurrentCulture.Name);
        }

        /// <summary>
        /// Binds the C library's mkdir, which takes a zero-terminated byte path and POSIX
        /// permission bits and returns 0 on success.
        /// </summary>
        [DllImport("libc")]
        private static extern int mkdir(byte[] path, uint mode);

        /// <summary>
        /// Binds rmdir, which removes an empty directory given the same kind of byte path.
        /// </summary>
        [DllImport("libc")]
        private static extern int rmdir(byte[] path);

        [Fact]
        public void FileButtonConvertsTheChosenFiles()
        {
            string file = Path.Combine(Home, "a.state");
            File.WriteAllText(file, "");
            SaveSettings(s =>
            {
                s.OutputDirectory = Path.Combine(Home, "out");
                s.ProcessedDirectory = Path.Combine(Home, "done");
            });
            var panel = PanelOf(ShowMain());

            // The path array is wrapped in an object array so Call passes it as one string[]
            // argument rather than spreading it into several.
            List<string> shown = Answering(() => Call(panel, "ConvertFiles", new object[] { new[] { file } }));

            Assert.Equal(new[] { "Processing complete." }, shown);
            Assert.Equal("1", Get<Label>(panel, "fileCountLabel").Text);
            // The source file stays where it was, yet the processed folder is created.
            Assert.True(File.Exists(file));
            Assert.True(Directory.Exists(Path.Combine(Home, "done")));
        }

        [Fact]
        public void FolderIconsChooseAndSaveTheOutputAndProcessedFolders()
        {
            SaveSettings(s => { });
            var panel = PanelOf(ShowMain());
            // SelectedPath is preset on each dialog, so answering OK gives the handlers these
            // paths.
            Get<FolderBrowserDialog>(panel, "outputFolderDialog").SelectedPath = Path.Combine(Home, "out");
            Get<FolderBrowserDialog>(panel, "processedFolderDialog").SelectedPath = Path.Combine(Home, "done");

            // Both handlers run inside one Answering call, and every dialog they open is closed
            // with OK.
            Answering(() =>
            {
                Call(panel, "OnBrowseOutputFolderClick", null, EventArgs.Empty);
                Call(panel, "OnBrowseProcessedFolderClick", null, EventArgs.Empty);
            }, form => form.DialogResult = DialogResult.OK);

            Assert.Equal(Path.Combine(Home, "out"), Get<TextBox>(panel, "outputBox").Text);
            Assert.Equal(Path.Combine(Home, "done"), Get<TextBox>(panel, "processedBox").Text);
            // Reloaded settings show the handlers saved the choices, not just put them in the text
            // boxes.
            Assert.Equal(Path.Combine(Home, "out"), Settings.Load().OutputDirectory);
            Assert.Equal(Path.Combine(Home, "done"), Settings.Load().ProcessedDirectory);
        }
    }
}
