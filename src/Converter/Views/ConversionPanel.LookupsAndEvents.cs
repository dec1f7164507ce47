/*
 * Holds the conversion panel's text-scanning helpers and its button and link handlers. The
 * scanning helpers run regular expressions built from StringTable entries over arrays of
 * hand-history lines. They return the first matching capture or a fallback, and they can rewrite
 * the matched line in the caller's array. NormalizeAmountLine adds up the amounts on a qualifying
 * line and puts one total back in their place. The counter and progress methods write numbers into
 * labels and pump the message loop so the UI repaints during long work. The click handlers store
 * chosen folders and the hero name through the Settings object, then start processing or open a
 * dialog.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BovadaHandConverter;

namespace Converter.Views
{
    internal partial class ConversionPanel : UserControl
    {
        // Methods
        private string FindFirstCapture(string[] lines, ActionKind kind, ConversionMode mode)
        {
            // Extended mode changes the pattern, the prefix on the returned value and what is
            // returned when no line matches.
            bool extended = IsExtendedMode(mode);
            // The pattern joins three table entries, and the middle one is included only outside
            // extended mode.
            string pattern = StringTable.StringTable.TFAbSYBooe(13700) + (extended ? "" : StringTable.StringTable.TFAbSYBooe(3822)) + StringTable.StringTable.TFAbSYBooe(13778);
            string fallbackPattern = StringTable.StringTable.TFAbSYBooe(13836);
            // Result returned in extended mode when neither pattern matches any line.
            string result = StringTable.StringTable.TFAbSYBooe(4404);
            // Lines are scanned in order and the first primary match ends the search, so earlier
            // lines win.
            for (int index = 0; index < lines.Length; index++)
            {
                Match match = Regex.Match(lines[index], pattern, RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    // The matched line is rewritten inside the caller's array, which the caller
                    // sees afterwards; the replacement is skipped when the line already contains
                    // the marker text.
                    if (!lines[index].Contains(StringTable.StringTable.TFAbSYBooe(14026)))
                    {
                        lines[index] = lines[index].Replace(StringTable.StringTable.TFAbSYBooe(14046), StringTable.StringTable.TFAbSYBooe(14068));
                    }
                    // Outside extended mode a table prefix is put in front of the named capture
                    // group's value.
                    return string.Concat(extended ? "" : StringTable.StringTable.TFAbSYBooe(4218),
                        match.Groups[StringTable.StringTable.TFAbSYBooe(7430)].Value);
                }
                // In extended mode the fallback is tried on every line without a primary match, so
                // the last fallback match wins: fallback hits at indices 2 and 5 with no primary
                // match return the capture from index 5.
                if (extended)
                {
                    Match fallbackMatch = Regex.Match(lines[index], fallbackPattern, RegexOptions.IgnoreCase);
                    if (fallbackMatch.Success)
                    {
                        result = fallbackMatch.Groups[StringTable.StringTable.TFAbSYBooe(14108)].Value;
                    }
                }
            }
            // With no primary match, non-extended mode returns a fixed table value and never uses
            // the fallback.
            if (!extended)
            {
                return StringTable.StringTable.TFAbSYBooe(7226);
            }
            return result;
        }

        /// <summary>
        /// Keeps only lines containing a table marker and splits each at ':'. The key is the text
        /// before the first colon and the value is the text between the first and second colons. A
        /// qualifying line with no colon throws IndexOutOfRangeException.
        /// </summary>
        private NameValueCollection ParseSettingLines(string[] lines)
        {
            NameValueCollection values = new NameValueCollection();
            foreach (string line in lines)
            {
                if (line.Contains(StringTable.StringTable.TFAbSYBooe(14140)))
                {
                    // Lines with a second marker are stored under the configured hero name from
                    // Settings instead of under their own key text.
                    if (line.Contains(StringTable.StringTable.TFAbSYBooe(8824)))
                    {
                        string heroValue = line.Split(new char[] {':'})[1].Trim().Replace(StringTable.StringTable.TFAbSYBooe(14174), "");
                        Settings settings = Settings.YtUIKAW4ST();
                        // NameValueCollection.Add appends to an existing key, so a repeated key
                        // ends up with its values joined by commas.
                        values.Add(settings.heroName, heroValue);
                    }
                    else
                    {
                        string value = line.Split(new char[] {':'})[1].Trim().Replace(StringTable.StringTable.TFAbSYBooe(14174), "");
                        string key = line.Split(new char[] {':'})[0].Trim();
                        // The key is normalised by a table replacement before it is stored.
                        values.Add(key.Replace(StringTable.StringTable.TFAbSYBooe(4366), StringTable.StringTable.TFAbSYBooe(14220)), value);
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Runs the same first-match and fallback search as FindFirstCapture with a different
        /// leading pattern entry, but it skips lines that start with a table prefix.
        /// </summary>
        private string FindFirstCaptureSkippingHeaders(string[] lines, ConversionMode mode)
        {
            bool extended = IsExtendedMode(mode);
            string pattern = StringTable.StringTable.TFAbSYBooe(14232) + (extended ? "" : StringTable.StringTable.TFAbSYBooe(3822)) + StringTable.StringTable.TFAbSYBooe(13778);
            string fallbackPattern = StringTable.StringTable.TFAbSYBooe(13836);
            string result = StringTable.StringTable.TFAbSYBooe(4404);
            for (int index = 0; index < lines.Length; index++)
            {
                if (!lines[index].StartsWith(StringTable.StringTable.TFAbSYBooe(4150), StringComparison.OrdinalIgnoreCase))
                {
                    Match match = Regex.Match(lines[index], pattern, RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        // The marker check is case-insensitive because of ToLower. When the marker
                        // is absent, two different substrings are both replaced by the same text.
                        if (!lines[index].ToLower().Contains(StringTable.StringTable.TFAbSYBooe(14310)))
                        {
                            lines[index] = lines[index].Replace(StringTable.StringTable.TFAbSYBooe(14346),
                                StringTable.StringTable.TFAbSYBooe(14372));
                            lines[index] = lines[index].Replace(StringTable.StringTable.TFAbSYBooe(6276),
                                StringTable.StringTable.TFAbSYBooe(14372));
                        }
                        return (extended ? "" : StringTable.StringTable.TFAbSYBooe(4218)) +
                               match.Groups[StringTable.StringTable.TFAbSYBooe(7430)].Value;
                    }
                    if (extended)
                    {
                        Match fallbackMatch = Regex.Match(lines[index], fallbackPattern, RegexOptions.IgnoreCase);
                        if (fallbackMatch.Success)
                        {
                            result = fallbackMatch.Groups[StringTable.StringTable.TFAbSYBooe(14408)].Value;
                        }
                    }
                }
            }
            if (!extended)
            {
                return StringTable.StringTable.TFAbSYBooe(7226);
            }
            return result;
        }

        /// <summary>
        /// Only lines that start with the table prefix and contain the table marker are changed;
        /// every other line is returned as it was.
        /// </summary>
        private string NormalizeAmountLine(string line)
        {
            if (!line.StartsWith(StringTable.StringTable.TFAbSYBooe(4150), StringComparison.InvariantCulture) ||
                !line.Contains(StringTable.StringTable.TFAbSYBooe(14444)))
            {
                return line;
            }
            Regex amountRegex = new Regex(StringTable.StringTable.TFAbSYBooe(14456));
            MatchCollection matches = amountRegex.Matches(line);
            double total = 0;
            string currency = string.Empty;
            // Each match adds its parsed amount to the total and has its text removed from the
            // line. The currency that is kept comes from the last match. Amounts that fail the
            // culture-dependent double.TryParse are still removed but are not counted.
            foreach (Match match in matches)
            {
                string prefix = match.Groups[StringTable.StringTable.TFAbSYBooe(14594)].Value;
                string amountText = match.Groups[StringTable.StringTable.TFAbSYBooe(7430)].Value;
                currency = match.Groups[StringTable.StringTable.TFAbSYBooe(14610)].Value;
                double amount;
                if (double.TryParse(amountText, out amount))
                {
                    total += amount;
                }
                // The removal text is rebuilt from the captured prefix, currency and amount, so it
                // only removes anything if the format entry reproduces the original substring
                // exactly.
                string fragment = string.Format(StringTable.StringTable.TFAbSYBooe(14630), prefix, currency, amountText);
                line = line.Replace(fragment, string.Empty);
            }
            int position = line.IndexOf(StringTable.StringTable.TFAbSYBooe(14444));
            // A marker at index 0, or one that was removed, leaves no place for the insert,
            // because the insert goes at position - 1.
            if (position < 1)
            {
                return line;
            }
            // For example, matches of 1.50 and 2.25 give a total of 3.75, which is inserted once
            // as a single summary one character before the marker.
            if (total > 0)
            {
                string summary = string.Format(StringTable.StringTable.TFAbSYBooe(14654), currency, total);
                line = line.Insert(position - 1, summary);
            }
            return line;
        }

        private void UpdateProgressCounts(int total, int converted, int failed)
        {
            this.faucsP5tLt.Text = converted.ToString();
            this.oMYc4vabnB.Text = total.ToString();
            this.failedLabel.Text = failed.ToString();
            // Percent is (failed + converted) / total rounded up, so 3 of 7 gives 42.86, which
            // becomes 43. total must not be zero, because decimal division by zero throws
            // DivideByZeroException.
            int percent = (int) Math.Ceiling((double) ((decimal) (failed + converted)/(decimal) total)*100d);
            this.percentLabel.Text = percent.ToString() + StringTable.StringTable.TFAbSYBooe(14680);
            // DoEvents lets the labels repaint while work runs on the UI thread, and it also lets
            // queued clicks be handled in the middle of a run.
            Application.DoEvents();
        }

        private void UpdateStatusCounts(int moved, int converted, int errors, int total)
        {
            this.RFVcEGlevN.Text = converted.ToString();
            this.movedLabel.Text = moved.ToString();
            this.errorLabel.Text = errors.ToString();
            this.titleLabel.Text = total.ToString();
            Application.DoEvents();
        }

        private void ResetProgressBar(int maximum)
        {
            // Value is set to zero first so each run starts from an empty bar, and Step 1 moves
            // the bar one unit per step call.
            this.progressBar.Value = 0;
            this.progressBar.Maximum = maximum;
            this.progressBar.Minimum = 0;
            this.progressBar.Step = 1;
        }

        private void OnHistoryFolderClick(object sender, EventArgs e)
        {
            if (this.historyFolderDialog.ShowDialog() == DialogResult.OK)
            {
                // The folder and the current hero-name text are saved through Settings and
                // lCiPag1Rq4 before processing starts, so they are kept even if processing fails.
                Settings settings = Settings.YtUIKAW4ST();
                settings.HistoryDirectory = this.historyFolderDialog.SelectedPath;
                settings.heroName = this.heroNameTextBox.Text;
                settings.lCiPag1Rq4();
                this.ProcessFolder(this.historyFolderDialog.SelectedPath, this.outputDirTextBox.Text, this.processedDirTextBox.Text);
            }
        }

        private void OnInputFileClick(object sender, EventArgs e)
        {
            if (this.inputFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Only the first selected file's folder is stored and reused as the dialog's next
                // start folder, but every selected file is processed.
                FileInfo file = new FileInfo(this.inputFileDialog.FileNames[0]);
                Settings settings = Settings.YtUIKAW4ST();
                settings.HistoryDirectory = file.Directory.FullName;
                settings.heroName = this.heroNameTextBox.Text;
                settings.lCiPag1Rq4();
                this.inputFileDialog.InitialDirectory = file.Directory.FullName;
                this.ProcessFiles(this.inputFileDialog.FileNames);
            }
        }

        private void OnOutputFolderClick(object sender, EventArgs e)
        {
            if (this.outputFolderDialog.ShowDialog() == DialogResult.OK)
            {
                Settings settings = Settings.YtUIKAW4ST();
                // The setting is saved before the text box is updated; it is only stored when the
                // dialog returns OK.
                settings.OutputDirectory = this.outputFolderDialog.SelectedPath;
                settings.lCiPag1Rq4();
                this.outputDirTextBox.Text = this.outputFolderDialog.SelectedPath;
            }
        }

        private void OnProcessedFolderClick(object sender, EventArgs e)
        {
            if (this.processedFolderDialog.ShowDialog() == DialogResult.OK)
            {
                Settings settings = Settings.YtUIKAW4ST();
                // Works the same way as the output folder handler, but for the processed-files
                // folder.
                settings.ProcessedDirectory = this.processedFolderDialog.SelectedPath;
                settings.lCiPag1Rq4();
                this.processedDirTextBox.Text = this.processedFolderDialog.SelectedPath;
            }
        }

        private void OnTutorialClick(object sender, EventArgs e)
        {
            frmSelectTutorial tutorial = new frmSelectTutorial(true);
            tutorial.Show();
            // The button stays disabled until SetTutorialEnabled(true) is called, so this panel
            // cannot open a second tutorial in the meantime.
            this.tutorialButton.Enabled = false;
        }

        public void SetTutorialEnabled(bool enabled)
        {
            this.tutorialButton.Enabled = enabled;
        }

        private void OnPlaceholderClick(object sender, EventArgs e)
        {
        }

        private void OnStopClick(object sender, EventArgs e)
        {
            this.PromptUpdate(false);
        }

        private void OnRegisterLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FrmRegistration registration = new FrmRegistration(this, false);
            registration.ShowDialog();
            // ShowDialog blocks, so the license status is refreshed only after the registration
            // window closes.
            this.RefreshLicenseStatus();
        }

        private void OnSettingsClick(object sender, EventArgs e)
        {
            // The using block disposes the modal settings dialog once it closes, and its result is
            // ignored.
            using (DlgSettings dialog = new DlgSettings())
            {
                dialog.ShowDialog();
            }
        }

        private void OnLinkMouseEnter(object sender, EventArgs e)
        {
            // The hand cursor is set on the whole panel, and the mouse-leave handler restores the
            // default.
            this.Cursor = Cursors.Hand;
        }

        private void OnLinkMouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
