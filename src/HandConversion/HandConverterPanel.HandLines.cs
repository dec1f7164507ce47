/*
 * Reads poker hand-history text held as arrays of lines, in which sections are marked by lines
 * such as "*** SHOWDOWN ***" and "*** SUMMARY ***". SplitIntoBlocks cuts raw lines into per-hand
 * blocks and drops some of them. HasFollowingLine, IsSingleSeatSection and TryGetSeatTotal each
 * scan one block for a showdown pattern. ProcessReport rebuilds a report whose last non-blank line
 * is the summary marker, adding pot and per-seat summary lines, and uses TryParseSeatLine and
 * ContainsText for its line tests. None of the shown methods shares any field, so each works only
 * on the arguments it is given.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ConversionUtilities;
using IncreaseActions;

namespace HandConversion
{
    internal partial class HandConverterPanel : UserControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertSummaryEntries(List<string> lines, Dictionary<string, bool> seats, NameValueCollection labels)
        {
            // The new entries go just before the first line starting with "Seat ". If no such line
            // exists, the list is left unchanged.
            int index = lines.FindIndex(line => line.StartsWith("Seat "));
            if (index < 0)
            {
                return;
            }
            List<string> entries = new List<string>();
            // Only seats whose flag is true produce an entry, in the dictionary's enumeration
            // order. A name missing from labels yields a null label, which concatenates as empty
            // text.
            foreach (string name in seats.Where(pair => pair.Value).Select(pair => pair.Key))
            {
                entries.Add(name + " [" + labels[name]);
            }
            lines.InsertRange(index, entries);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ProcessReport(ref string[] lines)
        {
            // This walks back to the last non-blank line. The report is rewritten only when that
            // line is the summary marker, compared case-insensitively. Any other final line leaves
            // the array untouched.
            for (int index = lines.Length - 1; index > 0; index--)
            {
                if (!String.IsNullOrWhiteSpace(lines[index]))
                {
                    if (lines[index].Equals("*** SUMMARY ***", StringComparison.OrdinalIgnoreCase))
                    {
                        break;
                    }
                    return;
                }
            }
            List<string> output = new List<string>();
            Dictionary<string, SeatRecord> seats = new Dictionary<string, SeatRecord>();
            decimal pot = default(decimal);
            string uncalled = String.Empty;
            // Increase keywords come before decrease keywords. The first keyword found on a line
            // therefore decides whether its amount adds to or subtracts from the pot.
            IncreaseActionPair<bool, string>[] actions = IncreaseKeywords.Select(word => new IncreaseActionPair<bool, string>(true, word))
                .Concat(DecreaseKeywords.Select(word => new IncreaseActionPair<bool, string>(false, word)))
                .ToArray();
            foreach (string line in lines)
            {
                // Every input line is copied first, so lines generated at the summary marker
                // follow the marker line itself.
                output.Add(line);
                string text = line.Replace("Dealt to Hero", String.Empty);
                string player;
                // For "Seat 3: Alice (1500 in chips)" the colon is at 6, so the seat is
                // Substring(4, 2) = "3" and the label is the text between the colon and "(",
                // giving "Alice".
                if (text.StartsWith("Seat ", StringComparison.OrdinalIgnoreCase))
                {
                    int colon = text.IndexOf(":", StringComparison.OrdinalIgnoreCase);
                    if (colon >= 0)
                    {
                        int open = text.IndexOf("(", StringComparison.OrdinalIgnoreCase);
                        SeatRecord record = new SeatRecord
                        {
                            Seat = text.Substring(4, colon - 4).Trim()
                        };
                        record.SetLabel(text.Substring(colon + 1, open - colon - 1).Trim());
                        SeatRecord seatRecord = record;
                        // Seats are keyed by label. Dictionary.Add throws ArgumentException if two
                        // seat lines carry the same label.
                        seats.Add(seatRecord.GetLabel(), seatRecord);
                    }
                }
                else
                {
                    if (text.StartsWith("Uncalled", StringComparison.Ordinal))
                    {
                        int uncalledStart = text.IndexOf("(", StringComparison.OrdinalIgnoreCase);
                        if (uncalledStart > 0)
                        {
                            // "Uncalled bet (20) returned to Bob" keeps the text from the first
                            // "(" and strips the parentheses, giving "20 returned to Bob". The
                            // continue skips every later test for this line, which is already in
                            // the output.
                            uncalled = text.Substring(uncalledStart).Replace("(", String.Empty).Replace(")", String.Empty);
                            continue;
                        }
                    }
                    if (ContainsText(text, "*** SUMMARY ***"))
                    {
                        // The total is formatted with the current culture's currency format.
                        output.Add($"Total pot {pot:C}");
                        if (!String.IsNullOrEmpty(uncalled))
                        {
                            output.Add("Main pot " + uncalled + ")");
                        }
                        // A seat that already has a section, such as one set by an all-in line, is
                        // written as is. Other seats get a section built now from their won flag,
                        // note, holder and cards, and that section is also stored back on the
                        // seat.
                        foreach (SeatRecord seat in seats.Values)
                        {
                            if (!String.IsNullOrEmpty(seat.GetSection()))
                            {
                                output.Add(seat.GetSection());
                            }
                            else
                            {
                                if (seat.GetWon())
                                {
                                    // When the note is "h" the result is just "won". Any other
                                    // note gives "chopped and won" followed directly by the holder
                                    // text.
                                    string result = seat.GetNote().Equals("h") ? "won" : "chopped and won" + seat.GetHolder();
                                    seat.SetSection($"Seat {seat.Seat}: {seat.GetLabel()} ({seat.GetWinnings():C}) {result}");
                                }
                                else
                                {
                                    // The note "oth" gives "shows". Any other note gives "mucks"
                                    // followed directly by the holder text, and the cards are
                                    // appended after a space.
                                    string result = seat.GetNote().Equals("oth") ? "shows" : "mucks" + seat.GetHolder();
                                    seat.SetSection("Seat " + seat.Seat + ": " + seat.GetLabel() + " " + result + " " + seat.GetCards());
                                }
                                output.Add(seat.GetSection());
                            }
                        }
                    }
                    // Lines starting with "Seat " never match here, so summary seat lines do not
                    // feed the action parsing. The player name must already be a key in seats, or
                    // the indexer throws KeyNotFoundException.
                    if (TryParseSeatLine(text, out player))
                    {
                        if (ContainsText(text, "peed (Omaha)"))
                        {
                            int cardsStart = text.IndexOf("(", StringComparison.OrdinalIgnoreCase);
                            // The cards keep their surrounding parentheses, taken from the first
                            // "(" to the end of the line.
                            string cards = text.Substring(cardsStart).Trim();
                            seats[player].SetCards(cards);
                        }
                        else
                        {
                            if (ContainsText(text, " and is all-In"))
                            {
                                SeatRecord allInSeat = seats[player];
                                allInSeat.SetSection($"Seat {allInSeat.Seat}: {player} is all-in");
                            }
                            else
                            {
                                foreach (IncreaseActionPair<bool, string> action in actions)
                                {
                                    // The position must be above zero, so a keyword at the very
                                    // start of the line is ignored. With a keyword such as "bets",
                                    // "Bob: bets 25 more" skips the keyword and one character,
                                    // which leaves "25 more". That text is then cut at the first
                                    // space to "25".
                                    int position = text.LastIndexOf(action.Action, StringComparison.OrdinalIgnoreCase);
                                    if (position > 0)
                                    {
                                        string amountText = text.Substring(position + action.Action.Length + 1).Trim();
                                        int space = amountText.IndexOf(' ');
                                        if (space > 0)
                                        {
                                            amountText = amountText.Substring(0, space).Trim();
                                        }
                                        decimal amount = TextHelpers.ParseMoney(amountText);
                                        if (action.Increase)
                                        {
                                            pot += amount;
                                            break;
                                        }
                                        pot -= amount;
                                        break;
                                    }
                                }
                                // Every matching keyword is applied in turn, so when several
                                // match, the last one in CounterKeywords sets the note. The holder
                                // is whatever sits inside the last "(" on the line.
                                foreach (string keyword in CounterKeywords)
                                {
                                    if (ContainsText(text, keyword))
                                    {
                                        int holderStart = text.LastIndexOf("(");
                                        if (holderStart > 0)
                                        {
                                            string holder = text.Substring(holderStart).Trim('(', ')', ' ');
                                            seats[player].SetHolder(holder);
                                            seats[player].SetNote(keyword);
                                        }
                                    }
                                }
                                if (ContainsText(text, "won ("))
                                {
                                    int wonIndex = text.IndexOf("won (", StringComparison.OrdinalIgnoreCase);
                                    if (wonIndex > 0)
                                    {
                                        // The offset skips "won (" plus one more character. For
                                        // "Bob: won ($12.50)" that leaves "12.50)" to be parsed.
                                        string wonText = text.Substring(wonIndex + "won (".Length + 1).Trim();
                                        SeatRecord winner = seats[player];
                                        // Wins accumulate, so a player winning several pots ends
                                        // with their sum as the winnings.
                                        winner.SetWinnings(winner.GetWinnings() + TextHelpers.ParseMoney(wonText));
                                        seats[player].SetWon(true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The caller's array is replaced through the ref parameter only on this path.
            lines = output.ToArray();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool TryParseSeatLine(string line, out string player)
        {
            player = string.Empty;
            int colon = line.IndexOf(":", StringComparison.OrdinalIgnoreCase);
            // Seat lines and lines with no colon are rejected. Otherwise the player is the trimmed
            // text before the first colon, so "Bob: folds" gives "Bob".
            if (line.StartsWith("Seat ", StringComparison.OrdinalIgnoreCase) || colon == -1)
            {
                return false;
            }
            player = line.Substring(0, colon).Trim();
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasFollowingLine(string[] lines, string player)
        {
            bool afterShowdown = false;
            // The showdown flag is set after the match test, so only lines below the showdown
            // marker can count. Lines saying "did not", "All-in" or "is all-In" (all
            // case-insensitive) are excluded.
            for (int index = 0; index < lines.Length; index++)
            {
                string line = lines[index];
                if (afterShowdown && line.StartsWith(player + ": ") && !ContainsText(line, "did not") && !ContainsText(line, "All-in") && !ContainsText(line, "is all-In"))
                {
                    return true;
                }
                if (line.StartsWith("*** SHOWDOWN ***"))
                {
                    afterShowdown = true;
                }
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsSingleSeatSection(string[] lines, NameValueCollection players, string heroName)
        {
            List<string> remaining = new List<string>();
            bool showdown = false;
            bool multiple = false;
            // The method returns true only when no hole-cards, first-roll or first-flop marker
            // appears before the summary, and no pot or "Player shows" line follows the showdown.
            // In addition, removing every player who shows after the showdown must leave exactly
            // one name, and that name must be "Hero" or heroName.
            foreach (string key in players.Keys)
            {
                remaining.Add(key);
            }
            foreach (string line in lines)
            {
                if (line.Equals("*** SHOWDOWN ***"))
                {
                    showdown = true;
                }
                // Any of these markers ends the scan at once and forces a false result.
                if (line.StartsWith("*** HOLE CARDS ***") || line.StartsWith("*** FIRST ROLL ***") || line.StartsWith("*** FIRST FLOP ***"))
                {
                    multiple = true;
                    break;
                }
                if (line.StartsWith("*** SUMMARY ***"))
                {
                    break;
                }
                if (showdown)
                {
                    if (line.Contains("Main pot") || line.Contains("Side pot") || line.Contains("Player shows"))
                    {
                        multiple = true;
                        break;
                    }
                }
                if (showdown && line.Contains(" shows"))
                {
                    string name = line.Substring(0, line.IndexOf(": ")).Trim();
                    remaining.Remove(name);
                }
            }
            if (!multiple && remaining.Count == 1)
            {
                if (remaining[0].Equals("Hero") || remaining[0].Equals(heroName))
                {
                    return true;
                }
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool TryGetSeatTotal(string[] lines, out string player, out decimal total)
        {
            player = null;
            total = default(decimal);
            bool inShowdown = false;
            bool onlyWinners = true;
            bool found = false;
            string winnerLine = string.Empty;
            bool hasBonuses = false;
            string amountText;
            for (int index = 0; index < lines.Length; index++)
            {
                string line = lines[index];
                // A showdown section runs until an "Uncalled" line. Each new showdown marker
                // resets onlyWinners for that section.
                if (line.Contains("*** SHOWDOWN ***"))
                {
                    inShowdown = true;
                    onlyWinners = true;
                }
                else if (inShowdown && line.StartsWith("Uncalled"))
                {
                    inShowdown = false;
                }
                // A line containing " bonuses " anywhere in the block makes the method return
                // false.
                if (line.IndexOf(" bonuses ", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    hasBonuses = true;
                }
                if (inShowdown)
                {
                    // A qualifying winner line contains " won " and "(Bounty: ". Any other colon
                    // line in the section that is not a " shows" line clears onlyWinners. After
                    // that, later winner lines are no longer recorded, though earlier ones stay.
                    if (onlyWinners && line.Contains(" won ") && line.Contains("(Bounty: "))
                    {
                        winnerLine = line;
                        found = true;
                    }
                    else if (line.Contains(":") && !line.Contains(" shows"))
                    {
                        onlyWinners = false;
                    }
                }
            }
            // Success needs no bonuses line, a showdown section holding only winner and show
            // lines, and at least one winner line. When there are several, the last recorded one
            // is used.
            if (hasBonuses || !onlyWinners || !found || String.IsNullOrEmpty(winnerLine))
            {
                return false;
            }
            // The amount is taken from between "Main pot" and " (", and the player from the text
            // before ": ". Either one coming back empty makes the method fail.
            amountText = TextHelpers.Between(winnerLine, "Main pot", " (", false, false, StringComparison.Ordinal, false);
            player = TextHelpers.Between(winnerLine, "", ": ", false, false, StringComparison.Ordinal, false);
            if (String.IsNullOrEmpty(amountText) || String.IsNullOrEmpty(player))
            {
                return false;
            }
            total = TextHelpers.ParseMoney(amountText);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ContainsText(string text, string value)
        {
            // Matching is case-insensitive. A null or empty text or value never matches.
            return !String.IsNullOrEmpty(text) && !String.IsNullOrEmpty(value) && text.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasInlineMarker(string line)
        {
            // The marker must appear after the first character. A line starting with "Tournament
            // #" does not count.
            return line.IndexOf("Tournament #", StringComparison.OrdinalIgnoreCase) > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string[]> SplitIntoBlocks(string[] lines, int limit)
        {
            List<string[]> blocks = new List<string[]>();
            List<string> block = new List<string>();
            block.Add("");
            block.Add("");
            block.Add("");
            int blankCount = 0;
            bool skipBlock = false;
            bool tournament = false;
            string previous = null;
            bool allBlank;
            foreach (string line in lines)
            {
                // A line equal to the one just before it is dropped entirely, unless that earlier
                // line was blank. This way repeated lines vanish, but a second blank still reaches
                // the block-end test.
                if (previous == null || previous.Equals("") || !previous.Equals(line))
                {
                    previous = line;
                    // Once a line with an inline tournament marker is seen, tournament stays true
                    // for every later line. This stops all further skip marking.
                    if (HasInlineMarker(line))
                    {
                        tournament = true;
                    }
                    // Two blanks in a row end a block. A single blank is swallowed, not copied,
                    // and the next non-blank line clears its count.
                    if (line == "" && blankCount < 1)
                    {
                        blankCount++;
                    }
                    else if (line == "" && blankCount == 1)
                    {
                        blankCount = 0;
                        // Each emitted block is three empty strings, its copied lines, then two
                        // empty strings.
                        block.Add("");
                        block.Add("");
                        // A block marked for skipping is still kept if it has a non-blank line
                        // after a "*** SUMMARY ***" line.
                        if (skipBlock)
                        {
                            skipBlock = !HasContentAfterHeader(block.ToArray());
                        }
                        if (!skipBlock)
                        {
                            blocks.Add(block.ToArray());
                        }
                        skipBlock = false;
                        block.Clear();
                        block.Add("");
                        block.Add("");
                        block.Add("");
                    }
                    else
                    {
                        blankCount = 0;
                        block.Add(line);
                    }
                    // A "Hand #" line that also mentions "Tournament #", "in hand #" or "in
                    // another hand #" (the last two case-insensitive) marks the current block for
                    // skipping. The test runs after the line is stored, so it applies to the block
                    // the line ended up in.
                    if (!tournament && line.Contains("Hand #"))
                    {
                        if (line.Contains("Tournament #") || line.ToLower().Contains("in hand #") || line.ToLower().Contains("in another hand #"))
                        {
                            skipBlock = true;
                        }
                    }
                }
            }
            // The final block is closed the same way even without a trailing double blank. It is
            // dropped if it is entirely blank or still marked for skipping.
            block.Add("");
            block.Add("");
            allBlank = true;
            foreach (string entry in block)
            {
                if (!entry.Trim().Equals(""))
                {
                    allBlank = false;
                    break;
                }
            }
            if (skipBlock)
            {
                skipBlock = !HasContentAfterHeader(block.ToArray());
            }
            if (!allBlank && !skipBlock)
            {
                blocks.Add(block.ToArray());
            }
            return blocks;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasContentAfterHeader(string[] lines)
        {
            bool afterHeader = false;
            foreach (string line in lines)
            {
                // The non-blank test runs before the marker test, so the summary line itself never
                // counts as content after the header.
                if (!String.IsNullOrEmpty(line.Trim()))
                {
                    if (afterHeader)
                    {
                        return true;
                    }
                }
                if (line.StartsWith("*** SUMMARY ***"))
                {
                    afterHeader = true;
                }
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string LookupLabel(string code)
        {
            // Matching is exact and case-sensitive. Any code not listed returns an empty string.
            switch (code)
            {
                case "6max-NL":
                    return "Six Max (No Limit)";
                case "6max-Omaha":
                    return "Six Max Omaha";
                case "HU-NL":
                    return "Heads Up No limit";
                case "HU-Omaha":
                    return "Omaha Heads Up";
                case "6max-MTT":
                    return "MTT - Six Max";
                case "6max-SNG":
                    return "STT - Six Max";
                case "HU-SNG":
                    return "HU - STT";
                case "HU-MTT-Freeroll":
                    return "MTT Freeroll Heads Up";
                case "6max-MTT-Freeroll":
                    return "MTT Freeroll Six Max";
                case "Knockout":
                    return "Knockout";
                case "KN-FreeRoll":
                    return "KO Freeroll";
                case "Speed":
                    return "Speed";
                case "Jackpot":
                    return "Jackpot";
            }
            return "";
        }
    }
}
