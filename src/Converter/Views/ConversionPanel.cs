/*
 * Runs batch conversion of hand-history text files from a settings-driven panel. LoadSettings
 * fills the folder boxes and dialogs from saved settings and publishes the panel through Instance.
 * ProcessFolder and ProcessFiles bracket a validation step and RunImport between ImportGuard
 * calls. Validation resets the shared pendingFiles list and counters, then fills the list
 * recursively from a folder or directly from chosen paths. RunImport hands each file to
 * ImportFile, which cleans the lines, classifies them with DetectFormat and DetectGameType, checks
 * the license for the detected mode and sends the lines to one of two export routines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Models;

namespace Converter.Views
{
    [System.ComponentModel.LicenseProviderAttribute(typeof(DeployLX.Licensing.v5.SecureLicenseManager))]
    internal partial class ConversionPanel : UserControl
    {
        /// <summary>
        /// Assigned only at the end of LoadSettings, so it stays null until that method has run on
        /// some panel.
        /// </summary>
        public static ConversionPanel Instance = null;
        /// <summary>
        /// Work list for one batch. Each validation method clears and refills it, and RunImport
        /// walks it in order, so a new batch always replaces the previous one.
        /// </summary>
        List<FileInfo> pendingFiles = new List<FileInfo>();
        string currentHandText = "";
        int currentLineNumber = 0;
        string lastMessage = "";
        /// <summary>
        /// These four counters are set to zero by both validation methods before every batch.
        /// RunImport keeps its own local tallies for the progress display.
        /// </summary>
        int convertedCount = 0;
        int skippedCount = 0;
        int errorCount = 0;
        int skippedCount2 = 0;
        Random random = new Random();
        /// <summary>
        /// Replaced with a fresh list at the start of every ImportFile call, so it only ever
        /// relates to the file currently being imported.
        /// </summary>
        List<ParsedHand> parsedHands = new List<ParsedHand>();
        public static int ExportProgress = 0;
        private static readonly string[] ListKeys;
        private static readonly string[] FallbackKeys;
        private static readonly string[] ExtraKeys;
        private IContainer components;
        private Label titleLabel;
        private DevComponents.DotNetBar.PanelEx headerPanel;
        private PictureBox logoPicture;
        private TextBox heroNameTextBox;
        private Label heroNameLabel;
        private TextBox outputDirTextBox;
        private Label outputFolderLabel;
        private DevComponents.DotNetBar.Controls.GroupPanel optionsGroup;
        private Label processedLabel;
        private Label processedCaptionLabel;
        private Label errorLabel;
        private Label movedLabel;
        private Label movedCaptionLabel;
        private Label failedLabel;
        private Label failedCaptionLabel;
        private Label remainingLabel;
        private Label remainingCaptionLabel;
        private Label errorCaptionLabel;
        private DevComponents.DotNetBar.Controls.ProgressBarX progressBar;
        private Label statusLabel;
        private Label pathLabel;
        private Label filesLabel;
        private OpenFileDialog inputFileDialog;
        private FolderBrowserDialog outputFolderDialog;
        private FolderBrowserDialog historyFolderDialog;
        private TextBox processedDirTextBox;
        private Label processedFolderLabel;
        private FolderBrowserDialog processedFolderDialog;
        private VIBlend.WinForms.Controls.vButton browseOutputButton;
        private VIBlend.WinForms.Controls.vButton browseProcessedButton;
        private Panel leftPanel;
        private Panel centerPanel;
        private Panel bottomPanel;
        private ToolTip helpTip;
        private ToolTip buyTip;
        private ToolTip licenseTip;
        private Label versionLabel;
        private Label licenseLabel;
        private VIBlend.WinForms.Controls.vButton tutorialButton;
        private Label percentLabel;
        private VIBlend.WinForms.Controls.vButton cancelButton;
        private LinkLabel buyLink;
        private VIBlend.WinForms.Controls.vButton startButton;
        private DevComponents.DotNetBar.PanelEx footerPanel;
        private DevComponents.DotNetBar.PanelEx sidePanel;
        private PictureBox bannerPicture;
        private PictureBox iconPicture;

        /// <summary>
        /// Used with SetForegroundWindow by PromptUpdate, which repeats the focus request until the
        /// launched process owns the foreground window.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ConversionPanel()
        {
            pendingFiles = new List<FileInfo>();
            currentHandText = "";
            lastMessage = "";
            random = new Random();
            parsedHands = new List<ParsedHand>();
            InitializeComponent();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void LoadSettings()
        {
            // Removes the file at this fixed path, if it exists, before the settings are read.
            if (File.Exists(StringTable.StringTable.Get(474)))
            {
                File.Delete(StringTable.StringTable.Get(474));
            }

            // The version line is logged only when the main form already exists; otherwise logging
            // is skipped and loading continues.
            if (BovadaHandConverter.frmMain.Instance != null)
            {
                BovadaHandConverter.Logger.Write(string.Format(StringTable.StringTable.Get(512), BovadaHandConverter.frmMain.Instance.CurrentVersionStr));
            }

            // Each saved directory goes both into its text box and into the matching dialog's
            // starting path. The history directory seeds the file-open dialog as well as the
            // history folder dialog.
            BovadaHandConverter.Settings settings = BovadaHandConverter.Settings.Load();
            outputDirTextBox.Text = settings.OutputDirectory;
            processedDirTextBox.Text = settings.ProcessedDirectory;
            heroNameTextBox.Text = settings.heroName;
            inputFileDialog.InitialDirectory = settings.HistoryDirectory;
            historyFolderDialog.SelectedPath = settings.HistoryDirectory;
            outputFolderDialog.SelectedPath = settings.OutputDirectory;
            processedFolderDialog.SelectedPath = settings.ProcessedDirectory;
            // Writes back the settings object just loaded. Nothing in this method changes it.
            settings.Save();
            // Set last, so code reaching the panel through Instance sees controls already filled
            // from settings.
            Instance = this;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowTutorialPrompt()
        {
            // The settings are saved at the end, so a declined prompt stays declined on later
            // runs.
            BovadaHandConverter.Settings settings = BovadaHandConverter.Settings.Load();
            if (settings.tutorialPrompt == true)
            {
                TutorialPromptDialog prompt = new TutorialPromptDialog();
                // On OK the selection form opens modelessly and the tutorial button is disabled.
                // Any other result clears tutorialPrompt, so the question is not asked again.
                if (prompt.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    BovadaHandConverter.frmSelectTutorial tutorialForm = new BovadaHandConverter.frmSelectTutorial(false);
                    tutorialForm.Show();

                    tutorialButton.Enabled = false;
                }
                else
                {
                    settings.tutorialPrompt = false;
                }

            }

            // Runs whether or not the prompt was shown. If no poker site has been chosen, the
            // selection form opens even when the prompt has just opened one.
            if (settings.pst == BovadaHandConverter.frmSelectTutorial.TutorialPokerSite.NotSelected)
            {
                BovadaHandConverter.frmSelectTutorial tutorialForm = new BovadaHandConverter.frmSelectTutorial(false);
                tutorialForm.Show();

                tutorialButton.Enabled = false;
            }
            settings.Save();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RefreshLicenseStatus()
        {
            // Reads the main form through its static Instance, so the main form must exist before
            // this is called.
            versionLabel.Text = BovadaHandConverter.frmMain.Instance.CurrentVersionStr;

            // Built by appending one piece per licensed mode in the order Zoom, NLHColdem, PLO.
            // Any mode that is not licensed clears allOwned.
            string purchased = "";
            bool allOwned = true;
            if (BovadaHandConverter.FrmRegistration.IsLicensed(ConversionMode.Zoom))
            {
                purchased += StringTable.StringTable.Get(570);
            }
            else
            {
                allOwned = false;
            }

            if (BovadaHandConverter.FrmRegistration.IsLicensed(ConversionMode.NLHColdem))
            {
                purchased += StringTable.StringTable.Get(604);
            }
            else
            {
                allOwned = false;
            }

            if (BovadaHandConverter.FrmRegistration.IsLicensed(ConversionMode.PLO))
            {
                purchased += StringTable.StringTable.Get(634);
            }
            else
            {
                allOwned = false;
            }

            // In trial mode, the text built from the licensed modes is thrown away and replaced by
            // a single trial string.
            if (BovadaHandConverter.FrmRegistration.IsTrial)
            {
                purchased = StringTable.StringTable.Get(652);
            }

            // The purchase link shows for a trial or when at least one mode is not licensed. The
            // license label then moves to x=22 to make room; otherwise it sits at x=174.
            bool showPurchase = (BovadaHandConverter.FrmRegistration.IsTrial || allOwned == false);
            buyLink.Visible = showPurchase;

            licenseLabel.Left = (showPurchase) ? 22 : 174;

            // Removes exactly three characters from the end when the text ends with this string.
            // For example, with only PLO licensed, the text is the PLO piece, shortened by three
            // characters if it ends that way.
            if (purchased.EndsWith(StringTable.StringTable.Get(676)))
            {
                purchased = purchased.Substring(0, purchased.Length - 3);
            }
            licenseLabel.Text = purchased;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ValidateFolders(string source_folder, string destination_folder, string historydir)
        {
            // The source folder is never created: a missing source stops validation with an error
            // box, while the two target folders are created on demand.
            if (!Directory.Exists(source_folder))
            {
                MessageBox.Show(StringTable.StringTable.Get(686), StringTable.StringTable.Get(890), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            if (!Directory.Exists(destination_folder))
            {
                // A folder that cannot be created shows an error naming it and returns false. In
                // that case the list and counters from the last batch are left untouched.
                try
                {
                    System.IO.Directory.CreateDirectory(destination_folder);
                }
                catch (Exception)
                {
                    MessageBox.Show(StringTable.StringTable.Get(948) + destination_folder + StringTable.StringTable.Get(976), StringTable.StringTable.Get(1118), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }

            if (!Directory.Exists(historydir))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(historydir);
                }
                catch (Exception)
                {
                    MessageBox.Show(StringTable.StringTable.Get(948) + historydir + StringTable.StringTable.Get(976), StringTable.StringTable.Get(1176), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }

            // Reset happens only after all three folder checks pass, so CollectFiles starts from
            // an empty list.
            pendingFiles.Clear();

            convertedCount = 0;
            skippedCount = 0;
            errorCount = 0;
            skippedCount2 = 0;
            CollectFiles(source_folder);

            // A folder tree with no matching files shows an information box and returns false, so
            // RunImport is not run.
            if (pendingFiles.Count == 0)
            {
                MessageBox.Show(StringTable.StringTable.Get(1240), StringTable.StringTable.Get(1450), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ValidateFileSelection(string[] files)
        {
            // The list is rebuilt before the folder checks, so it stays filled with these paths
            // even if a later check fails. FileInfo does not require the file to exist.
            pendingFiles.Clear();

            convertedCount = 0;
            skippedCount = 0;
            errorCount = 0;
            skippedCount2 = 0;
            foreach (string path in files)
            {
                pendingFiles.Add(new FileInfo(path));
            }

            // Targets come from the text boxes, not from settings, so an edited but unsaved path
            // is the one created and used.
            if (!Directory.Exists(outputDirTextBox.Text))
            {
                try
                {
                    Directory.CreateDirectory(outputDirTextBox.Text);
                }
                catch (Exception)
                {
                    MessageBox.Show(StringTable.StringTable.Get(948) + outputDirTextBox.Text + StringTable.StringTable.Get(976), StringTable.StringTable.Get(1118), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }

            if (!Directory.Exists(processedDirTextBox.Text))
            {
                try
                {
                    Directory.CreateDirectory(processedDirTextBox.Text);
                }
                catch (Exception)
                {
                    MessageBox.Show(StringTable.StringTable.Get(948) + processedDirTextBox.Text + StringTable.StringTable.Get(976), StringTable.StringTable.Get(1118), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }

            // An empty selection only reaches this message after both folders have been checked or
            // created.
            if (pendingFiles.Count == 0)
            {
                MessageBox.Show(StringTable.StringTable.Get(1240), StringTable.StringTable.Get(1450), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ProcessFolder(string sourcedir, string destdir, string historydir)
        {
            // Begin and Prepare always run before validation, and End runs whether or not
            // validation passes and RunImport is called.
            ImportGuard.Begin();
            ImportGuard.Prepare();
            if (ValidateFolders(sourcedir, destdir, historydir))
            {
                RunImport();
            }

            ImportGuard.End();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ProcessFiles(string[] files)
        {
            // Same bracketing as ProcessFolder, but with an explicit list of paths instead of a
            // folder scan.
            ImportGuard.Begin();
            ImportGuard.Prepare();
            if (ValidateFileSelection(files))
            {
                RunImport();
            }

            ImportGuard.End();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PromptUpdate(bool manualCheck)
        {
            // manualCheck is passed through to the checker. The "no update" message below is shown
            // whenever the checker reports no update, whatever manualCheck is.
            if (UpdateChecker.IsUpdateAvailable(StringTable.StringTable.Get(1482), manualCheck))
            {
                if (MessageBox.Show(StringTable.StringTable.Get(1528), StringTable.StringTable.Get(1860), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The started process gets the current version appended to a fixed argument
                    // string.
                    Process process = Process.Start(StringTable.StringTable.Get(1896), StringTable.StringTable.Get(1940) + BovadaHandConverter.frmMain.Instance.CurrentVersion.ToString());

                    // Busy-waits, calling SetForegroundWindow over and over, until the new
                    // process's main window is the foreground window. Only then is this process
                    // ended.
                    while (GetForegroundWindow() != process.MainWindowHandle)
                    {
                        SetForegroundWindow(process.MainWindowHandle);
                    }

                    // Kill ends this application at once, with no normal shutdown of the form.
                    Process.GetCurrentProcess().Kill();
                }
            }
            else
            {
                MessageBox.Show(StringTable.StringTable.Get(2020), StringTable.StringTable.Get(2066), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CollectFiles(string sourcedir)
        {
            // Depth-first: the files matching the pattern in a directory are added before any
            // subdirectory is visited. For example, root holding a.x and sub/b.x yields [a.x,
            // b.x].
            DirectoryInfo directoryInfo = new DirectoryInfo(sourcedir);

            pendingFiles.AddRange(directoryInfo.GetFiles(StringTable.StringTable.Get(2082)));

            foreach (DirectoryInfo subDirectoryInfo in directoryInfo.GetDirectories())
            {
                CollectFiles(subDirectoryInfo.FullName);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RunImport()
        {
            // successful and failures are local to this run. Together they always add up to the
            // number of files processed so far, and that sum reaches total at the end.
            int total = pendingFiles.Count;
            int successful = 0;
            int failures = 0;
            ResetProgressBar(total);

            UpdateProgressCounts(total, successful, failures);
            // The decimal style is read once per batch and passed to every ImportFile call, so a
            // change mid-batch does not affect it.
            bool useIPoker = Conversion.Decimals.GetStyle() == Conversion.Decimals.Style.IPoker;
            foreach (FileInfo fileInfo in pendingFiles)
            {
                BovadaHandConverter.Logger.Write(StringTable.StringTable.Get(2096));
                BovadaHandConverter.Logger.Write(fileInfo.FullName);

                // ImportFile returns 1 for success, 0 when an exception was caught and -1 when the
                // detected mode is not licensed. Both non-1 results count as failures.
                int result = ImportFile(fileInfo, useIPoker);
                if (result == 1)
                {
                    ++successful;
                    BovadaHandConverter.Logger.Write(StringTable.StringTable.Get(2220) + processedDirTextBox.Text.TrimEnd('\\') + StringTable.StringTable.Get(2256) + fileInfo.Name);

                    // A failed move is only logged: the file still counts as successful, and it
                    // stays in the source folder, where a later folder run will pick it up again.
                    try
                    {
                        // In demo mode the file is not moved, but the log still records the move
                        // message, and the file remains for later batches.
                        if (!BovadaHandConverter.FrmRegistration.IsDemoMode)
                        {
                            // Any trailing backslashes are trimmed from the processed folder
                            // before the joining string and the file name are appended.
                            fileInfo.MoveTo(processedDirTextBox.Text.TrimEnd('\\') + StringTable.StringTable.Get(2256) + fileInfo.Name);
                        }
                        BovadaHandConverter.Logger.Write(StringTable.StringTable.Get(2262));
                    }
                    catch (Exception ex)
                    {
                        BovadaHandConverter.Logger.Write(ex.Message + StringTable.StringTable.Get(2418) + ex.StackTrace);
                    }
                }
                else if (result == 0)
                {
                    ++failures;
                }
                else
                {
                    ++failures;
                }

                // Steps once per file whatever the outcome. For example, with 3 files and one
                // unlicensed, the display ends at 2 successful and 1 failure after 3 steps.
                progressBar.PerformStep();
                UpdateProgressCounts(total, successful, failures);

            }
            MessageBox.Show(StringTable.StringTable.Get(2424), StringTable.StringTable.Get(2446), MessageBoxButtons.OK, MessageBoxIcon.Information);
            percentLabel.Text = StringTable.StringTable.Get(2488);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string[] CleanLines(string[] lines)
        {
            // Works on the caller's array in place: lines[i] is overwritten, and the checks of
            // lines[i-1] and lines[i-2] below see those already-cleaned input lines, not the
            // output list.
            List<string> cleaned = new List<string>();
            for (int i = 0; i < lines.Length; i++)
            {
                // Both strings are removed from every place they occur in the line, before the
                // marker search, so they cannot shift the marker positions found below.
                if (lines[i].Contains(StringTable.StringTable.Get(2500)))
                {
                    lines[i] = lines[i].Replace(StringTable.StringTable.Get(2500), string.Empty);
                }

                if (lines[i].Contains(StringTable.StringTable.Get(2506)))
                {
                    lines[i] = lines[i].Replace(StringTable.StringTable.Get(2506), string.Empty);
                }

                // Tries three markers in priority order and stops at the first one found. The
                // second and third are only searched when the ones before are absent.
                int index = lines[i].IndexOf(StringTable.StringTable.Get(2512));
                if (index < 0)
                {
                    index = lines[i].IndexOf(StringTable.StringTable.Get(2542));
                    if (index < 0)
                    {
                        index = lines[i].IndexOf(StringTable.StringTable.Get(2570));
                    }
                }

                // A marker found after position 0 cuts off everything in front of it. A marker at
                // position 0, or no marker, leaves the line unchanged.
                if (index > 0)
                {
                    lines[i] = lines[i].Substring(index);
                }
                if (index > 0 || lines[i].IndexOf(StringTable.StringTable.Get(2604)) > 0)
                {
                    if (i > 2)
                    {
                        // Two blanks go in when the line above is not empty; one blank goes in
                        // when only the line two above is not empty. For example, "x" then "" then
                        // a header line gets one blank, making two in total.
                        if (!string.IsNullOrEmpty(lines[i - 1]))
                        {
                            cleaned.Add(string.Empty);
                            cleaned.Add(string.Empty);
                        }
                        else if (!string.IsNullOrEmpty(lines[i - 2]))
                        {
                            cleaned.Add(string.Empty);
                        }
                    }
                }

                cleaned.Add(lines[i]);
            }

            return cleaned.ToArray();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int ImportFile(FileInfo file, bool useIPoker)
        {
            try
            {
                // Resets per-file parse state before reading, so nothing from the previous file
                // carries over.
                parsedHands = new List<ParsedHand>();

                StreamReader reader = new StreamReader(file.FullName);
                // Splits only on Environment.NewLine. A file using a different line ending stays
                // as fewer, longer lines.
                string[] lines = reader.ReadToEnd().Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                lines = CleanLines(lines);
                reader.Close();

                ActionKind kind = DetectFormat(lines, file.Name);
                ConversionMode mode = DetectGameType(lines);
                // A mode that is not licensed returns -1 before settings are read or anything is
                // exported. The caller counts it as a failure and leaves the file where it is.
                if (BovadaHandConverter.FrmRegistration.IsLicensed(mode) == false)
                {
                    return -1;
                }

                BovadaHandConverter.Settings settings = BovadaHandConverter.Settings.Load();
                bool loadZoneAsZoom = settings.loadZoneAsZoom;
                // Zoom and PLO go to ExportHands; NLHColdem and Tourn go to ExportHandsWithHero.
                // Any other mode that passes the license check exports nothing and still returns
                // 1.
                if (mode == ConversionMode.Zoom || mode == ConversionMode.PLO)
                {
                    ExportHands(lines, mode, kind, loadZoneAsZoom, file.FullName, useIPoker, settings.timeOffset);
                }
                else if (mode == ConversionMode.NLHColdem || mode == ConversionMode.Tourn)
                {
                    ExportHandsWithHero(lines, mode, kind, loadZoneAsZoom, file.FullName, useIPoker, settings.timeOffset);
                }
                return 1;
            }
            catch (Exception ex)
            {
                BovadaHandConverter.Logger.Write(StringTable.StringTable.Get(2620));
                BovadaHandConverter.Logger.Write(ex.Message);
                BovadaHandConverter.Logger.Write(ex.StackTrace);
                BovadaHandConverter.Logger.Write(StringTable.StringTable.Get(2620));
                return 0;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ActionKind DetectFormat(string[] lines, string fName)
        {
            // Only lines whose trimmed start matches one of three prefixes, ignoring case, are
            // looked at. A header line matching none of the four tests lets the scan go on to the
            // next header line.
            foreach (string token in lines)
            {
                if (token.Trim().StartsWith(StringTable.StringTable.Get(2744), StringComparison.InvariantCultureIgnoreCase) ||
                    token.Trim().StartsWith(StringTable.StringTable.Get(2760), StringComparison.InvariantCultureIgnoreCase) ||
                    token.Trim().StartsWith(StringTable.StringTable.Get(2774), StringComparison.InvariantCultureIgnoreCase))
                {
                    // Tests run in a fixed priority: Tourney, then Cash, then Omaha, then NLH.
                    // File-name tests are part of each condition, so the file name can decide the
                    // result as soon as the first header line is reached.
                    if (token.ToUpper().Contains(StringTable.StringTable.Get(2794)) || fName.ToUpper().Contains(StringTable.StringTable.Get(2820)))
                    {
                        return ActionKind.Tourney;
                    }
                    if (token.ToUpper().Contains(StringTable.StringTable.Get(2842)) || fName.ToUpper().Contains(StringTable.StringTable.Get(2862)))
                    {
                        return ActionKind.Cash;
                    }
                    // Omaha is chosen by either of two strings in the line or by one in the file
                    // name, and only if neither the Tourney nor the Cash test has already matched.
                    if (token.ToUpper().Contains(StringTable.StringTable.Get(2878)) || token.ToUpper().Contains(StringTable.StringTable.Get(2910)) || fName.ToUpper().Contains(StringTable.StringTable.Get(2924)))
                    {
                        return ActionKind.Omaha;
                    }

                    if (token.ToUpper().Contains(StringTable.StringTable.Get(2950)) || fName.ToUpper().Contains(StringTable.StringTable.Get(2972)))
                    {
                        return ActionKind.NLH;
                    }
                }
            }

            // With no header line, or none that matches, the result falls back to Cash.
            return ActionKind.Cash;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ConversionMode DetectGameType(string[] lines)
        {
            foreach (string token in lines)
            {
                if (token.Trim().StartsWith(StringTable.StringTable.Get(2744), StringComparison.InvariantCultureIgnoreCase) ||
                    token.Trim().StartsWith(StringTable.StringTable.Get(2760), StringComparison.InvariantCultureIgnoreCase) ||
                    token.Trim().StartsWith(StringTable.StringTable.Get(2774), StringComparison.InvariantCultureIgnoreCase))
                {
                    // The flag picks the second mode within each pair: it changes Zoom to PLO and
                    // NLHColdem to Tourn.
                    bool isFlagged = token.ToUpper().Contains(StringTable.StringTable.Get(2988));
                    // This string is tested before the one below, so a header line containing both
                    // is classed as Zoom or PLO.
                    if (token.ToUpper().Contains(StringTable.StringTable.Get(3012)))
                    {
                        if (isFlagged == false)
                        {
                            return ConversionMode.Zoom;
                        }
                        else
                        {
                            return ConversionMode.PLO;
                        }
                    }
                    if (token.ToUpper().Contains(StringTable.StringTable.Get(3028)))
                    {
                        if (isFlagged == false)
                        {
                            return ConversionMode.NLHColdem;
                        }
                        else
                        {
                            return ConversionMode.Tourn;
                        }
                    }
                }
            }

            // None is returned when no header line contains either string. ImportFile then checks
            // the license for None and, if that check passes, exports nothing.
            return ConversionMode.None;
        }
    }
}
