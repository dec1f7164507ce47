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
using VIBlend.WinForms.DataGridView;

namespace HandConversion
{
    internal partial class HandConverterPanel : UserControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsTournamentType(GameFormat format)
        {
            // Only these two formats return true.
            return format == GameFormat.POKER_STARS_BITAMIN_CASH || format == GameFormat.POKER_STARS_BITAMIN_CASH_OMAHA;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportHands(string[] lines, GameFormat format, ExtractKind kind, bool rewriteOption, string sourceName, bool rewriteFlag, int splitOption)
        {    
            string str = $"catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[W<!V| {DateTime.Now:yyyyMMddHHmmss}";
            string text = "";
            // Kinds other than these four leave the label empty, so the file name has no category
            // part.
            if (kind == ExtractKind.KASH)
            {
                text = "Cash";
            }
            else if (kind == ExtractKind.TOURNEY)
            {
                text = "Tourney";
            }
            else if (kind == ExtractKind.BOTH || kind == ExtractKind.ALL)
            {
                text = "Cash and Tourney";
            }
          
            Dictionary<string, int> dictionary = new Dictionary<string, int>();
            string fileName = this.outputBox.Text + "isReplayer/" + text +"catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[W46TUUGI_Dg5XM5PbnaJQW" + str + ".txt";
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            StreamWriter streamWriter = new StreamWriter(fileName);

            List<string[]> list = this.SplitIntoBlocks(lines, splitOption);
            List<string[]> list2 = new List<string[]>();
            // Every block is added to this count before any conversion is attempted, whatever its
            // outcome.
            this.skippedCount += list.Count;
            int num = 1;
            string text2 = this.heroNameBox.Text;
            foreach (string[] array in list)
            {
                // The rewrite works on a copy, so a failed rewrite leaves the original block
                // untouched.
                string[] array2 = (string[])array.Clone();
                try
                {
                    // Resets the per-hand diagnostic state so the catch reports only this hand's
                    // position.
                    this.currentRecordText = "";
                    this.currentLineNumber = 0;
                    this.currentDetail = "";
                    if (this.RewriteHandHistory(ref array2, text2, num, format, kind, "catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[WgtRIK53Ie5u7ZxK_4rUh", rewriteOption, sourceName, dictionary, rewriteFlag))
                    {
                        this.convertedCount++;
                        list2.Add(array2);
                        BovadaHandConverter.Logger.Log("HAND CONVERTED!");
                        BovadaHandConverter.Logger.Log("Orignial Hand: " + this.currentDetail);
                    }
                    else
                    {
                        BovadaHandConverter.Logger.Log("HAND WAS NOT CONVERTED, ERROR!");
                        BovadaHandConverter.Logger.Log("Orignial Hand: " + this.currentDetail);
                        this.errorCount++;
                    }
                    this.UpdateStatusLabels(this.skippedCount, this.failedCount, this.convertedCount, this.errorCount);
                }
                catch (Exception ex)
                {
                    BovadaHandConverter.Logger.Log("!!!!!ERROR CONVERTING HAND!!!!!");
                    BovadaHandConverter.Logger.Log("Orignial Hand: " + this.currentDetail + ": " + ex.Message + ": " + ex.StackTrace);
                    string text3 = "Stuck on line ";
                    // Adds one to log the line number as 1-based.
                    int num2 = this.currentLineNumber + 1;
                    BovadaHandConverter.Logger.Log(text3 + num2.ToString() + ": " + this.currentRecordText);
                    BovadaHandConverter.Logger.Log("!!!!!ERROR CONVERTING HAND!!!!!");
                    this.failedCount++;
                    this.UpdateStatusLabels(this.skippedCount, this.failedCount, this.convertedCount, this.errorCount);
                }
                num++;
            }
            List<string[]> list3 = new List<string[]>();
            bool flag = this.IsTournamentType(format);
            bool flag2 = flag && !sourceName.Contains("Expert");
            // IndexOf must be greater than zero, so a name that starts with "archive" does not set
            // this flag.
            bool flag3 = flag && sourceName.IndexOf("archive", StringComparison.OrdinalIgnoreCase) > 0;
            foreach (string[] array3 in list2)
            {
                try
                {
                    this.RandomizePlayerIds(array3, text2, flag, flag2);
                    if (flag | flag3)
                    {
                        this.ReplaceSeatNumbers(array3);
                    }
                    for (int i2 = 0; i2 < array3.Length; i2++)
                    {
                        // Lines carrying either marker are swapped for the drop sentinel so the
                        // write loop below leaves them out.
                        if (array3[i2].Contains("catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[WgtRIK53Ie5u7ZxK_4rUh") || array3[i2].Contains("catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[W<!V|/05b2c84c278a10f5366fd1eec54b2e2650c72e1d"))
                        {
                            array3[i2] = "1A8W2F4PLM1PWADAYNWLEE2UEJGRZMF3";
                        }
                    }
                }
                catch
                {
                    list3.Add(array3);
                    this.failedCount++;
                    // Undoes the increment this hand got when its rewrite succeeded, so each hand
                    // is counted exactly once.
                    this.convertedCount--;
                    this.UpdateStatusLabels(this.skippedCount, this.failedCount, this.convertedCount, this.errorCount);
                }
            }
            // This skips hands that threw during anonymizing. Contains compares array references,
            // so it matches only the exact arrays added to list3.
            foreach (string[] array4 in from p in list2
            where !list3.Contains(p)
            select p)
            {
                foreach (string text4 in array4)
                {
                    // The sentinel and empty lines are never written. That covers lines removed
                    // during anonymizing and any blank lines inside a hand.
                    if (!text4.Equals("1A8W2F4PLM1PWADAYNWLEE2UEJGRZMF3") && !(text4 == ""))
                    {
                        streamWriter.WriteLine(text4);
                    }
                }
                // Three blank lines separate consecutive hands in the output file.
                streamWriter.WriteLine("");
                streamWriter.WriteLine("");
                streamWriter.WriteLine("");
            }
            // The active count is cleared only after all hands have been written.
            HandConverterPanel.ActiveCount = 0;
            streamWriter.WriteLine("");
            // Closing flushes the buffered output. Until this point the file may be incomplete on
            // disk.
            streamWriter.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HandData FindPlayerMapping(int amount, List<HandData> entries)
        {
            foreach (HandData pokerPlayerID in entries)
            {
                // Returns the first entry whose Amount equals the id, or null when none matches.
                if (pokerPlayerID.Amount == amount)
                {
                    return pokerPlayerID;
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RandomizePlayerIds(string[] lines, string heroName, bool matchAnyName, bool keepMucked)
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>();
            List<HandData> list = new List<HandData>();
            // When the setting is off, the hand is left exactly as it came in.
            if (!BovadaHandConverter.Settings.Load().randomizePlayerID)
            {
                return;
            }
            for (int i2 = 0; i2 < lines.Length; i2++)
            {
                // The hand's header line names no player, so it is passed over.
                if (lines[i2].StartsWith("Poker Hand"))
                {
                    continue;
                }
                // When matchAnyName is false, only seat names starting with "Hero" match.
                string pattern = "Seat \\d: (?<name>" + (matchAnyName ? "" : "Hero") + "\\w{1,}) \\((?<id>\\d{1,}),\\d{1,}\\)";
                Match match = Regex.Match(lines[i2], pattern);
                if (match.Success)
                {
                    string value = match.Groups["name"].Value;
                    int num = int.Parse(match.Groups["id"].Value);
                    if (!value.Equals(heroName))
                    {
                        // Mappings persist across hands and are keyed by the numeric id, so the
                        // same player keeps the same anonymous ID. Only the stored name is
                        // refreshed.
                        HandData pokerPlayerID = this.FindPlayerMapping(num, this.parsedHands);
                        // A name seen twice in one hand's seat lines makes Add throw. The caller
                        // catches it and counts the hand as failed.
                        dictionary.Add(value, num);
                        if (pokerPlayerID == null)
                        {
                            pokerPlayerID = new HandData();
                            pokerPlayerID.SecondaryValue = value;
                            pokerPlayerID.Amount = num;
                            // The new ID is the prefix, then seven digits from 1111111 to 9999998
                            // (the upper bound is exclusive), then two letters A to Z. Example:
                            // prefix + "4820391" + "KQ".
                            pokerPlayerID.PrimaryValue = "catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[WLC5RrQR94Ut" + this.random.Next(1111111, 9999999).ToString() + ((char)(65 + this.random.Next(0, 26))).ToString() + ((char)(65 + this.random.Next(0, 26))).ToString();
                            this.parsedHands.Add(pokerPlayerID);
                        }
                        else
                        {
                            pokerPlayerID.SecondaryValue = value;
                        }
                        lines[i2] = lines[i2].Replace(pokerPlayerID.SecondaryValue, pokerPlayerID.PrimaryValue);
                    }
                }
                else
                {
                    string pattern2 = "Seat\\s(?<name>\\S*)\\smuck";
                    Match match2 = Regex.Match(lines[i2], pattern2);
                    if (match2.Success)
                    {
                        if (!keepMucked)
                        {
                            foreach (HandData pokerPlayerID2 in this.parsedHands)
                            {
                                if (pokerPlayerID2.SecondaryValue.Equals(match2.Groups["name"].Value))
                                {
                                    list.Add(pokerPlayerID2);
                                    break;
                                }
                            }
                        }
                        // Mucked seat lines are always dropped from the output. The mapping is
                        // only queued for removal when keepMucked is false.
                        lines[i2] = "1A8W2F4PLM1PWADAYNWLEE2UEJGRZMF3";
                    }
                    // Longer names are tried first so a name that contains a shorter one is
                    // replaced whole. Example: "Bobby" before "Bob". The break allows only one
                    // name replacement per line.
                    dictionary = Enumerable.ToDictionary<KeyValuePair<string, int>, string, int>(Enumerable.OrderByDescending<KeyValuePair<string, int>, int>(dictionary, (KeyValuePair<string, int> arg) => arg.Key.Length), (KeyValuePair<string, int> arg) => arg.Key, (KeyValuePair<string, int> arg) => arg.Value);
                    foreach (KeyValuePair<string, int> keyValuePair in dictionary)
                    {
                        if (lines[i2].Contains(keyValuePair.Key))
                        {
                            // Every key was added together with a mapping in parsedHands earlier
                            // in this call, so this lookup finds an entry.
                            lines[i2] = lines[i2].Replace(keyValuePair.Key, this.FindPlayerMapping(keyValuePair.Value, this.parsedHands).PrimaryValue);
                            break;
                        }
                    }
                }
            }
            // Removal waits until the loop ends so later lines in this hand still resolve the
            // mucked player's ID. After that, the next hand gives that player a fresh ID.
            foreach (HandData item in list)
            {
                this.parsedHands.Remove(item);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportHandsForHero(string[] lines, GameFormat format, ExtractKind kind, bool rewriteOption, string sourceName, bool rewriteFlag, int splitOption)
        {   
            string str =
                $"catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[W<!V| {DateTime.Now:yyyyMMddHHmmss}";
            string text = this.heroNameBox.Text;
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
            Dictionary<string, int> dictionary = new Dictionary<string, int>();
            string fileName = this.outputBox.Text + "catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[WgtRIKM253Fa4XMuPh_Ws4I1YW/" + category + "catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[W46TUUGI_Dg5XM5PbnaJQW" + str + ".txt";
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            StreamWriter streamWriter = new StreamWriter(fileName);
            List<string[]> list = this.SplitIntoBlocks(lines, splitOption);
            List<string[]> list2 = new List<string[]>();
            this.skippedCount += list.Count;
            int num = 1;
            foreach (string[] array in list)
            {
                string[] array2 = (string[])array.Clone();
                try
                {
                    this.currentRecordText = "";
                    this.currentLineNumber = 0;
                    this.currentDetail = "";
                    if (this.RewriteHandHistory(ref array2, text, num, format, kind, "catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[WGTVhDJB6B45RilJg1n", rewriteOption, sourceName, dictionary, rewriteFlag))
                    {
                        BovadaHandConverter.Logger.Log("HAND CONVERTED!");
                        BovadaHandConverter.Logger.Log("Orignial Hand: " + this.currentDetail);
                        this.convertedCount++;
                        list2.Add(array2);
                    }
                    else
                    {
                        BovadaHandConverter.Logger.Log("HAND WAS NOT CONVERTED, ERROR!");
                        BovadaHandConverter.Logger.Log("Orignial Hand: " + this.currentDetail);
                        this.errorCount++;
                    }
                    this.UpdateStatusLabels(this.skippedCount, this.failedCount, this.convertedCount, this.errorCount);
                }
                catch (Exception ex)
                {
                    BovadaHandConverter.Logger.Log("!!!!!ERROR CONVERTING HAND!!!!!");
                    // Unlike ExportHands, this log line leaves out the stack trace.
                    BovadaHandConverter.Logger.Log("Orignial Hand: " + this.currentDetail + ": " + ex.Message);
                    string text2 = "Stuck on line ";
                    int num2 = this.currentLineNumber + 1;
                    BovadaHandConverter.Logger.Log(text2 + num2.ToString() + ": " + this.currentRecordText);
                    BovadaHandConverter.Logger.Log("!!!!!ERROR CONVERTING HAND!!!!!");
                    this.failedCount++;
                    this.UpdateStatusLabels(this.skippedCount, this.failedCount, this.convertedCount, this.errorCount);
                }
                num++;
            }
            List<string[]> list3 = new List<string[]>();
            bool flag = this.IsTournamentType(format);
            bool flag2 = flag && !sourceName.Contains("Expert");
            foreach (string[] array3 in list2)
            {
                try
                {
                    this.RandomizePlayerIds(array3, this.heroNameBox.Text, flag, flag2);
                    // Seat numbers are replaced only for the formats accepted by IsTournamentType.
                    if (flag)
                    {
                        this.ReplaceSeatNumbers(array3);
                    }
                    for (int i2 = 0; i2 < array3.Length; i2++)
                    {
                        // This list has one more marker than the one in ExportHands.
                        if (array3[i2].Contains("catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[WgtRIK53Ie5u7ZxK_4rUh") || array3[i2].Contains("catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[W<!V|/05b2c84c278a10f5366fd1eec54b2e2650c72e1d") || array3[i2].Contains("catufpDpU4\\onQAUZTgyBBkz9=>aaaKJSvFjfylYOfzB6[SzOC2[W<!V|/079b9fd0401a8f78a97aa2d259c6b17d3a9b0772"))
                        {
                            array3[i2] = "1A8W2F4PLM1PWADAYNWLEE2UEJGRZMF3";
                        }
                    }
                }
                catch
                {
                    list3.Add(array3);
                    this.failedCount++;
                    this.convertedCount--;
                    this.UpdateStatusLabels(this.skippedCount, this.failedCount, this.convertedCount, this.errorCount);
                }
            }
            foreach (string[] array4 in from p in list2
            where !list3.Contains(p)
            select p)
            {
                foreach (string text3 in array4)
                {
                    // The sentinel and empty lines are never written.
                    if (!text3.Equals("1A8W2F4PLM1PWADAYNWLEE2UEJGRZMF3") && !(text3 == ""))
                    {
                        streamWriter.WriteLine(text3);
                    }
                }
                // Three blank lines separate consecutive hands in the output file.
                streamWriter.WriteLine("");
                streamWriter.WriteLine("");
                streamWriter.WriteLine("");
            }
            streamWriter.WriteLine("");
            streamWriter.Close();
        }
    }
}
