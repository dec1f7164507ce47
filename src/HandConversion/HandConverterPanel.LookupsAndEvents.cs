/*
 * Classifies hand-history text and handles the panel's button and link events. ClassifyHeader,
 * DetectGameType2 and DetectLimitType turn text into integer codes by testing string-table entries
 * in a fixed order, and the first hit decides. ExtractMatchedValue and ExtractFirstValue scan
 * lines with regexes built from string-table pieces, and they can rewrite an element of the
 * caller's array before returning. BuildPlayerMap and SumInlineAmounts reshape per-line data. The
 * browse handlers save choices through Settings.Load and Save before starting ConvertFolder or
 * ConvertFiles, and the label updaters pump messages so the form repaints during long runs on the
 * UI thread.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;

namespace HandConversion
{
    internal partial class HandConverterPanel : UserControl
    {

        /// <summary>
        /// Decide what convertor we are using
        /// </summary>
        /// <param name="header"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        int ClassifyHeader(string header)
        {
            // ToUpper uses the current culture and Trim drops surrounding whitespace, so a header
            // that differs only in case or padding still matches. An entry compared against it can
            // only match if it is itself all upper case. A null header throws here.
            var key = header.ToUpper().Trim();
            // Checks run top to bottom and the first equal entry returns. No branch yields 4, and
            // an unknown header falls through to 0, so callers can treat 0 as unrecognised.
            if (key == StringTable.StringTable.mA9PHmqYTe(12904))
            {
                return 1;
            }
            if (key == StringTable.StringTable.mA9PHmqYTe(12930))
            {
                return 2;
            }
            if (key == StringTable.StringTable.mA9PHmqYTe(6370))
            {
                return 3;
            }
            if (key == StringTable.StringTable.mA9PHmqYTe(12952))
            {
                return 5;
            }
            if (key == StringTable.StringTable.mA9PHmqYTe(12966))
            {
                return 6;
            }
            if (key == StringTable.StringTable.mA9PHmqYTe(12980))
            {
                return 7;
            }
            if (key == StringTable.StringTable.mA9PHmqYTe(12994))
            {
                return 8;
            }
            if (key == StringTable.StringTable.mA9PHmqYTe(13008))
            {
                return 9;
            }
            if (key == StringTable.StringTable.mA9PHmqYTe(13022))
            {
                return 10;
            }
            if (key == StringTable.StringTable.mA9PHmqYTe(13036))
            {
                return 11;
            }
            return 0;
        }

        /// <summary>
        /// Decide what tourney hand we are using
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        int DetectGameType2(string[] lines)
        {
            // The outer loop is over lines, so the first line holding any of the ten substrings
            // decides the result, and within that line earlier checks win over later ones.
            // Contains is an ordinal, case-sensitive test. An empty array, or no hit at all, gives
            // -1.
            foreach(string line in lines)
            {
                if (line.Contains (StringTable.StringTable.mA9PHmqYTe(13052)))
                {
                    return 1;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13090)))
                {
                    return 2;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13128)))
                {
                    return 3;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13166)))
                {
                    return 4;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13204)))
                {
                    return 5;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13242)))
                {
                    return 6;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13280)))
                {
                    return 7;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13318)))
                {
                    return 8;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13356)))
                {
                    return 9;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13394)))
                {
                    return 10;
                }
            }
            return -1;
        }


        /// <summary>
        /// Decide what game we are using
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        int DetectLimitType(string[] lines)
        {
            // Uses the same scan as DetectGameType2 with a different set of ten substrings: the
            // earliest matching line wins first, then the order of checks, and -1 comes back when
            // nothing matches.
            foreach (string line in lines)
            {
                if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13434)))
                {
                    return 1;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13476)))
                {
                    return 2;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13518)))
                {
                    return 3;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13560)))
                {
                    return 4;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13602)))
                {
                    return 5;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13644)))
                {
                    return 6;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13686)))
                {
                    return 7;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13728)))
                {
                    return 8;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13770)))
                {
                    return 9;
                }
                else if (line.Contains(StringTable.StringTable.mA9PHmqYTe(13812)))
                {
                    return 10;
                }
            }
            return -1;
        }


        /// <summary>
        /// Find a given username based on the given lines
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="kind"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string ExtractMatchedValue(string[] lines, ExtractKind kind, GameFormat format)
        {
            // The tournament flag changes both the regex and the exit behaviour. Non-tournament
            // hands put an extra middle piece into the pattern and get a prefix on the result. If
            // no card line is found, they get a fixed fallback string rather than the tracked
            // registration value.
            bool isTournament = IsTournamentType(format);

            // The card pattern joins three string-table pieces, with the middle one left empty for
            // tournaments. It is matched case-insensitively against each line in turn.
            var suitedCard =
                StringTable.StringTable.mA9PHmqYTe(13856) +
                (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(3816)) +
                StringTable.StringTable.mA9PHmqYTe(13934);
            var usernameOfRegistration =
                StringTable.StringTable.mA9PHmqYTe(13992);
            // Starting value, returned for a tournament when neither a card line nor a
            // registration line turns up.
            string result = StringTable.StringTable.mA9PHmqYTe(4398);

            // A card match ends the method at once, so only registration lines seen before the
            // first card line can affect result.
            for (var index = 0; index < lines.Length; index++)
            {
                Match cardMatch = Regex.Match(lines[index], suitedCard, RegexOptions.IgnoreCase);
                if (cardMatch.Success)
                {
                    // we've found the user's card, and we still haven't register
                    // return the value
                    if (!lines[index].Contains(StringTable.StringTable.mA9PHmqYTe(14182)))
                    {
                        // This assigns back into the caller's array, so later processing of the
                        // same array sees the rewritten line. The rewrite is skipped when the line
                        // already contains the checked marker.
                        lines[index] = lines[index].Replace(
                            StringTable.StringTable.mA9PHmqYTe(14202), 
                            StringTable.StringTable.mA9PHmqYTe(14224));
                    }

                    // Concatenating the Group object uses its ToString, which gives the captured
                    // text, so this returns the same kind of string as the Value used in
                    // ExtractFirstValue.
                    return (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(4212)) + 
                        cardMatch.Groups[StringTable.StringTable.mA9PHmqYTe(7596)];
                }
                else if (isTournament)
                {
                    // we need to try and match the registration 
                    // after the solo
                    Match registrationMatch = Regex.Match(lines[index], usernameOfRegistration, RegexOptions.IgnoreCase);
                    // Each later matching registration line overwrites result, so with two such
                    // lines before the card line the second one's capture is returned.
                    if (registrationMatch.Success)
                    {
                        result = registrationMatch.Groups[StringTable.StringTable.mA9PHmqYTe(14264)].Value;
                        // keep going
                    }
                }
            }

            // if we are NOT solo and 
            // we have not found the match yet
            // return an error
            if (!isTournament)
            {
                // Non-tournament hands without a card line return this fixed string, since result
                // is never updated for them.
                return StringTable.StringTable.mA9PHmqYTe(7392);
            }

            return result;
        }

        /// <summary>
        /// Walk through the hands file
        /// and determine the name of the cards dealt to each player
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        NameValueCollection BuildPlayerMap(string[] lines)
        {
            // NameValueCollection keys compare case-insensitively by default, and Add on an
            // existing key appends another value instead of replacing it. A player listed twice
            // therefore keeps both card strings.
            NameValueCollection players = new NameValueCollection();

            foreach (string line in lines)
            {
                // Only lines containing this marker are read; every other line is ignored.
                if (line.Contains(StringTable.StringTable.mA9PHmqYTe(14296)))
                {
                    // Lines that also carry this second marker are stored under the hero name from
                    // saved settings, not under the name written in the line.
                    if (line.Contains(
                        StringTable.StringTable.mA9PHmqYTe(9020)))
                    {
                        // The card text is the part after the first colon, up to any second colon,
                        // trimmed and with one string-table substring removed. A line with no
                        // colon makes index 1 out of range.
                        var cards = line.Split(new char[] { ':' })[1].Trim().Replace(
                            StringTable.StringTable.mA9PHmqYTe(14330), "");

                        // Settings are loaded from storage for each such line. heroName is the
                        // value the browse handlers saved from heroNameBox.
                        var settings = BovadaHandConverter.Settings.Load();
                        players.Add(settings.heroName, cards);
                    }
                    else
                    {
                        var cards = line.Split(new char[] { ':' })[1].Trim().Replace(
                            StringTable.StringTable.mA9PHmqYTe(14330), "");
                        // The player's name is everything before the first colon, trimmed, then
                        // passed through a string-table replacement before it becomes the key.
                        var pname = line.Split(new char[] { ':' })[0].Trim();
                        players.Add(pname.Replace(
                            StringTable.StringTable.mA9PHmqYTe(4360),
                            StringTable.StringTable.mA9PHmqYTe(14376)), cards);
                    }
                }
            }

            return players;
        }

        /// <summary>
        /// Return the real username of the card dealt to hero
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string ExtractFirstValue(string[] lines, GameFormat format)
        {
            // now compile the regex based
            // on whether this is solo or not
            bool isTournament = IsTournamentType(format);

            // Built like the pattern in ExtractMatchedValue but with a different leading piece;
            // the tournament flag again decides whether the middle piece is included.
            string cardPattern = StringTable.StringTable.mA9PHmqYTe(14388) +
                (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(3816)) +
                StringTable.StringTable.mA9PHmqYTe(13934);
            var registrationPattern =
                StringTable.StringTable.mA9PHmqYTe(13992);
            // Returned for tournaments when no card line and no registration line are found.
            string result = StringTable.StringTable.mA9PHmqYTe(4398);

            for (var index = 0;
                index < lines.Length;
                index++)
            {
                // if this is a card dealt hole cards, then do not process it
                if (lines[index].StartsWith(
                    StringTable.StringTable.mA9PHmqYTe(4144),
                    StringComparison.OrdinalIgnoreCase))
                {
                    // Lines that start with this prefix, compared without regard to case, are
                    // never tested against either regex. SumInlineAmounts acts only on text that
                    // starts with the same prefix.
                    continue;
                }

                Match cardMatch = Regex.Match(
                    lines[index], cardPattern, RegexOptions.IgnoreCase);
                // On a card match, the marker test that follows lower-cases the line for the check
                // only. The marker is therefore found whatever its case in the line, but the entry
                // can match only if it is lower case.
                if (cardMatch.Success)
                {
                    // we've found the user's card, and we still haven't register
                    // return the value
                    if (!lines[index].ToLower().Contains(StringTable.StringTable.mA9PHmqYTe(14466)))
                    {
                        // Two replacements run in sequence into the same target string, so the
                        // second works on the output of the first. Both write back into the
                        // caller's array.
                        lines[index] = lines[index].Replace(
                            StringTable.StringTable.mA9PHmqYTe(14502),
                            StringTable.StringTable.mA9PHmqYTe(14528));

                        // hard code this for now
                        lines[index] = lines[index].Replace(
                            StringTable.StringTable.mA9PHmqYTe(6442),
                            StringTable.StringTable.mA9PHmqYTe(14528));
                    }

                    // Returns at the first card line, adding the prefix for non-tournament hands;
                    // any registration value recorded earlier is discarded.
                    return (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(4212)) + 
                        cardMatch.Groups[StringTable.StringTable.mA9PHmqYTe(7596)].Value;
                }
                else if (isTournament)
                {
                    // we need to try and match the registration 
                    // after the solo
                    Match registrationMatch = Regex.Match(
                        lines[index], registrationPattern, RegexOptions.IgnoreCase);
                    if (registrationMatch.Success)
                    {
                        // Later registration lines overwrite earlier ones, so the last one before
                        // a card line, or before the end, is kept.
                        result = registrationMatch.Groups[StringTable.StringTable.mA9PHmqYTe(14564)].Value;
                        // keep going
                    }
                }
            }

            // if we are NOT solo and 
            // we have not found the match yet
            // return an error
            if (!isTournament)
            {
                // Same fallback as in ExtractMatchedValue for non-tournament hands with no card
                // line.
                return StringTable.StringTable.mA9PHmqYTe(7392);
            }

            return result;
        }

        /// <summary>
        /// Deal with disconnects in the hh file.
        /// Backport the balance of hand file
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string SumInlineAmounts(string text)
        {
            // this NEEDS to start with this
            if (!text.StartsWith(
                StringTable.StringTable.mA9PHmqYTe(4144), 
                StringComparison.InvariantCulture)
                ||
                !text.Contains(
                StringTable.StringTable.mA9PHmqYTe(14600)))
            {
                // Text that does not start with the prefix (compared with the invariant culture),
                // or that lacks the marker, is returned untouched. Only text with both passes
                // through the rewrite below.
                return text;
            }

            Regex amountRegex = new Regex(
                StringTable.StringTable.mA9PHmqYTe(14612));

            // Matches are collected from the text as it was before any removal, so the
            // replacements inside the loop do not change which matches are visited.
            MatchCollection matches = amountRegex.Matches(text);

            // we have an amount to backport
            double total = 0;

            // we should only have one of these
            string player = string.Empty;

            foreach (Match match in matches)
            {
                // Each match supplies three named groups, a prefix, an amount and a player name,
                // and all three are reused to rebuild the matched text.
                string prefix = match.Groups[StringTable.StringTable.mA9PHmqYTe(14750)].Value;
                string amountText = match.Groups[StringTable.StringTable.mA9PHmqYTe(7596)].Value;
                // player is overwritten on every match, so the inserted line names the player from
                // the last match.
                player = match.Groups[StringTable.StringTable.mA9PHmqYTe(14766)].Value;
                double amount = 0;
                // TryParse uses the current culture. An amount that fails to parse adds nothing to
                // total, but its text is still removed below.
                if (double.TryParse(amountText, out amount))
                    total += amount;

                // and remove it
                string matchedLine = string.Format(
                    StringTable.StringTable.mA9PHmqYTe(14786),
                    prefix,
                    player,
                    amountText);
                // Replace removes every occurrence of the rebuilt text. Two identical matches of 5
                // are both removed on the first pass, while total still reaches 10.
                text = text.Replace(matchedLine, string.Empty);
            }

            // find the delta line
            int deltaIndex = text.IndexOf(StringTable.StringTable.mA9PHmqYTe(14600));
            // The marker is searched again after the removals. A result of -1 or 0 returns here,
            // because the insert below uses the position one before the marker.
            if (deltaIndex < 1)
                return text;

            // Nothing is inserted when total is zero, so amounts that were removed but failed to
            // parse, or summed to zero, leave no trace in the text.
            if (total > 0)
            {
                // we have something to insert
                string insertLine = string.Format(
                    StringTable.StringTable.mA9PHmqYTe(14810),
                    player,
                    total);
                // Inserting at deltaIndex - 1 places the new text before the character just ahead
                // of the marker: with the marker at index 120 it goes in at 119.
                text = text.Insert(deltaIndex - 1, insertLine);
            }

            return text;
        }


        /// <summary>
        /// Convert Arabic to Roman
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static string ToRomanNumeral(int number)
        {
            // Builds a run of number copies of 'I' and replaces runs from the longest down, so
            // larger values are consumed first. For 1900, the run of 1000 is replaced, then the
            // remaining run of 900. For 14, the run of 10 is replaced and the remaining four fall
            // to the last step. Counts 1 to 3 hit no replacement and stay as that many 'I'
            // characters, and 0 gives an empty string. A negative number makes the string
            // constructor throw ArgumentOutOfRangeException. The working string grows with the
            // number.
            return new string('I', number)
                // Base 1000
                .Replace(new string('I', 1000), StringTable.StringTable.mA9PHmqYTe(14836))
                .Replace(new string('I', 900), StringTable.StringTable.mA9PHmqYTe(14842))
                .Replace(new string('I', 500), StringTable.StringTable.mA9PHmqYTe(14850))
                .Replace(new string('I', 400), StringTable.StringTable.mA9PHmqYTe(14856))
                // Base 100
                .Replace(new string('I', 100), StringTable.StringTable.mA9PHmqYTe(14864))
                .Replace(new string('I', 90), StringTable.StringTable.mA9PHmqYTe(14870))
                .Replace(new string('I', 50), StringTable.StringTable.mA9PHmqYTe(14878))
                .Replace(new string('I', 40), StringTable.StringTable.mA9PHmqYTe(14884))
                // Base 10
                .Replace(new string('I', 10), StringTable.StringTable.mA9PHmqYTe(14892))
                .Replace(new string('I', 9), StringTable.StringTable.mA9PHmqYTe(14898))
                .Replace(new string('I', 5), StringTable.StringTable.mA9PHmqYTe(14906))
                .Replace(new string('I', 4), StringTable.StringTable.mA9PHmqYTe(14912));
        }

        /// <summary>
        /// Update the stats window (when we've only named the hh candidates)
        /// </summary>
        /// <param name="fileCount">Handle Count</param>
        /// <param name="failedFiles">Failed Count</param>
        /// <param name="processedFiles">Processed Count</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void UpdateProgressLabels(int fileCount, int failedFiles, int processedFiles)
        {
            failedFilesLabel.Text = failedFiles.ToString();
            fileCountLabel.Text = fileCount.ToString();
            processedFilesLabel.Text = processedFiles.ToString();

            // Values go through decimal and then double before rounding up, so 1 of 3 shows 34. If
            // fileCount is 0, the decimal division throws DivideByZeroException.
            var percent = (int)Math.Ceiling(
                (double)((decimal)(processedFiles + failedFiles) / (decimal)fileCount) * 100d);

            // The percentage is shown with a string-table suffix appended.
            finishLabel.Text = percent.ToString() + StringTable.StringTable.mA9PHmqYTe(14920);

            // DoEvents processes queued window messages, so the new label text paints while the
            // caller keeps the UI thread busy. It also lets clicks and other events run before
            // this method returns.
            Application.DoEvents();
        }

        /// <summary>
        /// Update the stats window
        /// </summary>
        /// <param name="handCount">Handle Count</param>
        /// <param name="failedCount">Failed Handle Count</param>
        /// <param name="convertedCount">Converted Count</param>
        /// <param name="unconvertedCount">Nowork Count</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void UpdateStatusLabels(int handCount, int failedCount, int convertedCount, int unconvertedCount)
        {
            // Unlike UpdateProgressLabels there is no division here, so zero counts are shown
            // without error.
            failedHandsLabel.Text = failedCount.ToString();
            handCountLabel.Text = handCount.ToString();
            convertedHandsLabel.Text = convertedCount.ToString();
            unconvertedHandsLabel.Text = unconvertedCount.ToString();

            // Same message pumping as in UpdateProgressLabels.
            Application.DoEvents();
        }

        /// <summary>
        /// Prepare the progress bar
        /// for conversion
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ConfigureProgressBar(int maximum)
        {
            // Value goes back to 0 first so the bar starts empty. With Step at 1, each PerformStep
            // adds one, so maximum should equal the number of steps the run will make.
            progressBar.Value = 0;
            progressBar.Maximum = maximum;
            progressBar.Minimum = 0;
            progressBar.Step = 1;
        }

        /// <summary>
        /// User has selected a valid import directory
        /// </summary>
        /// <param name="sender">Source</param>
        /// <param name="e">eventargs</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnBrowseHistoryFolderClick(object sender, EventArgs e)
        {
            // Nothing is saved or converted when the dialog is cancelled.
            if (historyFolderDialog.ShowDialog() == DialogResult.OK)
            {
                // Settings are saved before ConvertFolder runs, so the hero name currently typed
                // in heroNameBox is the one BuildPlayerMap reads when it loads settings.
                var settings = BovadaHandConverter.Settings.Load();
                settings.HistoryDirectory = historyFolderDialog.SelectedPath;
                settings.heroName = heroNameBox.Text;
                settings.Save();
                // The output and processed folders come from the text boxes, not from settings, so
                // edits typed into those boxes apply to this run.
                ConvertFolder(
                    historyFolderDialog.SelectedPath,
                    outputBox.Text,
                    processedBox.Text);
            }
        }

        /// <summary>
        /// User wants to select files to convert
        /// </summary>
        /// <param name="sender">Source</param>
        /// <param name="e">eventargs</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnBrowseHistoryFileClick(object sender, EventArgs e)
        {
            if (historyFileDialog.ShowDialog() == DialogResult.OK)
            {
                // save the directory
                FileInfo firstFile = new FileInfo(historyFileDialog.FileNames[0]);
                // The remembered folder is that of the first selected file. The hero name is saved
                // before conversion for the same reason as in the folder handler.
                var settings = BovadaHandConverter.Settings.Load();
                settings.HistoryDirectory = firstFile.Directory.FullName;
                settings.heroName = heroNameBox.Text;
                settings.Save();
                // InitialDirectory is updated so the next time the dialog opens it starts in this
                // folder.
                historyFileDialog.InitialDirectory = firstFile.Directory.FullName;
                ConvertFiles(historyFileDialog.FileNames);
            }
        }

        /// <summary>
        /// Select directory to write output to
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">eventargs</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnBrowseOutputFolderClick(object sender, EventArgs e)
        {
            if (outputFolderDialog.ShowDialog() == DialogResult.OK)
            {
                // Both settings and outputBox are updated. Conversion reads the box, so this path
                // applies to the next run at once.
                var settings = BovadaHandConverter.Settings.Load();
                settings.OutputDirectory = outputFolderDialog.SelectedPath;
                settings.Save();
                outputBox.Text = outputFolderDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Select what directories we should move files to
        ///  when complete
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">eventargs</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnBrowseProcessedFolderClick(object sender, EventArgs e)
        {
            if (processedFolderDialog.ShowDialog() == DialogResult.OK)
            {
                // Same pattern as the output folder handler, here for the processedBox path passed
                // to ConvertFolder.
                var settings = BovadaHandConverter.Settings.Load();
                settings.ProcessedDirectory = processedFolderDialog.SelectedPath;
                settings.Save();
                processedBox.Text = processedFolderDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Display the software tutorial
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnTutorialClick(object sender, EventArgs e)
        {
            // The tutorial form is shown modeless, so this handler returns immediately. The button
            // is disabled so a second tutorial cannot be opened, and it stays disabled until
            // SetTutorialButtonEnabled(true) is called.
            var frmSelectTutorial = new BovadaHandConverter.frmSelectTutorial(true);
            frmSelectTutorial.Show();
            tutorialButton.Enabled = false;
        }

        /// <summary>
        /// Reset the buttons on the
        /// tutorial view
        /// </summary>
        /// <param name="enabled"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetTutorialButtonEnabled(bool enabled)
        {
            // Public, so code outside this panel can change the tutorial button's state.
            tutorialButton.Enabled = enabled;
        }

        /// <summary>
        /// Returns without doing anything; events wired to it have no effect.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnNoOpClick(object sender, EventArgs e)
        {
            return;
        }

        /// <summary>
        /// User wants to stop and see the upgrade prompt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnUpdateClick(object sender, EventArgs e)
        {
            PromptUpgrade(false);
        }

        /// <summary>
        /// User wants to register software
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnRegisterLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The registration form receives this panel. ShowDialog blocks until the form closes,
            // and only then does RefreshRegistrationStatus run, so the panel reflects whatever
            // changed in the dialog.
            BovadaHandConverter.FrmRegistration frmRegistration = 
                new BovadaHandConverter.FrmRegistration(this, false);
            frmRegistration.ShowDialog();
            RefreshRegistrationStatus();
        }

        /// <summary>
        /// Show the settings form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnSettingsClick(object sender, EventArgs e)
        {
            // A form shown with ShowDialog is not disposed when it closes, so the using block
            // releases it once the dialog returns.
            using (var dlg = new BovadaHandConverter.DlgSettings())
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Change the cursor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnLinkMouseEnter(object sender, EventArgs e)
        {
            // The cursor is set on the whole panel, so it shows as a hand until OnLinkMouseLeave
            // restores the default.
            this.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Change the cursor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OnLinkMouseLeave(object sender, EventArgs e)
        {
            // Puts back the panel's normal cursor set by OnLinkMouseEnter.
            this.Cursor = Cursors.Default;
        }

/// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose and only if it was
            // created. base.Dispose runs in both cases so the control's own resources are
            // released.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing); 
        }

	}
}
