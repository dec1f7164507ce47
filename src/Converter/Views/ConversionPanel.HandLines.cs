/*
 * Rewrites and splits hand-history text for the conversion panel. ParseDocument runs once over a
 * finished hand: it records each seat, adds up bets and refunds into a running pot, and at the
 * summary marker appends pot, rake and one result line per seat, replacing the caller's array.
 * SplitIntoBlocks cuts a run of lines into padded blocks on blank lines and can drop a block that
 * holds an eighth-seat line but nothing after the hole-cards marker. The other helpers test blocks
 * for markers, entries and winners, or turn coded actions into markup fragments through the string
 * table.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using Texts = StringTable.StringTable;

namespace Converter.Views
{
    internal partial class ConversionPanel : UserControl
    {
        // Last chance to fix and enrich the original hand histories from Ignition
        private static void ParseDocument(ref string[] handText)
        {
            // Walks back from the last line past blank ones; only a hand whose last non-blank line
            // is the summary marker goes on, any other hand is left untouched. The loop stops
            // before index 0, so if every later line is blank, processing also goes on.
            for (var i = handText.Length - 1; i > 0; i--)
            {
                if (String.IsNullOrWhiteSpace(handText[i])) continue;
                if (handText[i].Equals("*** SUMMARY ***", StringComparison.OrdinalIgnoreCase))
                    break;
                return;
            }

            // State shared across the whole pass: players is keyed by the text read from seat
            // lines, and potsize and rake are filled in before the summary marker uses them.
            var fixedText = new List<string>();
            var players = new Dictionary<string, SeatRecord>();
            var potsize = 0M;
            var rake = string.Empty;

            // Keys from ListKeys add to the pot and keys from FallbackKeys take from it; since
            // ListKeys come first, they win when a line matches both.
            var nactions = ListKeys.Select(m => new { Action = m, Increase = true }).Concat
                    (FallbackKeys.Select(m => new { Action = m, Increase = false}))
                    .ToArray();

            foreach (var line in handText)
            {
                // Every input line is kept as is; all later steps only add lines after it.
                fixedText.Add(line);
                // The marker is removed here for matching, but TryExtractName below still gets the
                // raw line, because it finds the name by that marker.
                var original = line.Replace("[ME] ", string.Empty);
                string name;
                if (original.StartsWith("seat", StringComparison.OrdinalIgnoreCase))
                {
                    var idx = original.IndexOf(" - ", StringComparison.OrdinalIgnoreCase);
                    if (idx >= 0)
                    {
                        var idxT = original.IndexOf("]", StringComparison.OrdinalIgnoreCase);
                        // The seat is the text between the leading word and " - ", and the key is
                        // the text from after " - " up to the first "]". A seat line with " - "
                        // but no "]" after it makes Substring throw, and a repeated key makes Add
                        // throw.
                        var model = new SeatRecord {Seat = original.Substring(4, idx - 4).Trim()};
                        model.Serial = original.Substring(idx + 3, idxT - idx - 3).Trim();
                        players.Add(model.Serial, model);
                    }
                }
                else
                {
                    if (original.StartsWith("Total Pot", StringComparison.Ordinal))
                    {
                        // Rake is whatever follows the pipe once the pipe and "Rake " are removed;
                        // continue only skips the later checks, since the line was already kept.
                        var idx = original.IndexOf("|", StringComparison.OrdinalIgnoreCase);
                        if (idx > 0)
                        {
                            rake = original.Substring(idx).Replace("|", string.Empty).Replace("Rake ", string.Empty);
                            continue;
                        }
                    }
                    // The marker line itself is already in the output, so the pot, rake and seat
                    // lines are appended right after it, built from totals gathered from earlier
                    // lines.
                    if (ContainsIgnoreCase(original, "*** SUMMARY ***"))
                    {
                        fixedText.Add(string.Format("Pot Size $ {0}", potsize));
                        if (!string.IsNullOrEmpty(rake))
                        {
                            fixedText.Add(string.Format("Rake: $ {0}", rake));
                        }
                        foreach(var player in players.Values) 
                        {
                            // A label set earlier, such as the timed-out one, beats the generated
                            // result line.
                            if (!string.IsNullOrEmpty(player.Label))
                            {
                                fixedText.Add(player.Label);
                            } 
                            else
                            {
                                // IsActive is only set by an "adds chips" line; such seats get a
                                // won line with their summed Amount, plus Notes unless Tag is "0".
                                if (player.IsActive)
                                {
                                    var p = player.Tag.Equals("0") ? string.Empty : string.Format(" more to end with $ {0}", player.Notes);
                                    player.Label = String.Format("Seat {0} {1} - won ({2}{3})", player.Seat, player.Serial, player.Amount, p);
                                } 
                                else
                                {
                                    // Inactive seats show "mucked losing" when Tag is "muck",
                                    // otherwise Notes, followed by the small-blind text stored in
                                    // Product.
                                    var action = player.Tag.Equals("muck") ? "mucked losing" : string.Format("{0}", player.Notes);
                                    player.Label = String.Format("Seat {0} {1} - {2} ({3})", player.Seat, player.Serial, action, player.Product);
                                }
                                fixedText.Add(player.Label);
                            }
                        }
                    }
                    // Only lines holding the marker yield a name, and that name must match a key
                    // read from a seat line, or the dictionary lookups throw.
                    if (TryExtractName(line, out name))
                    {
                        if (ContainsIgnoreCase(original, "posts the small blind"))
                        {
                            // Product keeps the rest of the line from the phrase onward, for
                            // example "posts the small blind $0.10" as it appears.
                            var idxSb = original.IndexOf("posts the small blind", StringComparison.OrdinalIgnoreCase);
                            var rSb = original.Substring(idxSb).Trim();
                            players[name].Product = rSb;
                        }
                        else if (ContainsIgnoreCase(original, "has timed out"))
                        {
                            var model = players[name];
                            // Setting Label here makes the summary print this line in place of a
                            // result for that seat.
                            model.Label = String.Format("Seat {0} {1} has timed out", model.Seat, name);
                        }
                        else
                        {
                            foreach (var action in nactions)
                            {
                                // The key must come after position 0, so it cannot start the line.
                                // The amount is the first word after the key and one separator
                                // character: with a key "calls" and "abc : calls 2.50 (x)", the
                                // word is "2.50", and the pot grows by 2.50.
                                var idx = original.LastIndexOf(action.Action, StringComparison.OrdinalIgnoreCase);
                                if (idx > 0)
                                {
                                    var betParsable = original.Substring(idx + action.Action.Length + 1).Trim();
                                    var idxSpace = betParsable.IndexOf(' ');
                                    if (idxSpace > 0)
                                    {
                                        betParsable = betParsable.Substring(0, idxSpace).Trim();
                                    }
                                    var bet = Conversion.Decimals.Parse(betParsable);
                                    if (action.Increase) {
                                        potsize += bet;
                                        // Only the first key that matches counts, so one line
                                        // changes the pot at most once.
                                        break;
                                    }
                                    // must be decrease which means refund, so take out the bet from potsize
                                    potsize -= bet;
                                    break;
                                }
                            }

                            // Every matching key overwrites Notes and Tag, so the last match in
                            // ExtraKeys wins. Notes becomes the text in the last parenthesis,
                            // without brackets or spaces.
                            foreach (var action in ExtraKeys)
                            {
                                if (!ContainsIgnoreCase(original, action)) continue;
                                var idx = original.LastIndexOf("(");
                                if (idx <= 0) continue;
                                var hand = original.Substring(idx).Trim(new[] { '(', ')', ' ' });
                                players[name].Notes = hand;
                                players[name].Tag = action;
                            }

                            if (ContainsIgnoreCase(original, "adds chips"))
                            {
                                var idx = original.IndexOf("adds chips", StringComparison.OrdinalIgnoreCase);
                                if (idx > 0)
                                {
                                    var stackParsable = original.Substring(idx + "adds chips".Length + 1).Trim();
                                    var oldPlayer = players[name];
                                    // Chip adds pile up across lines into Amount, which the won
                                    // label prints later.
                                    oldPlayer.Amount = oldPlayer.Amount + Conversion.Decimals.Parse(stackParsable);
                                    players[name].IsActive = true;
                                }
                            }
                        }
                    }
                }
            }
            // The result goes back through the ref parameter, so the caller sees the extra lines.
            handText = fixedText.ToArray();
        }

        private static bool TryExtractName(string line, out string name)
        {
            name = string.Empty;
            // The name is everything before the marker, trimmed; seat lines are left out because
            // they carry the marker too.
            var idx = line.IndexOf("[ME]", StringComparison.OrdinalIgnoreCase);
            if (line.StartsWith("seat", StringComparison.OrdinalIgnoreCase) || idx == -1)
                return false;
            name = line.Substring(0, idx).Trim();
            return true;
        }

        private bool HasNestedEntry(string[] lines, string name)
        {
            // Lines before the hole-cards marker are ignored; start stays true once that marker is
            // seen.
            var start = false;
            foreach (var line in lines)
            {
                // Counts a line that starts with "name:" after the deal, but not sit-out, sit-back
                // or dead-big-blind notices.
                if (start && line.StartsWith(name + ":")
                    && !ContainsIgnoreCase(line, "sits out")
                    && !ContainsIgnoreCase(line, " is sitting back")
                    && !ContainsIgnoreCase(line, "dead big blind"))
                    return true;
                if (line.StartsWith("*** HOLE CARDS ***"))
                    start = true;
            }
            return false;
        }

        private bool MatchesSingleHeader(string[] lines, NameValueCollection stacks, string playerWon)
        {
            var amounts = new List<string>();
            var summary = false;
            var found = false;
            // Collects every stack key; a key is removed when its summary "collected" line is
            // seen.
            foreach (string stack in stacks.Keys)
            {
                amounts.Add(stack);
            }

            foreach (var line in lines)
            {
                // The flag is set before the checks below, so the summary line is tested as well.
                if (line.Equals("*** SUMMARY ***"))
                {
                    summary = true;
                }
                // Any showdown or river line means the hand went too far; this returns false.
                if (line.StartsWith("*** SHOW DOWN ***") || line.StartsWith("*** SHOWDOWN ***") || line.StartsWith("*** RIVER")) 
                {
                    found = true;
                    break;
                }
                // Reaching the flop stops the scan without setting found, so a later summary is
                // never read.
                if (line.StartsWith("*** FLOP"))
                {
                    break;
                }
                if (summary)
                {
                    if (line.Contains("won") || line.Contains("cashed out") || line.Contains("won (side pot)"))
                    {
                        found = true;
                        break;
                    }
                }
                if (summary && line.Contains("collected"))
                {
                    // Takes the text before " collected" as the name; a line with "collected" but
                    // not that exact text makes Substring throw.
                    var name = line.Substring(0, line.IndexOf(" collected")).Trim();
                    amounts.Remove(name);
                }
            }
            // True only when nothing went to showdown or river, no win or cash-out line was seen
            // in the summary, and exactly one key is left, which is "0" or the given winner.
            if (!found && amounts.Count == 1)
            {
                if (amounts[0].Equals("0") || amounts[0].Equals(playerWon))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool ContainsIgnoreCase(string content, string compare)
        {
            // Null or empty text on either side counts as no match.
            return !String.IsNullOrEmpty(content) 
                   && !String.IsNullOrEmpty(compare) 
                   && !(content.IndexOf(compare, StringComparison.OrdinalIgnoreCase) < 0);
        }

        private bool HasInnerMarker(string line)
        {
            // A match at position 0 does not count; the phrase must come after some other text.
            return line.IndexOf("who folded", StringComparison.OrdinalIgnoreCase) > 0;
        }

        private List<string[]> SplitIntoBlocks(string[] handText, int requestedType)
        {
            // Each block starts with three blank entries and gets two more at its end.
            var trimmedHands = new List<string[]>();
            var dummy = new List<string> {"", "", "" };
            var seatStart = 0;
            var popup = false;
            var dontTrim = false;
            string holder=null;

            foreach (var content in handText)
            {
                // A line equal to the one just before it is skipped, so runs of repeated non-blank
                // lines shrink to one; blank lines always pass because an empty holder is let
                // through.
                if(holder==null || holder.Equals("") || !holder.Equals(content))
                {
                    holder=content;
                    if (HasInnerMarker(content))
                        popup = true;
                
                    // seatStart counts blank lines and is not reset by text, so the second blank
                    // line after the last close ends the block, even with text in between. Blank
                    // lines are not copied into the block.
                    if (content == "" && seatStart < 1)
                    {
                        seatStart++;
                    }
                    else if (content == "" && seatStart == 1)
                    {
                        seatStart = 0;
                        dummy.Add("");
                        dummy.Add("");
                        // A block flagged for an eighth-seat line is only kept if something
                        // non-blank follows its hole-cards marker.
                        if (dontTrim)
                        {
                            dontTrim = !HasContentAfterHeader(dummy.ToArray());
                        }
                        if (!dontTrim)
                        {
                            trimmedHands.Add(dummy.ToArray());
                        }

                        //reset everything
                        dontTrim = false;
                        dummy.Clear();
                        dummy.Add("");
                        dummy.Add("");
                        dummy.Add("");
                    }
                    else
                    {
                        dummy.Add(content);
                    }

                    // popup is never cleared, so once any line holds "who folded", no later line
                    // can set dontTrim.
                    if (!popup && content.Contains("Seat"))
                    {
                        if (content.Contains("Seat 8") || content.ToLower().Contains("seat [me] 8") || content.ToLower().Contains("seat 8 [me]"))
                        {
                            dontTrim = true;
                        }
                    }
                }
            }
            // The last block has no closing blank line, so it gets its padding here and is dropped
            // if all of its lines are blank.
            dummy.Add("");
            dummy.Add("");
            var skip = true;
            foreach(var str in dummy){
                if(!str.Trim().Equals("")){
                    skip=false;
                    break;
                }
            }

            if (dontTrim)
            {
                dontTrim = !HasContentAfterHeader(dummy.ToArray());
            }

            if (!skip && !dontTrim)
                trimmedHands.Add(dummy.ToArray());

            return trimmedHands;
        }

        private bool HasContentAfterHeader(string[] hand) 
        {
            var isSeat = false;
            foreach (var str in hand) 
            {
                // The single & evaluates both sides, so Trim runs on every entry; only lines after
                // the hole-cards marker can return true.
                if (!string.IsNullOrEmpty(str.Trim()) & isSeat)
                    return true;

                if (str.StartsWith("*** HOLE CARDS ***"))
                    isSeat = true;
            }

            return false;
        }

        private string TranslateCode(string code)
        {
            // Maps one string-table entry to another by exact, case-sensitive match; any code not
            // listed gives an empty string.
            if (code == Texts.TFAbSYBooe(11104))
                return Texts.TFAbSYBooe(11164);
            else if (code == Texts.TFAbSYBooe(11110))
                return Texts.TFAbSYBooe(11174);
            else if (code == Texts.TFAbSYBooe(11116))
                return Texts.TFAbSYBooe(11184);
            else if (code == Texts.TFAbSYBooe(11122))
                return Texts.TFAbSYBooe(11196);
            else if (code == Texts.TFAbSYBooe(11128))
                return Texts.TFAbSYBooe(11210);
            else if (code == Texts.TFAbSYBooe(11134))
                return Texts.TFAbSYBooe(11222);
            else if (code == Texts.TFAbSYBooe(11140))
                return Texts.TFAbSYBooe(11234);
            else if (code == Texts.TFAbSYBooe(11146))
                return Texts.TFAbSYBooe(11248);
            else if (code == Texts.TFAbSYBooe(4806))
                return Texts.TFAbSYBooe(11262);
            else if (code == Texts.TFAbSYBooe(11152))
                return Texts.TFAbSYBooe(11272);
            else if (code == Texts.TFAbSYBooe(11158))
                return Texts.TFAbSYBooe(11284);
            else if (code == Texts.TFAbSYBooe(4818))
                return Texts.TFAbSYBooe(11296);
            else if (code == Texts.TFAbSYBooe(4812))
                return Texts.TFAbSYBooe(11310);
            return "";
        }

        private string BuildExpression(string statement, string[] actions)
        {
            // Statements are upper-cased and must end in a space to match. Each branch needs at
            // least one action, CHECK-CALL needs at least two, and an unknown statement gives an
            // empty string.
            if (statement.ToUpper() == "ON BUTTON ")
            {
                return "<font face=\"jdgo_smarmanregular\">" + TranslateCode(actions[0]) + "</font>";
            }
            else if (statement.ToUpper() == "CHECK AND FOLD ")
            {
                return "<font face=\"jdgo_smarmanregular\">" + TranslateCode(actions[0]) + "<img src=\"res://PokerStars++.dll/FOLDED_ICON\"/></font>";
            }
            else if (statement.ToUpper() == "CHECK-CALL ")
            {
                // Wraps the first action and the next-to-last action around a fixed image.
                return "<font face=\"jdgo_smarmanregular\">" + TranslateCode(actions[0]) + "<img src=\"res://PokerStars++.dll/CALLED_RIVER_RAISED\"/>" + TranslateCode(actions[actions.Length - 2]) + "</font> ";
            }
            else if (statement.ToUpper() == "DEALT CARDS ")
            {
                return "<font face=\"jdgo_smarmanregular\">" + TranslateCode(actions[0]) + "<img src=\"res://PokerStars++.dll/HOLE_CARD_ICON\"/></font>";
            }
            else if (statement.ToUpper() == "POSTED SMALL ")
            {
                // For small blind and straddle the last action comes before the first; late posts
                // use the first then the last.
                return "" + TranslateCode(actions[actions.Length - 1]) + TranslateCode(actions[0]) + "<img src=\"res://PokerStars++.dll/SMALL_BLIND_ICON\"/>";
            }
            else if (statement.ToUpper() == "POSTED BIG ")
            {
                return "<font face=\"jdgo_smarmanregular\">" + TranslateCode(actions[0]) + "<img src=\"res://PokerStars++.dll/BIG_BLIND_ICON\"/></font>";
            }
            else if (statement.ToUpper() == "POSTED LATE ")
            {
                return "" + TranslateCode(actions[0]) + TranslateCode(actions[actions.Length - 1]);
            }
            else if (statement.ToUpper() == "POSTED ANTE ")
            {
                return "" + TranslateCode(actions[0]) + "<img src=\"res://PokerStars++.dll/ANTE_ICON\"/>";
            }
            else if (statement.ToUpper() == "POSTED STRADDLE ")
            {
                return "<font face=\"jdgo_smarmanregular\">" + TranslateCode(actions[actions.Length - 1]) + TranslateCode(actions[0]) + "<img src=\"res://PokerStars++.dll/STRADDLE_ICON\"/></font>";
            }
            return "";
        }
    }
}
