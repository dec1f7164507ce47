/*
 * A WinForms panel that batch-converts poker hand-history .state files. It loads folder paths and
 * the hero name from Settings, then gathers files in one of two ways: by recursively scanning a
 * history folder or from an explicit list. Each file then goes through ConvertFile, which reads
 * and normalises the lines, works out a site kind and game format from header lines, checks the
 * licence for that format and hands the lines to one of two export routines. The queue and
 * counters are instance state reset by ValidateFolders or ValidateDroppedFiles, so one of them
 * must run before ProcessQueue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System.Security.Permissions;
using DeployLX.Licensing.v5;
using VIBlend.WinForms.Controls;

using BovadaHandConverter;
using ConversionUtilities;
using Data.Models;
using Dialogs;
using LocaleSettings;
using Licensing;

namespace HandConversion
{
[LicenseProvider(typeof(SecureLicenseManager))]
    internal partial class HandConverterPanel : UserControl
	{
		/// <summary>
		/// Assigned only in LoadSettings, so it stays null until some panel has loaded its
		/// settings, and afterwards holds the last panel that did.
		/// </summary>
		public static HandConverterPanel CurrentPanel;
		/// <summary>
		/// Files for the next run, cleared and refilled by ValidateFolders or ValidateDroppedFiles
		/// and walked in list order by ProcessQueue.
		/// </summary>
		private List<FileInfo> pendingFiles;
		private string currentRecordText;
		private int currentLineNumber;
		private string currentDetail;
		/// <summary>
		/// Per-run counters, zeroed by both validation methods before the queue is rebuilt.
		/// </summary>
		private int convertedCount;
		private int handCount;
		private int failedCount;
		private int unconvertedCount;
		private Random random;
		/// <summary>
		/// Replaced with a new list at the start of every ConvertFile call, so entries never carry
		/// over from one file to the next.
		/// </summary>
		private List<HandData> playerAliases;
		public static int ActiveCount;
		private static readonly string[] IncreaseKeywords;
		private static readonly string[] DecreaseKeywords;
		private static readonly string[] CounterKeywords;
		private IContainer components;
		private Label unconvertedHandsLabel;
		private PanelEx mainPanel;
		private PictureBox logoBox;
		private TextBox heroNameBox;
		private Label heroNameLabel;
		private TextBox outputBox;
		private Label outputLabel;
		private GroupPanel optionsGroup;
		private Label descriptionLabel;
		private Label failedHandsLabel;
		private Label convertedHandsLabel;
		private Label handCountLabel;
		private Label failedFilesLabel;
		private Label processedFilesLabel;
		private Label fileCountLabel;
		private Label historyLabel;
		private Label progressLabel;
		private Label noteLabel;
		private ProgressBarX progressBar;
		private Label percentLabel;
		private Label countLabel;
		private Label pathLabel;
		private OpenFileDialog historyFileDialog;
		private FolderBrowserDialog outputFolderDialog;
		private FolderBrowserDialog historyFolderDialog;
		private TextBox processedBox;
		private Label processedLabel;
		private FolderBrowserDialog processedFolderDialog;
		private vButton browseFilesButton;
		private vButton startButton;
		private Panel topPanel;
		private Panel bottomPanel;
		private Panel buttonPanel;
		private ToolTip hintTip;
		private ToolTip outputTip;
		private ToolTip processedTip;
		private Label versionLabel;
		private Label registrationLabel;
		private vButton tutorialButton;
		private Label finishLabel;
		private vButton updateButton;
		private LinkLabel buyLink;
		private vButton settingsButton;
		private PanelEx leftPanel;
		private PanelEx rightPanel;
		private PictureBox outputFolderIcon;
		private PictureBox processedFolderIcon;

        /// <summary>
        /// The game formats DetectGameType tells apart. The cash-format names that IsTournamentType
        /// reads are the same values as the tournament formats.
        /// </summary>
        internal enum GameFormat
        {
            Unknown,
            BovadaCashNL,
            BovadaCashOmaha,
            BovadaTourney,
            BovadaTourneyOmaha,
            POKER_STARS_BITAMIN_CASH = BovadaTourney,
            POKER_STARS_BITAMIN_CASH_OMAHA = BovadaTourneyOmaha
        }

        /// <summary>
        /// What DetectSite finds, under the names the export methods (KASH, TOURNEY, BOTH, ALL) and
        /// RewriteHandHistory (FixedLimit, NoLimit, Mixed, PotLimit) read it.
        /// </summary>
        internal enum ExtractKind
        {
            Tournament,
            Cash,
            HoldemAlt,
            Holdem,
            /// <summary>
            /// Every alias equals one of the four base values, so KASH and FixedLimit are both
            /// HoldemAlt and a switch cannot hold separate cases for them.
            /// </summary>
            KASH = HoldemAlt,
            TOURNEY = Holdem,
            BOTH = Tournament,
            ALL = Cash,
            FixedLimit = HoldemAlt,
            NoLimit = Holdem,
            Mixed = Tournament,
            PotLimit = Cash
        }

        /// <summary>
        /// PromptUpgrade pairs this with SetForegroundWindow to keep pushing the installer window
        /// to the front until it is the foreground window.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandConverterPanel()
		{
			this.pendingFiles = new List<FileInfo>();
			this.currentRecordText = "";
			this.currentDetail = "";
			this.random = new Random();
			this.playerAliases = new List<HandData>();

			this.InitializeComponent();

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void LoadSettings()
        {
            // The relative name resolves against the process's current directory, so the file is
            // removed from there if present, wherever the executable lives.
            if (File.Exists("cardba"))
            {
                File.Delete("cardba");
            }

            if (frmMain.Instance != null)
            {
                Logger.Log("Current ver:" + frmMain.Instance.CurrentVersionStr);
            }

            // The loaded values seed the three text boxes and the start locations of all three
            // dialogs, and Save then writes the same settings straight back.
            Settings settings = Settings.Load();
            outputBox.Text = settings.OutputDirectory;
            processedBox.Text = settings.ProcessedDirectory;
            heroNameBox.Text = settings.heroName;
            historyFileDialog.InitialDirectory = settings.HistoryDirectory;
            historyFolderDialog.SelectedPath = settings.HistoryDirectory;
            outputFolderDialog.SelectedPath = settings.OutputDirectory;
            processedFolderDialog.SelectedPath = settings.ProcessedDirectory;
            settings.Save();

            // Set only after the boxes are filled, so code reading CurrentPanel sees the loaded
            // paths.
            HandConverterPanel.CurrentPanel = this;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowTutorialPrompt()
        {
            Settings settings = Settings.Load();
            #region offer tutorial
            // Accepting opens the tutorial selector and disables the tutorial button; declining
            // clears the flag, so after the Save below the prompt is not offered again.
            if (settings.tutorialPrompt)
            {
                TutorialPromptDialog tutorialPromptDialog = new TutorialPromptDialog();
                if (tutorialPromptDialog.ShowDialog() == DialogResult.OK)
                {
                    frmSelectTutorial frmSelectTutorial = new frmSelectTutorial(false);
                    frmSelectTutorial.Show();
                    tutorialButton.Enabled = false;
                }
                else
                {
                    settings.tutorialPrompt = false;
                }
            }

            // This check is independent of the prompt above, so when both conditions hold the
            // selector is opened a second time.
            if (settings.pst == PokerSystemType.None)
            {
                frmSelectTutorial frmSelectTutorial = new frmSelectTutorial(false);
                frmSelectTutorial.Show();
                tutorialButton.Enabled = false;
            }
            #endregion
            settings.Save();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshRegistrationStatus()
        {
            versionLabel.Text = frmMain.Instance.CurrentVersionStr;
            // Each licensed format appends two spaces and its tag, e.g. NL and PLO licensed
            // without tournaments gives "  NL  PLO" and leaves licensedAll false.
            string str = "";
            bool licensedAll = true;
            if (FrmRegistration.IsLicensed(GameFormat.BovadaCashNL))
            {
                str += "  NL";
            }
            else
            {
                licensedAll = false;
            }
            if (FrmRegistration.IsLicensed(GameFormat.BovadaCashOmaha))
            {
                str += "  PLO";
            }
            else
            {
                licensedAll = false;
            }
            if (FrmRegistration.IsLicensed(GameFormat.BovadaTourney))
            {
                str += "  Tourn";
            }
            else
            {
                licensedAll = false;
            }
            if (FrmRegistration.IsTrial)
            {
                str = "NL/PLO/Tourn";
            }
            // The buy link shows in trial mode or when any of the three formats is unlicensed, and
            // the label moves to x=22 to make room for it, otherwise to x=174.
            bool showRenewal = FrmRegistration.IsTrial || !licensedAll;
            buyLink.Visible = showRenewal;
            registrationLabel.Left = showRenewal ? 22 : 174;
            if (str.EndsWith(","))
            {
                str = str.Substring(0, str.Length - 3);
            }
            registrationLabel.Text = str;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateFolders(string historyFolder, string outputFolder, string processedFolder)
		{
			// The history folder is the only one that must already exist; output and processed
			// folders are created on demand below.
			if (!Directory.Exists(historyFolder))
			{
				MessageBox.Show("Please select a valid history file folder.", "Bovada Hand Replayer", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			// A creation failure is reported and aborts before the queue or counters are touched.
			if (!Directory.Exists(outputFolder))
			{
				try
				{
					Directory.CreateDirectory(outputFolder);
				}
				catch (Exception)
				{
					MessageBox.Show("Unable to create output folder " + outputFolder + ".", "Bovada Hand Replayer", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
			}
			if (!Directory.Exists(processedFolder))
			{
				try
				{
					Directory.CreateDirectory(processedFolder);
				}
				catch
				{
					MessageBox.Show("Unable to create output folder " + processedFolder + ".", "Bovada Hand Replayer", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
			}
			// The reset comes after the folder checks, so a failed check leaves the previous run's
			// queue and counts in place.
			this.pendingFiles.Clear();
			this.convertedCount = 0;
			this.handCount = 0;
			this.failedCount = 0;
			this.unconvertedCount = 0;
			// Appends every .state file found under the history folder, including subfolders.
			this.CollectFiles(historyFolder);
			if (this.pendingFiles.Count == 0)
			{
				MessageBox.Show("No Bovada state files were found.", "Bovada Hand Replayer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateDroppedFiles(string[] files)
		{
			// Dropped paths are queued without checking that they exist; a missing file throws
			// inside ConvertFile and is counted as a failure there.
			this.pendingFiles.Clear();
			this.convertedCount = 0;
			this.handCount = 0;
			this.failedCount = 0;
			this.unconvertedCount = 0;
			foreach (string path in files)
			{
				this.pendingFiles.Add(new FileInfo(path));
			}
			// The folders come from the text boxes' current contents, not from Settings, so
			// unsaved edits take effect.
			if (!Directory.Exists(outputBox.Text))
			{
				try
				{
					Directory.CreateDirectory(outputBox.Text);
				}
				catch
				{
					MessageBox.Show("Unable to create output folder " + outputBox.Text + ".", "Bovada Hand Replayer", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
			}
			if (!Directory.Exists(processedBox.Text))
			{
				try
				{
					Directory.CreateDirectory(processedBox.Text);
				}
				catch
				{
					MessageBox.Show("Unable to create output folder " + processedBox.Text + ".", "Bovada Hand Replayer", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
			}
			// Only an empty input array reaches this, since every given path was queued above.
			if (this.pendingFiles.Count == 0)
			{
				MessageBox.Show("No Bovada state files were found.", "Bovada Hand Replayer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConvertFolder(string historyFolder, string outputFolder, string processedFolder)
		{
			// The locale override covers validation and the whole conversion, and is restored even
			// when a folder cannot be read; that error is shown.
			LocaleSync.CaptureLocaleName();
			LocaleSync.ApplyLocaleOverride();
			try
			{
				if (this.ValidateFolders(historyFolder, outputFolder, processedFolder))
				{
					this.ProcessQueue();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Bovada Hand Replayer", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			LocaleSync.RestoreLocale();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConvertFiles(string[] files)
		{
			LocaleSync.CaptureLocaleName();
			LocaleSync.ApplyLocaleOverride();
			if (this.ValidateDroppedFiles(files))
			{
                this.ProcessQueue();
			}
			LocaleSync.RestoreLocale();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PromptUpgrade(bool manualCheck)
        {
            // The message box below is shown only when the check reports no update; answering No
            // to the upgrade question returns silently.
            if (LicenseGuard.CheckForUpdate("version-check", manualCheck))
            {

                if (MessageBox.Show("A new version is available. Would you like to upgrade?", "Upgrade", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The installer receives the running version as /VERSION=<version> on its
                    // command line.
                    Process process = Process.Start("BovadaHandConverterInstaller.exe", "/VERSION=" + frmMain.Instance.CurrentVersion.ToString());
                    while (GetForegroundWindow() != process.MainWindowHandle)
                    {
                        SetForegroundWindow(process.MainWindowHandle);
                    }
                    // The current process is killed outright once the installer is in front, so
                    // nothing after this call runs.
                    Process.GetCurrentProcess().Kill();
                    return;
                }
            }
            else
            {
                MessageBox.Show("Your version is our latest.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CollectFiles(string folder)
		{
			DirectoryInfo directoryInfo = new DirectoryInfo(folder);
			// GetFiles searches only the top level here; subfolders are handled by the recursion,
			// so a folder's own files are queued before those of its subfolders.
			this.pendingFiles.AddRange(directoryInfo.GetFiles("*.state"));
			foreach (DirectoryInfo subfolder in directoryInfo.GetDirectories())
			{
				this.CollectFiles(subfolder.FullName);
			}
		}

        /// <summary>
        /// ConvertFile result codes: 1 means converted, 0 means an exception, anything else (-1,
        /// unlicensed) is counted with the successes but the file is not moved. failedFiles counts
        /// errors and processedFiles counts the rest.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessQueue()
		{
			// The total is read once for the progress bar and labels; the queue is not changed
			// during the loop.
			int count = this.pendingFiles.Count;
			int failedFiles = 0;
			int processedFiles = 0;
			this.ConfigureProgressBar(count);
			this.UpdateProgressLabels(count, failedFiles, processedFiles);
			// Computed once per run and passed to every ConvertFile call.
			bool moveFolder = (TextHelpers.GetDefaultState() == TextHelpers.ConverterState.Browse);
			foreach (FileInfo file in this.pendingFiles)
			{
				Logger.Log("Processing History File:");
				Logger.Log(file.FullName);
				int result = this.ConvertFile(file, moveFolder);
				if (result == 1)
				{
					processedFiles++;
					// Trailing backslashes are trimmed so the joined path has one separator, e.g.
					// "C:\Done\" and "a.state" give "C:\Done\a.state".
					Logger.Log("Moving file from " + this.processedBox.Text.TrimEnd(new char[]
					{
						'\\'
					}) + "\\" + file.Name);
                    try
					{
                        // In demo mode the file stays in the history folder, so a later folder
                        // scan picks it up again.
                        if (!FrmRegistration.IsDemo)
                        {
                            file.MoveTo(this.processedBox.Text.TrimEnd(new char[]
                            {
                                '\\'
                            }) + "\\" + file.Name);
                        }
						Logger.Log("Move Success");
					}
					catch (Exception ex)
					{
						Logger.Log(ex.Message + "\r\n" + ex.StackTrace);
					}
				}
				else if (result == 0)
				{
					failedFiles++;
				}
				else
				{
					processedFiles++;
				}
				// The bar steps once per file whatever the result, so it reaches the maximum set
				// from count.
				this.progressBar.PerformStep();
				this.UpdateProgressLabels(count, failedFiles, processedFiles);
			}
			MessageBox.Show("Processing complete.", "Bovada Hand Replayer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			finishLabel.Text = "last export completed at ";
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string[] CleanLines(string[] lines)
		{
			List<string> list = new List<string>();
			for (int i = 0; i < lines.Length; i++)
			{
				// The replace is case-sensitive and removes the surrounding spaces too, e.g. "NL
				// Holdem Cash" becomes "NLCash".
				if (lines[i].Contains(" Holdem "))
				{
					lines[i] = lines[i].Replace(" Holdem ", string.Empty);
				}
				if (lines[i].Contains("HOLDEM HOLDEM"))
				{
					lines[i] = lines[i].Replace("HOLDEM HOLDEM", string.Empty);
				}
				// Markers are tried in this order and the first found wins; num stays -1 when none
				// occurs.
				int num = lines[i].IndexOf("Session ID:");
				if (num < 0)
				{
					num = lines[i].IndexOf("***** Hand History for Game ");
					if (num < 0)
					{
						num = lines[i].IndexOf("*** ");
					}
				}
				// Text before a marker is cut off, e.g. "xx Session ID: 5" becomes "Session ID:
				// 5"; a marker at index 0 leaves the line as it is.
				if (num > 0)
				{
					lines[i] = lines[i].Substring(num);
				}
				// A hand start at i > 2 is padded so that two blank lines come before it: two are
				// added after a non-empty previous line, or one when only the line two back is
				// non-empty. lines[i - 1] has already been cleaned in place, so padding follows
				// the cleaned text.
				if (num > 0 || lines[i].IndexOf("Tournament #") > 0)
				{
					if (i > 2)
					{
						if (!string.IsNullOrEmpty(lines[i - 1]))
						{
							list.Add(string.Empty);
							list.Add(string.Empty);
						}
						else if (!string.IsNullOrEmpty(lines[i - 2]))
						{
							list.Add(string.Empty);
						}
					}
				}
				// Every input line is kept; the method only adds blank lines and never drops any.
				list.Add(lines[i]);
			}
			return list.ToArray();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int ConvertFile(FileInfo file, bool moveFolder)
		{
			try
			{
				this.playerAliases = new List<HandData>();
				StreamReader streamReader = new StreamReader(file.FullName);
				// The text is split on Environment.NewLine, and empty entries are kept so blank
				// lines survive for CleanLines' padding checks.
				string[] lines = streamReader.ReadToEnd().Split(new string[]
				{
					Environment.NewLine
				}, StringSplitOptions.None);
				// CleanLines also rewrites the array it is given, but the returned, padded copy is
				// the one used from here on.
				lines = this.CleanLines(lines);
				streamReader.Close();
                ExtractKind kind = this.DetectSite(lines, file.Name);
                GameFormat game = this.DetectGameType(lines);
                // An unlicensed format returns -1 before any export, which ProcessQueue counts as
                // processed but does not move.
                if (!FrmRegistration.IsLicensed(game))
				{
					return -1;
				}
				Settings settings = Settings.Load();
				bool loadZoneAsZoom = settings.loadZoneAsZoom;
				// Only these four formats are exported; any other value, such as Unknown, exports
				// nothing and still returns 1, so the file is moved like a converted one.
				if (game == GameFormat.BovadaCashNL || game == GameFormat.BovadaTourney)
				{
                    this.ExportHands(lines, game, kind, loadZoneAsZoom, file.FullName, moveFolder, settings.timeOffset);
				}
				else if (game == GameFormat.BovadaCashOmaha || game == GameFormat.BovadaTourneyOmaha)
				{
                    this.ExportHandsForHero(lines, game, kind, loadZoneAsZoom, file.FullName, moveFolder, settings.timeOffset);
				}
				return 1;
			}
			catch (Exception ex)
			{
				// Any exception while reading, detecting or exporting is logged with its stack
				// trace and reported as 0, a failed file.
				Logger.Log("Error Occurred at ");
				Logger.Log(ex.Message);
				Logger.Log(ex.StackTrace);
				Logger.Log("Error Occurred at ");
				return 0;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ExtractKind DetectSite(string[] lines, string fileName)
		{
			foreach (string line in lines)
			{
				// Only header lines are examined, trimmed and compared case-insensitively; a
				// header matching none of the rules below does not stop the scan.
				if (line.Trim().StartsWith("***** Hand History for Game", StringComparison.InvariantCultureIgnoreCase) || line.Trim().StartsWith("Session ID:", StringComparison.InvariantCultureIgnoreCase) || line.Trim().StartsWith("***** Cash Game Hand History", StringComparison.InvariantCultureIgnoreCase))
				{
					string upper = line.ToUpper();
					// The order decides the kind: a tournament line or a file name containing
					// "ZOOM" wins over "PLO", which wins over the two hold'em spellings.
					if (upper.Contains("TOURNAMENT") || fileName.ToUpper().Contains("ZOOM"))
					{
						return ExtractKind.Tournament;
					}
					if (upper.Contains("PLO") || fileName.ToUpper().Contains("PLO"))
					{
                        return ExtractKind.Cash;
					}
					if (upper.Contains("NL HOLD'EM") || upper.Contains("NLHOLDEM") || fileName.ToUpper().Contains("NL HOLD'EM"))
					{
						return ExtractKind.HoldemAlt;
					}
					if (upper.Contains("NL HOLDEM") || fileName.ToUpper().Contains("NL HOLD'EM"))
					{
						return ExtractKind.Holdem;
					}
				}
			}
			// Cash is the result both when no header line exists and when no header matched a
			// rule.
			return ExtractKind.Cash;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private GameFormat DetectGameType(string[] lines)
		{
			foreach (string line in lines)
			{
				if (line.Trim().StartsWith("***** Hand History for Game", StringComparison.InvariantCultureIgnoreCase) || line.Trim().StartsWith("Session ID:", StringComparison.InvariantCultureIgnoreCase) || line.Trim().StartsWith("***** Cash Game Hand History", StringComparison.InvariantCultureIgnoreCase))
				{
					// Unlike DetectSite, the ZOOM test here looks only at the header line and
					// ignores the file name.
					bool isZoom = line.ToUpper().Contains("ZOOM");
					// Hold'em is checked before Omaha, and a header with neither text lets the
					// scan continue to later headers.
					if (line.ToUpper().Contains("NL HOLD'EM"))
					{
						if (!isZoom)
						{
							return GameFormat.BovadaCashNL;
						}
						return GameFormat.BovadaTourney;
					}
					else if (line.ToUpper().Contains("NL OMAHA"))
					{
						if (!isZoom)
						{
							return GameFormat.BovadaCashOmaha;
						}
						return GameFormat.BovadaTourneyOmaha;
					}
				}
			}
            // Reached when no header names either game; ConvertFile then passes Unknown to the
            // licence check.
            return GameFormat.Unknown;
		}
    }
}
