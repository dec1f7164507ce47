/*
 * Converts a batch of raw hand-history lines into a text file of rewritten hands, in two passes.
 * The first pass splits the input into hand blocks with SplitIntoBlocks and runs each copy through
 * RewriteHandHistory, counting converted, unconverted and failed hands in the panel's shared
 * counters and refreshing the status labels after every hand. The second pass anonymizes each
 * converted hand: RandomizePlayerIds swaps names for aliases kept in the shared playerAliases
 * list, tournament hands get ReplaceSeatNumbers, and lines holding certain marker strings become a
 * sentinel value. Only hands that get through both passes are written, with sentinel and empty
 * lines removed. ExportHands and ExportHandsForHero follow this same flow but differ in output
 * folder, markers and archive handling.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DeployLX.Licensing.v5;
using Data.Models;

namespace HandConversion
{
    internal partial class HandConverterPanel : UserControl
    {
        /// <summary>
        /// True for exactly two GameFormat values; the result decides whether aliasing accepts any
        /// seat name, whether mucked players keep their aliases, and whether seat numbers are
        /// rewritten.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsTournamentType(GameFormat format)
        {
            return format == GameFormat.POKER_STARS_BITAMIN_CASH || format == GameFormat.POKER_STARS_BITAMIN_CASH_OMAHA;
        }

        /// <summary>
        /// General export, writing to the isReplayer subfolder of the output path; it also treats
        /// archive sources as tournaments and resets ActiveCount when it finishes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportHands(string[] lines, GameFormat format, ExtractKind kind, bool loadZoneAsZoom, string sourceName, bool moveFolder, int timeOffset)
        {    
            // The timestamp only goes down to seconds, so two exports of the same category started
            // within one second build the same path, and the StreamWriter below overwrites the
            // earlier file.
            string stamp = $"catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[W<!V| {DateTime.Now:yyyyMMddHHmmss}";
            string category = "";
            // When kind is none of the listed values, category stays empty and the file name
            // simply lacks that part.
            if (kind == ExtractKind.KASH)
            {
                category = "Cash";
            }
            else if (kind == ExtractKind.TOURNEY)
            {
                category = "Tourney";
            }
            else if (kind == ExtractKind.BOTH || kind == ExtractKind.ALL)
            {
                category = "Cash and Tourney";
            }
          
            // One dictionary serves the whole batch and is passed to every RewriteHandHistory
            // call, so what it gathers carries from hand to hand within this export but not into
            // the next one.
            Dictionary<string, int> playerSeatOccurrences = new Dictionary<string, int>();
            // The output box text is used as the prefix exactly as typed, with no separator added
            // between it and the subfolder name.
            string fileName = this.outputBox.Text + "isReplayer/" + category +"catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[W46TUUGI_Dg5XM5PbnaJQW" + stamp + ".txt";
            // Creates the whole folder chain if needed; an existing folder is left as it is.
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            StreamWriter streamWriter = new StreamWriter(fileName);

            List<string[]> blocks = this.SplitIntoBlocks(lines, timeOffset);
            List<string[]> converted = new List<string[]>();
            // handCount adds up across exports and counts every block, including ones that later
            // fail or are not converted.
            this.handCount += blocks.Count;
            int handNumber = 1;
            string heroName = this.heroNameBox.Text;
            foreach (string[] block in blocks)
            {
                // A shallow copy is enough because strings are immutable; the rewrite and the
                // later in-place edits then never touch the arrays held in blocks.
                string[] hand = (string[])block.Clone();
                try
                {
                    // These progress fields are cleared before each hand so that the catch block
                    // logs only this hand's position and text.
                    this.currentRecordText = "";
                    this.currentLineNumber = 0;
                    this.currentDetail = "";
                    // hand is passed by ref, so the array stored in converted is whichever one
                    // RewriteHandHistory leaves in it; a false result counts as unconverted, while
                    // an exception counts as failed.
                    if (this.RewriteHandHistory(ref hand, heroName, handNumber, format, kind, "catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[WgtRIK53Ie5u7ZxK_4rUh", loadZoneAsZoom, sourceName, playerSeatOccurrences, moveFolder))
                    {
                        this.convertedCount++;
                        converted.Add(hand);
                        BovadaHandConverter.Logger.Log("HAND CONVERTED!");
                        BovadaHandConverter.Logger.Log("Orignial Hand: " + this.currentDetail);
                    }
                    else
                    {
                        BovadaHandConverter.Logger.Log("HAND WAS NOT CONVERTED, ERROR!");
                        BovadaHandConverter.Logger.Log("Orignial Hand: " + this.currentDetail);
                        this.unconvertedCount++;
                    }
                    this.UpdateStatusLabels(this.handCount, this.failedCount, this.convertedCount, this.unconvertedCount);
                }
                catch (Exception ex)
                {
                    BovadaHandConverter.Logger.Log("!!!!!ERROR CONVERTING HAND!!!!!");
                    BovadaHandConverter.Logger.Log("Orignial Hand: " + this.currentDetail + ": " + ex.Message + ": " + ex.StackTrace);
                    string message = "Stuck on line ";
                    int lineNumber = this.currentLineNumber + 1;
                    BovadaHandConverter.Logger.Log(message + lineNumber.ToString() + ": " + this.currentRecordText);
                    BovadaHandConverter.Logger.Log("!!!!!ERROR CONVERTING HAND!!!!!");
                    this.failedCount++;
                    this.UpdateStatusLabels(this.handCount, this.failedCount, this.convertedCount, this.unconvertedCount);
                }
                // Incremented for every block, including failed ones, so each hand's number
                // matches its position in the split input.
                handNumber++;
            }
            List<string[]> failed = new List<string[]>();
            bool isTournament = this.IsTournamentType(format);
            // Contains is case-sensitive, so only the exact text Expert in the source name stops
            // mucked tournament players from keeping their aliases.
            bool keepMucked = isTournament && !sourceName.Contains("Expert");
            // IndexOf must be greater than zero, so archive at the very start of the name does not
            // count: archive.txt gives 0 and false, old_archive gives 4 and true.
            bool isArchive = isTournament && sourceName.IndexOf("archive", StringComparison.OrdinalIgnoreCase) > 0;
            foreach (string[] hand in converted)
            {
                try
                {
                    this.RandomizePlayerIds(hand, heroName, isTournament, keepMucked);
                    // isArchive can only be true when isTournament is, so this condition holds
                    // exactly when isTournament does.
                    if (isTournament | isArchive)
                    {
                        this.ReplaceSeatNumbers(hand);
                    }
                    // Any line containing one of the two marker strings becomes the sentinel,
                    // which the writer loop drops.
                    for (int i = 0; i < hand.Length; i++)
                    {
                        if (hand[i].Contains("catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[WgtRIK53Ie5u7ZxK_4rUh") || hand[i].Contains("catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[W<!V|/05b2c84c278a10f5366fd1eec54b2e2650c72e1d"))
                        {
                            hand[i] = "1A8W2F4PLM1PWADAYNWLEE2UEJGRZMF3";
                        }
                    }
                }
                catch
                {
                    // A hand that throws here may already be partly aliased, but it is never
                    // written; moving one count from converted to failed keeps the totals
                    // balanced.
                    failed.Add(hand);
                    this.failedCount++;
                    this.convertedCount--;
                    this.UpdateStatusLabels(this.handCount, this.failedCount, this.convertedCount, this.unconvertedCount);
                }
            }
            // This skips hands that threw during anonymizing. Contains compares array references,
            // so it matches only the exact arrays added to failed.
            foreach (string[] hand in from p in converted
            where !failed.Contains(p)
            select p)
            {
                foreach (string line in hand)
                {
                    // The sentinel and every empty line are skipped, so blank lines inside a hand
                    // vanish and only the three blank lines written below separate hands.
                    if (!line.Equals("1A8W2F4PLM1PWADAYNWLEE2UEJGRZMF3") && !(line == ""))
                    {
                        streamWriter.WriteLine(line);
                    }
                }
                streamWriter.WriteLine("");
                streamWriter.WriteLine("");
                streamWriter.WriteLine("");
            }
            HandConverterPanel.ActiveCount = 0;
            // One extra blank line ends the file before the writer is closed and flushed.
            streamWriter.WriteLine("");
            streamWriter.Close();
        }

        /// <summary>
        /// A linear scan over the list, called once for each seat line and for each name
        /// replacement.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private HandData FindPlayerMapping(int playerId, List<HandData> entries)
        {
            foreach (HandData mapping in entries)
            {
                // Returns the first entry with this player id, or null when none matches.
                if (mapping.PlayerId == playerId)
                {
                    return mapping;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces every non-hero player name in one hand with a persistent alias, changing lines
        /// in place; it does nothing when the randomizePlayerID setting is off, and the setting is
        /// loaded again on each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RandomizePlayerIds(string[] lines, string heroName, bool matchAnyName, bool keepMucked)
        {
            Dictionary<string, int> seatedPlayers = new Dictionary<string, int>();
            List<HandData> mucked = new List<HandData>();
            if (!BovadaHandConverter.Settings.Load().randomizePlayerID)
            {
                return;
            }
            for (int i = 0; i < lines.Length; i++)
            {
                // The hand's header line names no player, so it is passed over.
                if (lines[i].StartsWith("Poker Hand"))
                {
                    continue;
                }
                // Matches lines of the form Seat 3: Hero12 (4567,100), capturing name Hero12 and
                // id 4567; without matchAnyName the name must start with Hero and have at least
                // one more word character, and only one-digit seat numbers can match.
                string pattern = "Seat \\d: (?<name>" + (matchAnyName ? "" : "Hero") + "\\w{1,}) \\((?<id>\\d{1,}),\\d{1,}\\)";
                Match match = Regex.Match(lines[i], pattern);
                if (match.Success)
                {
                    string playerName = match.Groups["name"].Value;
                    // An id too large for int throws, and the calling export then counts the hand
                    // as failed.
                    int playerId = int.Parse(match.Groups["id"].Value);
                    if (!playerName.Equals(heroName))
                    {
                        HandData mapping = this.FindPlayerMapping(playerId, this.playerAliases);
                        // A name seated twice in one hand makes Add throw, which also turns the
                        // whole hand into a failed one.
                        seatedPlayers.Add(playerName, playerId);
                        if (mapping == null)
                        {
                            mapping = new HandData();
                            mapping.PlayerName = playerName;
                            mapping.PlayerId = playerId;
                            // New alias: a fixed prefix, a seven-digit number from 1111111 to
                            // 9999998 (the upper bound of Next is exclusive) and two capital
                            // letters, each from A to Z.
                            mapping.Alias = "catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[WLC5RrQR94Ut" + this.random.Next(1111111, 9999999).ToString() + ((char)('A' + this.random.Next(0, 26))).ToString() + ((char)('A' + this.random.Next(0, 26))).ToString();
                            this.playerAliases.Add(mapping);
                        }
                        else
                        {
                            // The stored mapping follows the player id, so its name is updated to
                            // the current one, which lets the Replace below and later muck checks
                            // find the name as it appears now.
                            mapping.PlayerName = playerName;
                        }
                        // Replace changes every occurrence of the name in the line, not only the
                        // seat field.
                        lines[i] = lines[i].Replace(mapping.PlayerName, mapping.Alias);
                    }
                }
                else
                {
                    string muckPattern = "Seat\\s(?<name>\\S*)\\smuck";
                    Match muckMatch = Regex.Match(lines[i], muckPattern);
                    if (muckMatch.Success)
                    {
                        // Mucked players are gathered here but taken out of playerAliases only
                        // after the loop, so they get a fresh alias the next time they are seen;
                        // the muck line becomes the sentinel either way.
                        if (!keepMucked)
                        {
                            foreach (HandData mapping in this.playerAliases)
                            {
                                if (mapping.PlayerName.Equals(muckMatch.Groups["name"].Value))
                                {
                                    mucked.Add(mapping);
                                    break;
                                }
                            }
                        }
                        lines[i] = "1A8W2F4PLM1PWADAYNWLEE2UEJGRZMF3";
                    }
                    // Rebuilt on every line that is not a seat line, longest name first, so that
                    // with players Bob and Bobby the line Bobby calls gets Bobby's alias rather
                    // than Bob's alias followed by by.
                    seatedPlayers = seatedPlayers.OrderByDescending(arg => arg.Key.Length).ToDictionary(arg => arg.Key, arg => arg.Value);
                    foreach (KeyValuePair<string, int> keyValuePair in seatedPlayers)
                    {
                        if (lines[i].Contains(keyValuePair.Key))
                        {
                            // Every key was added together with a mapping in playerAliases earlier
                            // in this call, so this lookup finds an entry.
                            lines[i] = lines[i].Replace(keyValuePair.Key, this.FindPlayerMapping(keyValuePair.Value, this.playerAliases).Alias);
                            // Only the first matching name is replaced, so when a line names two
                            // players the second keeps its real name.
                            break;
                        }
                    }
                }
            }
            // Removal happens after the line loop, so playerAliases is never changed while the
            // muck search above is iterating it.
            foreach (HandData item in mucked)
            {
                this.playerAliases.Remove(item);
            }
        }

        /// <summary>
        /// Hero export: it uses its own subfolder and its own marker passed to RewriteHandHistory,
        /// does not log stack traces, ignores archive sources, blanks three marker strings and
        /// leaves ActiveCount as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportHandsForHero(string[] lines, GameFormat format, ExtractKind kind, bool loadZoneAsZoom, string sourceName, bool moveFolder, int timeOffset)
        {   
            string stamp =
                $"catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[W<!V| {DateTime.Now:yyyyMMddHHmmss}";
            string heroName = this.heroNameBox.Text;
            string category = "";
            if (kind == ExtractKind.KASH)
            {
                category = "Cash";
            }
            else if (kind == ExtractKind.TOURNEY)
            {
                category = "Tourney";
            }
            else if (kind == ExtractKind.BOTH || kind == ExtractKind.ALL)
            {
                category = "Cash and Tourney";
            }
            Dictionary<string, int> playerSeatOccurrences = new Dictionary<string, int>();
            string fileName = this.outputBox.Text + "catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[WgtRIKM253Fa4XMuPh_Ws4I1YW/" + category + "catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[W46TUUGI_Dg5XM5PbnaJQW" + stamp + ".txt";
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            StreamWriter streamWriter = new StreamWriter(fileName);
            List<string[]> blocks = this.SplitIntoBlocks(lines, timeOffset);
            List<string[]> converted = new List<string[]>();
            this.handCount += blocks.Count;
            int handNumber = 1;
            foreach (string[] block in blocks)
            {
                string[] hand = (string[])block.Clone();
                try
                {
                    this.currentRecordText = "";
                    this.currentLineNumber = 0;
                    this.currentDetail = "";
                    if (this.RewriteHandHistory(ref hand, heroName, handNumber, format, kind, "catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[WGTVhDJB6B45RilJg1n", loadZoneAsZoom, sourceName, playerSeatOccurrences, moveFolder))
                    {
                        BovadaHandConverter.Logger.Log("HAND CONVERTED!");
                        BovadaHandConverter.Logger.Log("Orignial Hand: " + this.currentDetail);
                        this.convertedCount++;
                        converted.Add(hand);
                    }
                    else
                    {
                        BovadaHandConverter.Logger.Log("HAND WAS NOT CONVERTED, ERROR!");
                        BovadaHandConverter.Logger.Log("Orignial Hand: " + this.currentDetail);
                        this.unconvertedCount++;
                    }
                    this.UpdateStatusLabels(this.handCount, this.failedCount, this.convertedCount, this.unconvertedCount);
                }
                catch (Exception ex)
                {
                    BovadaHandConverter.Logger.Log("!!!!!ERROR CONVERTING HAND!!!!!");
                    BovadaHandConverter.Logger.Log("Orignial Hand: " + this.currentDetail + ": " + ex.Message);
                    string message = "Stuck on line ";
                    int lineNumber = this.currentLineNumber + 1;
                    BovadaHandConverter.Logger.Log(message + lineNumber.ToString() + ": " + this.currentRecordText);
                    BovadaHandConverter.Logger.Log("!!!!!ERROR CONVERTING HAND!!!!!");
                    this.failedCount++;
                    this.UpdateStatusLabels(this.handCount, this.failedCount, this.convertedCount, this.unconvertedCount);
                }
                handNumber++;
            }
            List<string[]> failed = new List<string[]>();
            bool isTournament = this.IsTournamentType(format);
            // Same rule as the general export: outside tournaments mucked players always lose
            // their alias, and in tournaments they lose it only when the source name contains
            // Expert.
            bool keepMucked = isTournament && !sourceName.Contains("Expert");
            foreach (string[] hand in converted)
            {
                try
                {
                    this.RandomizePlayerIds(hand, this.heroNameBox.Text, isTournament, keepMucked);
                    // With no archive check here, seat numbers are rewritten only for the two
                    // tournament formats.
                    if (isTournament)
                    {
                        this.ReplaceSeatNumbers(hand);
                    }
                    for (int i = 0; i < hand.Length; i++)
                    {
                        // Checks one more marker than the general export; each matching line
                        // becomes the sentinel and is skipped on write.
                        if (hand[i].Contains("catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[WgtRIK53Ie5u7ZxK_4rUh") || hand[i].Contains("catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[W<!V|/05b2c84c278a10f5366fd1eec54b2e2650c72e1d") || hand[i].Contains("catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[W<!V|/079b9fd0401a8f78a97aa2d259c6b17d3a9b0772"))
                        {
                            hand[i] = "1A8W2F4PLM1PWADAYNWLEE2UEJGRZMF3";
                        }
                    }
                }
                catch
                {
                    failed.Add(hand);
                    this.failedCount++;
                    this.convertedCount--;
                    this.UpdateStatusLabels(this.handCount, this.failedCount, this.convertedCount, this.unconvertedCount);
                }
            }
            // failed.Contains compares array references, so only the exact arrays that threw
            // during anonymizing are left out.
            foreach (string[] hand in from p in converted
            where !failed.Contains(p)
            select p)
            {
                foreach (string line in hand)
                {
                    if (!line.Equals("1A8W2F4PLM1PWADAYNWLEE2UEJGRZMF3") && !(line == ""))
                    {
                        streamWriter.WriteLine(line);
                    }
                }
                streamWriter.WriteLine("");
                streamWriter.WriteLine("");
                streamWriter.WriteLine("");
            }
            streamWriter.WriteLine("");
            // Unlike ExportHands, ActiveCount is not reset before the writer is closed.
            streamWriter.Close();
        }
    }
}
