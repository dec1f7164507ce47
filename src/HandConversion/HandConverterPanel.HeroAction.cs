/*
 * Turns a hand history, held as an array of text lines, into short readable strings and checks.
 * ExtractPriceLine walks the betting lines that follow a given action line. It tracks the largest
 * bet on each street and any all-in amount, then writes a Check, Call or Fold line with the
 * amounts. The boolean helpers check the lines for Hero betting text, seat entries and betting
 * verbs. GetBestRowIndex takes a number from a bracketed marker line, or otherwise picks the seat
 * whose text ClassifyHeader scores highest. BuildFormulaText maps a key to a fixed sentence built
 * from LookupLabel results.
 */
#pragma warning disable
namespace HandConversion
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Drawing2D;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    internal partial class HandConverterPanel : UserControl
    {
        /// <summary>
        /// Compares the key to nine fixed keys without regard to case, since each comparison goes
        /// through ToUpper, and fills a sentence with LookupLabel of the first part and, for some
        /// keys, of the last or second-to-last part. The key must not be null and parts must have
        /// at least one element; with a single part, the first and last parts are the same element.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildFormulaText(string key, string[] parts) {
            if (key.ToUpper() == "TITLE")
            {
                return "All Time High Tournament Top 15 Awards Ceremony starting soon " + this.LookupLabel(parts[0]) + "!";
            }
            if (key.ToUpper() == "PLAYER")
            {
                return "Registering for this " + this.LookupLabel(parts[0]) + "  Tournament!";
            }
            if (key.ToUpper() == "WINNER")
            {
                // Reads parts[parts.Length - 2], so this key needs at least two parts; with only
                // one part the index is -1 and the lookup throws.
                return "Congratulations " + this.LookupLabel(parts[0]) + "!!! You won the " + this.LookupLabel(parts[parts.Length - 2]) + "  Tournament!";
            }
            if (key.ToUpper() == "FEATURED")
            {
                return "This is our " + this.LookupLabel(parts[0]) + "  Tournament!";
            }
            if (key.ToUpper() == "VIDEO")
            {
                return "Rob's " + this.LookupLabel(parts[parts.Length - 1]) + " to " + this.LookupLabel(parts[0]) + "!";
            }
            if (key.ToUpper() == "TOP")
            {
                return "Top " + this.LookupLabel(parts[0]) + "  Leaderboard";
            }
            if (key.ToUpper() == "WINNERS")
            {
                return "Congratulations " + this.LookupLabel(parts[0]) + " " + this.LookupLabel(parts[parts.Length - 1]) + "  Tournament!";
            }
            if (key.ToUpper() == "SPONSORFEATURE")
            {
                return "This is the " + this.LookupLabel(parts[0]) + "  Tournament!";
            }
            if (key.ToUpper() == "CHAMPIONS")
            {
                return "Live " + this.LookupLabel(parts[parts.Length - 1]) + " to " + this.LookupLabel(parts[0]) + "!";
            }
            // Any key that is not in the list gives an empty string instead of an exception.
            return "";
        }
        /// <summary>
        /// Describes the hero's price as one line of text. It tracks highestBet, the largest bet on
        /// the current street, and heroAmount, the all-in amount. For tournament formats it also
        /// keeps stackText and amountText, the raw matched amount strings. It then picks Check,
        /// Call or Fold and formats that choice. checkToFold is set to true only on the two early
        /// Check returns in the all-in fallback.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ExtractPriceLine(string[] lines, int heroIndex, string actionLine, string playerName, string blindName, HandConverterPanel.ExtractKind kind, HandConverterPanel.GameFormat format, double reference, double limit, bool option, bool canCheck, bool postedDeadBlind, bool facingRaise, out bool checkToFold) {
            bool isTournament = this.IsTournamentType(format);
            string result = "";
            string action = "";
            double highestBet = 0.0;
            checkToFold = false;
            double heroAmount = 0.0;
            bool tracking = false;
            string stackText = "";
            string amountText = "";
            // The scan skips the first four lines and the last line, and it ignores any line that
            // contains "Hero Call".
            for (int index = 4; index < lines.Length - 1; index += 1)
            {
                if (!ContainsText(lines[index], "Hero Call"))
                {
                    if (lines[index].StartsWith("*** "))
                    {
                        // Each street line resets highestBet, so it holds the largest amount
                        // seen on the street since then.
                        highestBet = 0.0;
                    }
                    // The non-short-circuit '|' still gives the usual OR result. Once actionLine
                    // has been seen, tracking stays true, so every later line is also examined. An
                    // empty actionLine only matches empty lines.
                    if (lines[index] == actionLine | tracking)
                    {
                        // All-in lines before heroIndex count as opponents' bets. They raise
                        // highestBet and overwrite both amount strings.
                        if (lines[index].Contains("All-in") && index < heroIndex)
                        {
                            if (lines[index].Contains(" to "))
                            {
                                // In cash format the amount must sit between '$' signs, while
                                // tournament amounts are bare digits. The digits and thousands
                                // commas are captured up to the first period.
                                Match allInMatch = Regex.Match(lines[index], (isTournament ? "" : "\\$") + "(?<Amount>([\\d,]+))" + (isTournament ? "" : "\\$") + ".*all-?in", RegexOptions.IgnoreCase);
                                double allInAmount = double.Parse(allInMatch.Groups["Amount"].Value);
                                if (highestBet < allInAmount)
                                {
                                    highestBet = allInAmount;
                                }
                                stackText = allInMatch.Groups["Amount"].Value;
                                amountText = allInMatch.Groups["Amount"].Value;
                            }
                            else
                            {
                                // Without " to ", the amount after "raises ... to" may contain
                                // spaces. Everything except digits and periods is removed before
                                // parsing, so "1, 200" becomes 1200.
                                Match raiseMatch = Regex.Match(lines[index], "raises.*?to.*?" + (isTournament ? "" : "\\$") + "(?<Amount>([\\d, ]+))", RegexOptions.IgnoreCase);
                                double raiseAmount = double.Parse(Regex.Replace(raiseMatch.Groups["Amount"].Value, "[^0-9.]", ""));
                                if (highestBet < raiseAmount)
                                {
                                    highestBet = raiseAmount;
                                }
                                stackText = raiseMatch.Groups["Amount"].Value;
                                amountText = raiseMatch.Groups["Amount"].Value;
                            }
                        }
                        else
                        {
                            // This branch covers lines at or after heroIndex and lines without
                            // "All-in". A line that has only the spaced form "All in" matches
                            // neither inner branch and changes nothing.
                            if (!lines[index].Contains("All-in") && !lines[index].Contains("All in"))
                            {
                                if (lines[index].Contains(",") || lines[index].Contains("bets") || lines[index].Contains("Bets ") || lines[index].Contains("Calls "))
                                {
                                    // "All-in" has already been ruled out here, so this case only
                                    // catches other letter cases of that phrase, such as a
                                    // lowercase "and is all-in".
                                    if (lines[index].ToUpper().Contains("AND IS ALL-IN"))
                                    {
                                        Match betMatch = Regex.Match(lines[index], "raises.*?to.*?" + (isTournament ? "" : "\\$") + "(?<Amount>([\\d,]+))" + (isTournament ? "" : "\\$") + ".*all-?in", RegexOptions.IgnoreCase);
                                        double betAmount = double.Parse(betMatch.Groups["Amount"].Value);
                                        if (highestBet < betAmount)
                                        {
                                            highestBet = betAmount;
                                        }
                                        stackText = betMatch.Groups["Amount"].Value;
                                        amountText = betMatch.Groups["Amount"].Value;
                                    }
                                    else if (isTournament)
                                    {
                                        // For tournaments, the amount is the last space-separated
                                        // word. TryParse lets a non-numeric tail pass without
                                        // changing anything. For example, "X calls 400" yields
                                        // 400.
                                        double lastAmount;
                                        if (double.TryParse(lines[index].Trim().Substring(lines[index].Trim().LastIndexOf(' ')), out lastAmount) && highestBet < lastAmount)
                                        {
                                            highestBet = lastAmount;
                                        }
                                    }
                                    else if (highestBet < double.Parse(lines[index].Split(new char[]
                                        {
                                            '$'
                                        })[1]))
                                    {
                                        highestBet = double.Parse(lines[index].Split(new char[]
                                            {
                                                '$'
                                            })[1]);
                                    }
                                }
                            }
                            else if (lines[index].Contains("All-in"))
                            {
                                if (lines[index].ToUpper().Contains("AND IS ALL-IN"))
                                {
                                    Match raisedAllInMatch = Regex.Match(lines[index], "raises.*?to.*?" + (isTournament ? "" : "\\$") + "(?<Amount>([\\d,]+))" + (isTournament ? "" : "\\$") + ".*all-?in", RegexOptions.IgnoreCase);
                                    heroAmount = double.Parse(raisedAllInMatch.Groups["Amount"].Value);
                                    stackText = raisedAllInMatch.Groups["Amount"].Value;
                                    amountText = raisedAllInMatch.Groups["Amount"].Value;
                                    break;
                                }
                                // The plain all-in amount is the run of digits, commas and spaces
                                // just before " all-in". Only stackText is set in this branch, so
                                // amountText keeps any earlier value.
                                Match plainAllInMatch = Regex.Match(lines[index], "(?<Amount>([\\d, ]+))" + (isTournament ? "" : "\\$") + " all-?in", RegexOptions.IgnoreCase);
                                heroAmount = double.Parse(plainAllInMatch.Groups["Amount"].Value);
                                stackText = plainAllInMatch.Groups["Amount"].Value;
                                break;
                            }
                        }
                        tracking = true;
                    }
                }
            }
            // The fallback runs only when the scan found no all-in and no action line was given.
            // It then reads the hero line itself for an "all-in" amount.
            if (heroAmount == 0.0 && actionLine.Equals(""))
            {
                Match heroMatch = Regex.Match(lines[heroIndex], "Hero.*?(?<Amount>([\\d, ]+))" + (isTournament ? "" : "\\$") + " all-?in", RegexOptions.IgnoreCase);
                if (heroMatch.Success)
                {
                    heroAmount = double.Parse(heroMatch.Groups["Amount"].Value);
                    // "#,#.00" adds thousands separators. For example, 1500 gives "1,500.00", and
                    // tournaments strip the commas to give "1500.00".
                    string totalText = heroAmount.ToString("#,#.00");
                    if (isTournament)
                    {
                        totalText = totalText.Replace(",", "");
                    }
                    bool deadBlind = false;
                    bool dealtToOther = false;
                    for (int back = heroIndex - 1; back > 4; back--)
                    {
                        if (ContainsText(lines[back], "Dealt to"))
                        {
                            if (ContainsText(lines[back], playerName))
                            {
                                dealtToOther = false;
                                break;
                            }
                            dealtToOther = true;
                        }
                    }
                    // '|' and '&' bind more tightly than '||', so this reads as ((Hero or Ante) |
                    // dealtToOther) || (RE: Raise & facingRaise). Only the "Ante" name marks the
                    // blind as dead here.
                    if ((playerName.Equals("Hero") || playerName.Equals("Ante")) | dealtToOther || playerName.Equals("RE: Raise") & facingRaise)
                    {
                        deadBlind = (playerName.Equals("Ante"));
                    }
                    else if (playerName.Equals(blindName))
                    {
                        deadBlind = postedDeadBlind;
                        // The blind player returns a Check early unless it may check or posted a
                        // dead blind. Any other name always returns a Check early.
                        if (!canCheck && !postedDeadBlind)
                        {
                            result = playerName + " - Check ( Call Amount: " + totalText + ")";
                            checkToFold = true;
                            return result;
                        }
                    }
                    else
                    {
                        result = playerName + " - Check ( Call Amount: " + totalText + ")";
                        checkToFold = true;
                        return result;
                    }
                    // The fold reason favours dealtToOther, then deadBlind, then "No bet". For
                    // example, Ante with no other "Dealt to" line gives "Dead blind".
                    result = playerName + " - Fold - Reason: " + (dealtToOther ? "Bet Hold'em" : (deadBlind ? "Dead blind" : "No bet")) + " (Total: " + totalText + ")";
                    return result;
                }
            }
            // With no bet seen, a "Raise" action line gives Check when limit covers heroAmount and
            // Call otherwise. Any other action line gives Fold. Otherwise, an all-in amount above
            // highestBet gives Call, and anything else gives Check.
            if (highestBet == 0.0)
            {
                action = ((actionLine.IndexOf("Raise", StringComparison.OrdinalIgnoreCase) >= 0) ? ((limit >= heroAmount) ? "Check" : "Call") : "Fold");
            }
            else if (highestBet < heroAmount)
            {
                action = "Call";
            }
            else if (highestBet >= heroAmount)
            {
                action = "Check";
            }
            // For tournaments, the hero line's own "checks", "calls" or "folds" text overrides the
            // computed action.
            if (isTournament)
            {
                if (ContainsText(lines[heroIndex], "Hero checks"))
                {
                    action = "Check";
                }
                else if (ContainsText(lines[heroIndex], "Hero calls"))
                {
                    action = "Call";
                }
                else if (ContainsText(lines[heroIndex], "Hero folds"))
                {
                    action = "Fold";
                }
                else if (string.IsNullOrEmpty(action))
                {
                    action = "Check";
                }
            }
            // Cash amounts use "#,#.00", which writes zero as ".00". Tournament output uses the
            // raw stackText instead.
            if (action == "Check")
            {
                result = playerName + " - Check ( Call Amount: " + heroAmount.ToString("#,#.00") + ")";
                if (isTournament)
                {
                    result = playerName + " - Check ( Call Amount: " + stackText + ")";
                    result = result.Replace(",", "");
                }
            }
            if (action == "Call")
            {
                // For cash, the call amount is the difference. For example, heroAmount 300 and
                // highestBet 100 give "Amount: 200.00 to 300.00".
                result = playerName + " - Call ( Amount: " + (isTournament ? (heroAmount - highestBet).ToString() : (heroAmount - highestBet).ToString("#,#.00")) + " to " + heroAmount.ToString("#,#.00") + ")";
                if (isTournament)
                {
                    // The Replace runs on the whole result string, so commas in playerName are
                    // removed as well.
                    result = playerName + " - Call ( Amount: " + stackText + " to " + amountText + ")";
                    result = result.Replace(",", "");
                }
            }
            if (action == "Fold")
            {
                // Tournament folds show the raw stackText with commas removed. Cash folds format
                // heroAmount in the same way as the other cash lines.
                result = playerName + " - Fold ( Call Amount: " + (isTournament ? heroAmount.ToString() : heroAmount.ToString("#,#.00")) + ")";
                if (isTournament)
                {
                    result = playerName + " - Fold ( Call Amount: " + stackText + ")";
                    result = result.Replace(",", "");
                }
            }
            return result;
        }
        /// <summary>
        /// Returns true at the first line that ContainsText accepts for the Hero-amount pattern. An
        /// empty array gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ContainsMarker(string[] lines) {
            string pattern = "Hero.*?(?<Amount>([\\d, ]+))$";
            for (int index = 0; index < lines.Length; index++)
            {
                string line = lines[index];
                if (ContainsText(line, pattern))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns true as soon as any line passes ContainsText for the Hero bet, call or number
        /// pattern. Otherwise it returns true only when no "Seat " line mentions Hero. So false
        /// means a seat line names Hero and no line matched the pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasNoHeaderSection(string[] lines) {
            string pattern = "Hero (?:bets|calls)|Hero\\s+\\d+(?:\\.\\d+)?";
            bool heroSeated = false;
            for (int index = 0; index < lines.Length; index++)
            {
                if (!heroSeated && lines[index].StartsWith("Seat ", StringComparison.OrdinalIgnoreCase) && lines[index].IndexOf("Hero", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    heroSeated = true;
                }
                if (ContainsText(lines[index], pattern))
                {
                    return true;
                }
            }
            return !heroSeated;
        }
        /// <summary>
        /// Looks for a bets, calls or raises line that comes before any line mentioning Hero.
        /// "Hero" only stops the scan when it appears after the first character, so "Hero bets 5"
        /// still returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasMatchingLine(string[] lines) {
            string pattern = ".*(bets|calls|raises) ";
            for (int index = 0; index < lines.Length; index++)
            {
                string line = lines[index];
                if (line.IndexOf("Hero", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    return false;
                }
                if (Regex.Match(line, pattern, RegexOptions.IgnoreCase).Success)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Unless skipMarkers is set, the first line containing "SEAT #" or "KO!" decides the
        /// result by itself. Otherwise the method scores each "Seat N: ... (" line and returns the
        /// seat number with the highest score. It returns -1 when no seat scores above zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetBestRowIndex(string[] lines, bool skipMarkers) {
            string seatMarker = "SEAT #";
            string knockoutMarker = "KO!";
            if (!skipMarkers)
            {
                for (int index = 0; index < lines.Length; index++)
                {
                    string line = lines[index];
                    if (line.Contains(seatMarker) || line.Contains(knockoutMarker))
                    {
                        // Commas are removed and the text between the first and second '[' is
                        // kept, minus ']' and trailing whitespace. For example, "KO! [1,250]"
                        // gives 1250. A marker line with no '[' throws.
                        return int.Parse(line.Replace(",", "").Split(new char[]
                            {
                                '['
                            })[1].Replace("]", "").TrimEnd(new char[0]));
                    }
                }
            }
            int bestValue = 0;
            int result = -1;
            for (int index2 = 0; index2 < lines.Length; index2++)
            {
                string text = lines[index2];
                if (text.StartsWith("Seat ", StringComparison.OrdinalIgnoreCase))
                {
                    int colonIndex = text.IndexOf(':');
                    int parenIndex = text.LastIndexOf('(');
                    if (colonIndex > 0 && parenIndex > colonIndex)
                    {
                        string value = text.Substring(colonIndex + 1, parenIndex - colonIndex - 1).Replace(",", "").Trim();
                        int seatValue = this.ClassifyHeader(value);
                        // The seat number is the text between "Seat " and the colon, and it must
                        // parse as an int.
                        int seatNumber = int.Parse(text.Substring(5, colonIndex - 5).Trim());
                        // The strict '>' means that on equal scores the earlier seat line wins.
                        if (seatValue > bestValue)
                        {
                            bestValue = seatValue;
                            result = seatNumber;
                        }
                    }
                }
            }
            return result;
        }
    }
}
