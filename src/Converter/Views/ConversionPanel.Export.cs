/*
 * Writes converted poker hand histories to a text file. The two export methods split the raw lines
 * into hand blocks and pass each one to ConvertHandHistory. A second pass over the converted hands
 * swaps player names for aliases through RandomizePlayerIds, may renumber seats through
 * RenumberSeats, and marks some lines for removal. Aliases are kept in the parsedHands list and
 * keyed by seat, so they carry over from hand to hand and from one export to the next. The
 * counters go to UpdateStatusCounts after each hand, and a hand that is ignored or fails in either
 * pass is left out of the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using BovadaHandConverter;
namespace Converter.Views
{
    partial class ConversionPanel : UserControl
    {
        /// <summary>
        /// True only for the Sauto and Srush modes. This decides whether seat lines need no tag to
        /// be aliased and whether seats are renumbered.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsExtendedMode(ConversionMode mode)
        {
            return mode == ConversionMode.Sauto || mode == ConversionMode.Srush;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportHands(string[] lines, ConversionMode mode, ActionKind gameType, bool firstFlag, string gameInfo, bool secondFlag,
            int blockSize)
        {
            // The timestamp runs down to the second, so two exports started in the same second get
            // the same path.
            var fileName = $"HandConverter by TORDEZA {DateTime.Now:yyyyMMddHHmmss}";
            var folder = "";
            // Game types other than these four leave the folder empty, so the file goes straight
            // under the output directory.
            if (gameType == ActionKind.Omaha)
            {
                folder = "Omaha";
            }
            else if (gameType == ActionKind.NLHoldem)
            {
                folder = "NL Holdem";
            }
            else if (gameType == ActionKind.Other || gameType == ActionKind.PLOmaha)
            {
                folder = "Other";
            }

            var playerSeats = new Dictionary<string, int>();
            var path = outputDirTextBox.Text + @"\" + folder + @"\" + fileName + @".txt";
            // The game-type folder may not exist yet; StreamWriter would fail to open the file
            // without it.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var writer = new StreamWriter(path);
            // Each block is one hand. Hand numbers below count every block, including ignored and
            // failed ones, starting at 1.
            var blocks = SplitIntoBlocks(lines, blockSize);
            var convertedHands = new List<string[]>();
            skippedCount += blocks.Count;
            var handNumber = 1;
            var heroName = heroNameTextBox.Text;
            foreach (var block in blocks)
            {
                // ConvertHandHistory takes the array by ref and may rewrite or replace it. Cloning
                // keeps the split blocks unchanged.
                var hand = (string[]) block.Clone();
                try
                {
                    // These fields are reset before each hand so the error log shows only this
                    // hand's text, line and message.
                    currentHandText = "";
                    currentLineNumber = 0;
                    lastMessage = "";
                    // The marker string and playerSeats go into the converter unchanged. The same
                    // playerSeats dictionary is shared by every block of this export.
                    if (ConvertHandHistory(ref hand, heroName, handNumber, mode, gameType, "CHANGEMETOHEROCHANGEMETOHERO", firstFlag, gameInfo, playerSeats, secondFlag))
                    {
                        convertedCount++;
                        convertedHands.Add(hand);
                        Logger.Write("================= STATUS: CONVERTED ==================");
                        Logger.Write("Hand:     " + lastMessage);
                    }
                    else
                    {
                        Logger.Write("================= STATUS: IGNORED ==================");
                        Logger.Write("Hand:     " + lastMessage);
                        skippedCount2++;
                    }

                    // Counts are pushed after every hand, so the display moves forward while the
                    // export runs.
                    UpdateStatusCounts(skippedCount, errorCount, convertedCount, skippedCount2);
                }
                catch (Exception ex)
                {
                    Logger.Write("================= STATUS: ERROR - UNABLE TO CONVERT ==================");
                    Logger.Write("Hand:     " + lastMessage + "\r\n" + ex.Message + "\r\n" + ex.StackTrace);
                    // currentLineNumber is zero-based, so one is added to show a one-based line
                    // number.
                    Logger.Write("           Raw " + (currentLineNumber + 1) + "\r\n" + currentHandText);
                    Logger.Write(" ");
                    errorCount++;
                    UpdateStatusCounts(skippedCount, errorCount, convertedCount, skippedCount2);
                }

                handNumber++;
            }

            // A second pass runs only over hands that converted. A failure here moves the hand
            // from the converted count to the error count.
            var failedHands = new List<string[]>();
            var extendedMode = IsExtendedMode(mode);
            // Only in extended mode, and only when the game info lacks "Fixed Limit", are aliases
            // of players who stand up dropped (see keepAliases).
            var notFixedLimit = extendedMode && gameInfo.Contains("Fixed Limit") == false;
            var isFixedLimit = extendedMode && gameInfo.IndexOf("Fixed Limit", StringComparison.OrdinalIgnoreCase) > 0;
            foreach (var hand in convertedHands)
            {
                try
                {
                    RandomizePlayerIds(hand, heroName, extendedMode, notFixedLimit);
                    if (extendedMode | isFixedLimit)
                    {
                        RenumberSeats(hand);
                    }

                    for (var lineIndex = 0; lineIndex < hand.Length; lineIndex++)
                    {
                        // Lines are replaced with a marker rather than removed, so the array keeps
                        // its length and the indexes used elsewhere still hold.
                        if (hand[lineIndex].Contains("AUTOHEROCALLTEMP") || hand[lineIndex].Contains("shows all cards and wins"))
                        {
                            hand[lineIndex] = "REMOVE LINE";
                        }
                    }
                }
                catch
                {
                    failedHands.Add(hand);
                    errorCount++;
                    convertedCount--;
                    UpdateStatusCounts(skippedCount, errorCount, convertedCount, skippedCount2);
                }
            }

            // Arrays compare by reference, so Except removes exactly the instances that failed in
            // the second pass.
            foreach (var hand in convertedHands.Except(failedHands).ToList())
            {
                foreach (var line in hand)
                {
                    // Marker lines and empty lines are skipped. The three blank lines written
                    // after each hand are the only separators in the output.
                    if (line.Equals("REMOVE LINE") == false && line != "")
                    {
                        writer.WriteLine(line);
                    }
                }

                writer.WriteLine("");
                writer.WriteLine("");
                writer.WriteLine("");
            }

            ExportProgress = 0;
            writer.WriteLine("");
            writer.Close();
        }

        /// <summary>
        /// Linear search that returns the first entry whose Seat matches, or null if no entry has
        /// that seat.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Models.ParsedHand FindAliasBySeat(int seat,
            List<Models.ParsedHand> entries)
        {
            foreach (var entry in entries)
            {
                if (entry.Seat == seat)
                {
                    return entry;
                }
            }

            return null;
        }

        /// <summary>
        /// Rewrites the lines in place. Names on seat lines get the alias stored for their seat,
        /// and later lines have those names replaced. Names are only recorded from seat lines that
        /// come before the lines that use them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RandomizePlayerIds(string[] lines, string heroName, bool extendedMode, bool keepAliases)
        {
            var playerSeats = new Dictionary<string, int>();
            var removedAliases = new List<Models.ParsedHand>();
            // When the setting is off the hand is left as is. The caller still renumbers seats and
            // strips marker lines.
            if (BovadaHandConverter.Settings.GetInstance().randomizePlayerID == false)
            {
                return;
            }

            for (var index = 0; index < lines.Length; index++)
            {
                if (lines[index].StartsWith("Poker Hand #"))
                {
                    // The hand's header line names no player, so it is passed over.
                    continue;
                }

                // Outside extended mode, only seat lines tagged " (artificial player)" match. The
                // name group is greedy and runs up to the last " (digits)".
                var pattern = @"Seat (\d{1,2}): (.*)?" + (extendedMode ? "" : @" \(artificial player\)") + @" \((\d{1,})\)";
                var match = Regex.Match(lines[index], pattern);
                if (match.Success)
                {
                    var name = match.Groups[2].Value;
                    var seat = int.Parse(match.Groups[1].Value);
                    // The hero's own name is never aliased.
                    if (name.Equals(heroName) == false)
                    {
                        // An alias is tied to a seat, not a name. A new player in a seat that
                        // already has an alias takes over that alias.
                        var alias = FindAliasBySeat(seat, parsedHands);
                        // Add throws if a name appears on two seat lines. The exception reaches
                        // the caller's catch, which counts the hand as an error.
                        playerSeats.Add(name, seat);
                        if (alias == null)
                        {
                            alias = new Models.ParsedHand();
                            alias.PlayerName = name;
                            alias.Seat = seat;
                            // The alias is a fixed prefix, a number from 1111111 to 9999998 (the
                            // upper bound of Next is exclusive), and two letters from A to Z (65
                            // is 'A'), for example ...4821937QK.
                            alias.Alias = "HugeFuzz" + random.Next(1111111, 9999999);
                            var first = (char) (65 + random.Next(0, 26));
                            var second = (char) (65 + random.Next(0, 26));
                            alias.Alias += first.ToString() + second;
                            parsedHands.Add(alias);
                        }
                        else
                        {
                            alias.PlayerName = name;
                        }

                        // Replace changes every occurrence of the name in the seat line, not only
                        // the name field.
                        lines[index] = lines[index].Replace(alias.PlayerName, alias.Alias);
                    }
                }
                else
                {
                    var standUpPattern =
                        @"(.*) stands up and re\-enters the game with (\$[0-9]+.[0-9]+|â‚¬[0-9]+.[0-9]+|CHF[0-9]+.[0-9]+) in chips";
                    var standUpMatch = Regex.Match(lines[index], standUpPattern);
                    if (standUpMatch.Success)
                    {
                        // With keepAliases true, the player's alias stays in parsedHands and the
                        // seat keeps it in later hands.
                        if (!keepAliases)
                        {
                            foreach (var entry in parsedHands)
                            {
                                if (entry.PlayerName.Equals(standUpMatch.Groups[1].Value))
                                {
                                    // Removal is deferred until after the loop. The first entry
                                    // with this name is queued, and the break stops the search
                                    // there.
                                    removedAliases.Add(entry);
                                    break;
                                }

                            }
                        }

                        lines[index] = "REMOVE LINE";
                    }

                    // Longest names go first. Given "Bob" and "Bobby", the line "Bobby raises"
                    // gets Bobby's alias instead of having only "Bob" replaced inside it.
                    playerSeats = playerSeats.OrderByDescending(k => k.Key.Length)
                        .ToDictionary(k => k.Key, v => v.Value);
                    foreach (var pair in playerSeats)
                    {
                        // Only the first name found in a line is replaced, so a line naming two
                        // recorded players keeps the second name.
                        if (lines[index].Contains(pair.Key))
                        {
                            lines[index] = lines[index].Replace(pair.Key, FindAliasBySeat(pair.Value, parsedHands).Alias);
                            break;
                        }
                    }
                }
            }

            foreach (var entry in removedAliases)
            {
                parsedHands.Remove(entry);
            }
        }

        /// <summary>
        /// Works like ExportHands but writes under a fixed tournaments subfolder and passes a
        /// different marker string. It logs no stack trace and renumbers seats only in extended
        /// mode. It also drops lines saying a player was removed from the game.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportHandsWithHero(string[] lines, ConversionMode mode, ActionKind gameType, bool firstFlag, string gameInfo, bool secondFlag,
            int blockSize)
        {
            // Same timestamped name as ExportHands, with the folder below set by game type.
            var fileName = string.Format("HandConverter by TORDEZA {0:yyyyMMddHHmmss}", DateTime.Now);
            var heroName = heroNameTextBox.Text;
            var folder = "";
            if (gameType == ActionKind.Omaha)
            {
                folder = "Omaha";
            }
            else if (gameType == ActionKind.NLHoldem)
            {
                folder = "NL Holdem";
            }
            else if (gameType == ActionKind.Other || gameType == ActionKind.PLOmaha)
            {
                folder = "Other";
            }

            var playerSeats = new Dictionary<string, int>();
            // Game types with no folder leave an empty path segment between the tournaments folder
            // and the file name.
            var path = outputDirTextBox.Text + @"\BovadaTournaments\" + folder + @"\" + fileName + @".txt";
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var writer = new StreamWriter(path);
            var blocks = SplitIntoBlocks(lines, blockSize);
            var convertedHands = new List<string[]>();
            skippedCount += blocks.Count;
            var handNumber = 1;
            foreach (var block in blocks)
            {
                // The copy guards the split blocks against the by-ref rewrite in
                // ConvertHandHistory.
                var hand = (string[]) block.Clone();
                try
                {
                    currentHandText = "";
                    currentLineNumber = 0;
                    lastMessage = "";
                    // A different marker string from ExportHands; the converter decides how it is
                    // used.
                    if (ConvertHandHistory(ref hand, heroName, handNumber, mode, gameType, "PLACEHEROHERE", firstFlag, gameInfo, playerSeats, secondFlag))
                    {
                        Logger.Write("================= STATUS: CONVERTED ==================");
                        Logger.Write("Hand:     " + lastMessage);
                        convertedCount++;
                        convertedHands.Add(hand);
                    }
                    else
                    {
                        Logger.Write("================= STATUS: IGNORED ==================");
                        Logger.Write("Hand:     " + lastMessage);
                        skippedCount2++;
                    }

                    UpdateStatusCounts(skippedCount, errorCount, convertedCount, skippedCount2);
                }
                catch (Exception ex)
                {
                    Logger.Write("================= STATUS: ERROR - UNABLE TO CONVERT ==================");
                    Logger.Write("Hand:     " + lastMessage + "\r\n" + ex.Message);
                    Logger.Write("           Raw " + (currentLineNumber + 1) + "\r\n" + currentHandText);
                    Logger.Write(" ");
                    errorCount++;
                    UpdateStatusCounts(skippedCount, errorCount, convertedCount, skippedCount2);
                }

                handNumber++;
            }

            var failedHands = new List<string[]>();
            var extendedMode = IsExtendedMode(mode);
            // Passed as keepAliases, so players who stand up in a non-fixed-limit extended game
            // lose their aliases.
            var notFixedLimit = extendedMode && gameInfo.Contains("Fixed Limit") == false;
            foreach (var hand in convertedHands)
            {
                try
                {
                    RandomizePlayerIds(hand, heroNameTextBox.Text, extendedMode, notFixedLimit);
                    if (extendedMode)
                    {
                        RenumberSeats(hand);
                    }

                    // Besides the markers removed in ExportHands, "removed from the game" lines
                    // are dropped here.
                    for (var lineIndex = 0; lineIndex < hand.Length; lineIndex++)
                    {
                        if (hand[lineIndex].Contains("AUTOHEROCALLTEMP") || hand[lineIndex].Contains("shows all cards and wins") ||
                            hand[lineIndex].Contains("removed from the game"))
                        {
                            hand[lineIndex] = "REMOVE LINE";
                        }
                    }
                }
                catch
                {
                    failedHands.Add(hand);
                    errorCount++;
                    convertedCount--;
                    UpdateStatusCounts(skippedCount, errorCount, convertedCount, skippedCount2);
                }
            }

            // Only hands that came through both passes are written, in conversion order.
            foreach (var hand in convertedHands.Except(failedHands).ToList())
            {
                foreach (var line in hand)
                {
                    if (line.Equals("REMOVE LINE") == false && line != "")
                    {
                        writer.WriteLine(line);
                    }
                }

                writer.WriteLine("");
                writer.WriteLine("");
                writer.WriteLine("");
            }

            writer.WriteLine("");
            writer.Close();
        }

        /// <summary>
        /// Reads seat numbers from the run of lines that starts at the first line containing "Hand
        /// #" and stops before a line starting with "```". It checks whether any seat is above 10
        /// or whether the numbers go down. If so, it maps each seat to a new number and rewrites
        /// the seat lines and the hand header.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RenumberSeats(string[] lines)
        {
            var seatLines = lines.SkipWhile(k => k.Contains("Hand #") == false)
                .TakeWhile(k => k.StartsWith("```") == false).ToArray();
            var seats = new List<int>();
            var needsRenumber = false;
            // parseSeat reads the second space-separated word from its sixth character on.
            // parseHandSeat reads it from its third character on. A line that does not fit throws,
            // and the caller counts the hand as failed.
            Func<string, int> parseSeat = l => int.Parse(l.Split(' ')[1].Substring(5));
            Func<string, int> parseHandSeat = l => int.Parse(l.Split(' ')[1].Substring(2));
            for (var index = 0; index < seatLines.Length; index++)
            {
                var seat = parseSeat(seatLines[index]);
                // For example, seats 1, 3, 12 trigger renumbering because 12 > 10. Seats 1, 5, 3
                // trigger it because 5 > 3.
                if (seat > 10 || (index > 0 && seats[index - 1] > seat))
                {
                    needsRenumber = true;
                }

                seats.Add(seat);
            }

            if (needsRenumber)
            {
                // The first seat becomes seat - 1 and the last becomes seat + 4. A seat lower than
                // the one before it becomes the highest other seat, and any other seat takes the
                // previous seat's number. For seats 3, 5, 12 this gives 3→2, 5→3, 12→16.
                // ToDictionary throws if a seat number repeats.
                var replacements = seats.Select((k, l) => new
                {
                    Seat = k,
                    Position = l
                }).Select(k => new
                {
                    Entry = k,
                    Previous = k.Position - 1 >= 0 ? seats[k.Position - 1] : 0
                }).Select(k => new
                {
                    Entry = k,
                    Next = k.Entry.Position + 1 >= seats.Count ? 0 : seats[k.Entry.Position + 1]
                }).Select(k => new
                {
                    ToReplaceSeat = k.Entry.Entry.Seat,
                    Option = k.Entry.Previous == 0 ? 1 : k.Next == 0 ? 2 : k.Entry.Previous > k.Entry.Entry.Seat ? 3 : k.Next / k.Entry.Entry.Seat > 2 ? 4 : 5,
                    ReplaceWithSeat = k.Entry.Previous == 0 ? k.Entry.Entry.Seat - 1 : k.Next == 0 ? k.Entry.Entry.Seat + 4 : k.Entry.Previous > k.Entry.Entry.Seat ? seats.Except(new [] {k.Entry.Entry.Seat}).Max() : k.Entry.Previous
                }).ToDictionary(k => k.ToReplaceSeat, v => v);
                // If any line starts "Seat 9:", the header line is left untouched and only seat
                // lines are rewritten.
                var hasSeatNine = lines.Any(k => k.StartsWith("Seat 9:"));
                for (var index = 0; index < lines.Length; index++)
                {
                    var isSeatLine = lines[index].StartsWith("Seat ");
                    var isHandLine = lines[index].StartsWith("Poker Hand #");
                    if (isSeatLine || isHandLine)
                    {
                        if (isHandLine == false || hasSeatNine != true)
                        {
                            var format = isSeatLine ? "Seat {0}: " : "#{0}";
                            var key = isSeatLine ? parseSeat(lines[index]) : parseHandSeat(lines[index]);
                            // The mapping is looked up by the number parsed from the line. A
                            // number with no entry throws KeyNotFoundException.
                            var oldText = string.Format(format, replacements[key].ToReplaceSeat);
                            var newText = string.Format(format, replacements[key].ReplaceWithSeat);
                            // Replace changes every match of "Seat n: " or "#n" in the line, not
                            // only the first.
                            lines[index] = lines[index].Replace(oldText, newText);
                        }
                    }
                }
            }
        }
    }
}
