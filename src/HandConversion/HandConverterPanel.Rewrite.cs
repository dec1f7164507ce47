/*
 * Rewrites one poker hand, held as an array of text lines, into another layout. It edits the array
 * in place and, when lines are inserted or moved, hands back a new array through the ref
 * parameter. Stakes, header fields and seat numbers are derived first from sourceName, the
 * original header line and helper scans. A new header and table line then replace slots 2 and 3.
 * One pass over the later lines tracks the current section, renames hero labels and rewrites
 * posts, actions, showdowns, pot totals and summary seats, and a closing pass moves some lines
 * from before a section marker to just before a later line.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BovadaHandConverter;

namespace HandConversion
{
	internal partial class HandConverterPanel : UserControl
	{
		/// <summary>
		/// Rewrites one hand, held as lines in c, into the target layout in place. Returns false
		/// when no line in c equals the marker that flag14 looks for. By then c[2] and c[3] have
		/// already been moved and blanked, so callers must not reuse c after a false result.
		/// Because c is passed by ref, the array can be replaced with a longer one when lines are
		/// inserted or reordered.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool RewriteHandHistory(ref string[] c, string heroName, int handNumber, GameFormat format, ExtractKind kind, string heroNameExt, bool loadZoneAsZoom, string sourceName, Dictionary<string, int> playerSeatOccurrences, bool moveFolder)
		{
			// Most later formatting choices branch on this value: tournaments drop the currency
			// prefix, add extra regex fragments to several patterns, and fill the tournament id
			// and level parts of the header.
			bool isTournament = IsTournamentType(format);
			// Only tournaments can set flag2, and only when the marker sits after the first
			// character of sourceName. An index of 0 does not count, because the test is "> 0".
			bool flag2 = isTournament && sourceName.IndexOf(StringTable.StringTable.mA9PHmqYTe(3536), StringComparison.OrdinalIgnoreCase) > 0;
			// currencySymbol is the currency prefix for amounts. It is empty for tournaments, so chip amounts
			// are written without a symbol.
			string currencySymbol = (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(4212));
			// Settings are loaded once per call. heroName, timeOffset, enableHoleCards,
			// randomizePlayerID and pst are then read from this one instance for every line of the
			// hand.
			Settings current = Settings.Load();
			// Copied once, so every line of this hand follows the same hole-card setting, even in
			// the summary branches far below.
			bool enableHoleCards = current.enableHoleCards;
			// text stays null unless a tournament sourceName matches. When it is set, it is placed
			// in the header ahead of the limit text; otherwise tournaments get a default table
			// entry there and cash games get nothing.
			string text = null;
			// num and num2 come from sourceName and are used only as fixed-limit fallbacks, each
			// halved. For example, num2 = 4 yields a big blind of 2.
			double num = 0.0;
			double num2 = 0.0;
			// The match is only consulted for tournaments or fixed limit. For any other cash game,
			// text, num and num2 keep their initial values even when sourceName matches.
			Match match = Regex.Match(sourceName, StringTable.StringTable.mA9PHmqYTe(4218));
			if (match.Success)
			{
				if (isTournament || kind == ExtractKind.FixedLimit)
				{
					if (isTournament)
					{
						// The whole matched text, with one table substring swapped for another,
						// becomes text and ends up in the header line.
						text = match.Value.Replace(StringTable.StringTable.mA9PHmqYTe(4354), StringTable.StringTable.mA9PHmqYTe(4360));
					}
					// TryParse leaves the value at 0 when the group is missing or malformed. The
					// fixed-limit fallbacks below would then produce a blind of 0.
					double.TryParse(match.Groups[StringTable.StringTable.mA9PHmqYTe(4366)].Value, out num);
					// num2 backs up the big blind and num backs up the small blind.
					double.TryParse(match.Groups[StringTable.StringTable.mA9PHmqYTe(4382)].Value, out num2);
				}
			}
			// This is read before c[3] is moved into c[2] below, so headerLine always holds the
			// original header line.
			string headerLine = c[3];
			// flag3 is true when the original header carries an inline marker. It triggers
			// ProcessReport now, and later, together with loadZoneAsZoom, adds an extra prefix to
			// the new header.
			bool flag3 = HasInlineMarker(headerLine);
			if (flag3)
			{
				// ProcessReport takes c by ref, so c may be a different array afterwards. Every
				// later scan, including the helpers below and the whole-line marker check, sees
				// the processed lines, while headerLine keeps the pre-processing text.
				ProcessReport(ref c);
			}
			// flag4 is computed once. It only matters on the lines that feed num6, where it
			// supplies a suffix when the line has no suffix of its own.
			bool flag4 = ContainsMarker(c);
			// num3 is written into the table line and compared with every summary seat number. Its
			// label is assigned last among the seat labels, so it wins when a seat also equals
			// playersCount or bigBlindSeat.
			int num3 = GetBestRowIndex(c, isTournament);
			// bigBlind and smallBlind are strings that carry currencySymbol. The checks below
			// compare them with currencySymbol plus the table entry that also serves as the number
			// format.
			string bigBlind = ExtractMatchedValue(c, kind, format);
			string smallBlind = ExtractFirstValue(c, format);
			// bigBlindSeat is only used in the summary, where a seat equal to it gets one of two
			// labels, chosen by flag5 | flag6.
			int bigBlindSeat = DetectLimitType(c);
			// In fixed limit a big blind equal to that value is replaced by half of num2,
			// formatted with the shared format. For example, num2 = 1 gives 0.5 before formatting.
			if (bigBlind == currencySymbol + StringTable.StringTable.mA9PHmqYTe(4398) && kind == ExtractKind.FixedLimit)
			{
				bigBlind = currencySymbol + (num2 / 2.0).ToString(StringTable.StringTable.mA9PHmqYTe(4398));
			}
			// Same fallback for the small blind, using half of num.
			if (smallBlind == currencySymbol + StringTable.StringTable.mA9PHmqYTe(4398) && kind == ExtractKind.FixedLimit)
			{
				smallBlind = currencySymbol + (num / 2.0).ToString(StringTable.StringTable.mA9PHmqYTe(4398));
			}
			// A small blind that is still empty is derived from the big blind. For cash games,
			// 0.25 maps to 0.1 and 0.05 maps to 0.02. Any other value is halved and floored to
			// cents, so 0.50 gives 0.25 and 0.15 gives 0.07. bigBlind must already parse as a number
			// here, or double.Parse throws.
			if (smallBlind == currencySymbol + StringTable.StringTable.mA9PHmqYTe(4398))
			{
				double num4 = double.Parse(bigBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), ""));
				double num5 = ((!isTournament && (num4 == 0.25 || num4 == 0.05)) ? ((num4 == 0.25) ? 0.1 : 0.02) : (Math.Floor(num4 / 2.0 * 100.0) / 100.0));
				// num5 is turned into text, two table substrings are stripped, and the result is
				// parsed again and reformatted with the shared format, so the cash form always has
				// the same number layout.
				smallBlind = currencySymbol + double.Parse(num5.ToString().Replace(StringTable.StringTable.mA9PHmqYTe(4410), "").Replace(StringTable.StringTable.mA9PHmqYTe(4416), "")).ToString(StringTable.StringTable.mA9PHmqYTe(4398));
				if (isTournament)
				{
					// Tournaments skip the reformat and keep the raw ToString text of num5. Any
					// currency substring is then stripped, because chips carry no currency prefix.
					smallBlind = currencySymbol + num5.ToString().Replace(StringTable.StringTable.mA9PHmqYTe(4410), "").Replace(StringTable.StringTable.mA9PHmqYTe(4416), "");
					smallBlind = smallBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), "");
				}
			}
			// playersCount is compared with each summary seat. A match gets its own label unless
			// the bigBlindSeat or num3 labels, which are assigned afterwards, override it.
			int playersCount = DetectGameType2(c);
			// flag6 (a matching line exists) overrides flag5, so at most one of them is true after
			// the check below.
			bool flag5 = HasNoHeaderSection(c);
			bool flag6 = flag5 && HasMatchingLine(c);
			if (flag6)
			{
				flag5 = false;
			}
			// num6 sums the amounts of the lines that match the collect pattern. The pot total
			// line later subtracts it from num10 to show the remainder.
			double num6 = 0.0;
			// flag7 turns true when its section marker is seen and stays true for the rest of the
			// hand. It decides how summary lines that match the second summary pattern are parsed.
			var flag7 = false;
            // cardsByPlayer keeps the first card array seen for each player at showdown. The
            // summary branches reuse it when the summary line itself has no usable cards.
            var cardsByPlayer = new Dictionary<string, string[]>();
			// currentRecordText and currentLineNumber are fields that track the line being
			// handled. Inside the loop they are set before any branch can throw, so they name the
			// failing line.
			currentRecordText = c[0];
			// playerCards is keyed by player name. Its values are appended to showdown and summary
			// lines, and are split into cards when a showdown line has no bracketed cards. The key
			// order also defines a player's neighbour when an action is moved.
			NameValueCollection playerCards = BuildPlayerMap(c);
			// ActiveCount is the number of players in the map. Both the table-size class for
			// playerSeatOccurrences and the table line replacement depend on whether it is above
			// 6, exactly 2, or anything else.
			ActiveCount = playerCards.Count;
			// Every player starts as not shown. Showdown and shows lines set an entry to true, and
			// because a dictionary indexer assignment adds missing keys, a name absent from the
			// map is added here rather than throwing. The dictionary is later handed to
			// InsertSummaryEntries.
			var shownPlayers = playerCards.AllKeys.ToDictionary((string key) => key, (string key) => false);
			// Three different header substrings are mapped to one replacement, so the two header
			// patterns below only have to handle a single form.
			headerLine = headerLine.Replace(StringTable.StringTable.mA9PHmqYTe(4422), StringTable.StringTable.mA9PHmqYTe(4450));
			headerLine = headerLine.Replace(StringTable.StringTable.mA9PHmqYTe(4466), StringTable.StringTable.mA9PHmqYTe(4450));
			headerLine = headerLine.Replace(StringTable.StringTable.mA9PHmqYTe(4480), StringTable.StringTable.mA9PHmqYTe(4450));
			// The header line moves up to c[2] and c[3] is emptied. Both are overwritten again
			// once the new header and table line are built.
			c[2] = c[3];
			c[3] = "";
			// pattern2 shares pattern's prefix and tournament fragment but has a different tail.
			// It is only tried when the first pattern fails. If both fail, every named group reads
			// as an empty string, so text5, text9 and the others become empty rather than
			// throwing.
			string pattern = StringTable.StringTable.mA9PHmqYTe(4500) + (isTournament ? StringTable.StringTable.mA9PHmqYTe(4550) : "") + StringTable.StringTable.mA9PHmqYTe(4612) + (isTournament ? StringTable.StringTable.mA9PHmqYTe(4670) : "");
			string pattern2 = StringTable.StringTable.mA9PHmqYTe(4500) + (isTournament ? StringTable.StringTable.mA9PHmqYTe(4550) : "") + StringTable.StringTable.mA9PHmqYTe(4758);
			Match match2 = Regex.Match(headerLine, pattern, RegexOptions.IgnoreCase);
			if (!match2.Success)
			{
				match2 = Regex.Match(headerLine, pattern2, RegexOptions.IgnoreCase);
			}
			// text5 is placed in the header after the optional zone prefix and is also stored in
			// currentDetail.
			string text5 = match2.Groups[StringTable.StringTable.mA9PHmqYTe(4806)].Value;
			string text6 = (isTournament ? match2.Groups[StringTable.StringTable.mA9PHmqYTe(4830)].Value : string.Empty);
			string text7 = string.Empty;
			string text8 = string.Empty;
			if (isTournament)
			{
				// When the level group is missing or empty, a default table entry is used instead.
				if (match2.Groups[StringTable.StringTable.mA9PHmqYTe(4866)] != null && !string.IsNullOrEmpty(match2.Groups[StringTable.StringTable.mA9PHmqYTe(4866)].Value))
				{
					text7 = match2.Groups[StringTable.StringTable.mA9PHmqYTe(4866)].Value;
				}
				else
				{
					text7 = StringTable.StringTable.mA9PHmqYTe(4880);
				}
				int num7;
				// A numeric level is converted to Roman numerals. Non-numeric text, including the
				// default above, is kept as it is.
				if (int.TryParse(text7, out num7))
				{
					text7 = ToRomanNumeral(num7);
				}
				// text8 stays empty unless the pattern has this group. A non-empty value later
				// replaces the whole blinds part of a tournament header.
				text8 = ((match2.Groups[StringTable.StringTable.mA9PHmqYTe(4886)] == null) ? text8 : match2.Groups[StringTable.StringTable.mA9PHmqYTe(4886)].Value);
			}
			// text9 is the table key in playerSeatOccurrences and becomes the table name, or part
			// of it for tournaments.
			string text9 = match2.Groups[StringTable.StringTable.mA9PHmqYTe(4902)].Value;
			// The first hand seen for a table records its player count; the stored count is never
			// updated here. Later hands compare the size class of that stored count with the
			// current ActiveCount, using the classes above 6, exactly 2, and anything else. For
			// cash games a class change rebuilds text9 as a prefix, the current class text and the
			// old name with that prefix removed. For example, a stored 9 against a current 2
			// renames the table, while a stored 5 against a current 4 keeps the name.
			if (playerSeatOccurrences.ContainsKey(text9))
			{
				int num8 = playerSeatOccurrences[text9];
				string a = (num8 > 6 ? StringTable.StringTable.mA9PHmqYTe(4940) : ((num8 != 2) ? StringTable.StringTable.mA9PHmqYTe(4928) : StringTable.StringTable.mA9PHmqYTe(4934)));
				string text10 = (ActiveCount > 6 ? StringTable.StringTable.mA9PHmqYTe(4940) : ((ActiveCount != 2) ? StringTable.StringTable.mA9PHmqYTe(4928) : StringTable.StringTable.mA9PHmqYTe(4934)));
				if (!isTournament && !a.Equals(text10))
				{
					text9 = StringTable.StringTable.mA9PHmqYTe(4946) + text10 + text9.Replace(StringTable.StringTable.mA9PHmqYTe(4946), "");
				}
			}
			else
			{
				// Add runs only when the key is absent, so it cannot throw on a duplicate. The
				// dictionary is passed in, so the new entry stays visible to the caller.
				playerSeatOccurrences.Add(text9, ActiveCount);
			}
			// currentDetail is a field of the panel and receives the value that was just matched
			// from the header.
			currentDetail = text5;
			// The header is split on a table entry, and the text after its first occurrence is
			// parsed as the hand time. If the entry is missing, index 1 does not exist and this
			// throws. DateTime.Parse reads the text using the current culture.
			DateTime dt = DateTime.Parse(headerLine.Split(new string[]
			{
				StringTable.StringTable.mA9PHmqYTe(4952)
			}, StringSplitOptions.None)[1].Trim());
			// timeOffset is a whole number of hours. For example, -5 turns 12:00 into 07:00, and
			// the shift can move the date across midnight.
			if (current.timeOffset != 0)
			{
				dt = dt.AddHours(current.timeOffset);
			}
			// text11 joins heroNameExt with a limit-type text. For a kind other than the four
			// handled here it stays empty, and the header simply omits it.
			string text11 = string.Empty;
			if (kind == ExtractKind.FixedLimit)
			{
				text11 = heroNameExt + StringTable.StringTable.mA9PHmqYTe(4962);
			}
			else
			{
				if (kind == ExtractKind.NoLimit)
				{
					text11 = heroNameExt + StringTable.StringTable.mA9PHmqYTe(4990);
				}
				else
				{
					if (kind == ExtractKind.PotLimit)
					{
						text11 = heroNameExt + StringTable.StringTable.mA9PHmqYTe(5012);
					}
					else
					{
						if (kind == ExtractKind.Mixed)
						{
							text11 = heroNameExt + StringTable.StringTable.mA9PHmqYTe(5036);
						}
					}
				}
			}
			// flag14 needs a line that equals the marker exactly; a line that merely contains it
			// does not count. The same marker later sets currentSection, and the summary branch
			// runs only while currentSection equals it exactly.
			bool flag14 = false;
			foreach (string text12 in c)
			{
				if (text12.Equals(StringTable.StringTable.mA9PHmqYTe(5072)))
				{
					flag14 = true;
					break;
				}
			}
			bool result;
			if (!flag14)
			{
				result = false;
			}
			else
			{
				// text13 is the blinds part of the header. For fixed limit, the second amount is
				// twice the big blind: a big blind of 2 gives 4, formatted with a table format and
				// prefixed with the currency entry.
				string text13 = "";
				if (kind == ExtractKind.FixedLimit)
				{
					double num9 = double.Parse(bigBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), "")) * 2.0;
					string str2 = StringTable.StringTable.mA9PHmqYTe(4212) + string.Format(StringTable.StringTable.mA9PHmqYTe(5106), num9);
					text13 = StringTable.StringTable.mA9PHmqYTe(5126) + bigBlind + StringTable.StringTable.mA9PHmqYTe(5134) + str2 + StringTable.StringTable.mA9PHmqYTe(4416);
				}
				else
				{
					text13 = StringTable.StringTable.mA9PHmqYTe(5126) + smallBlind + StringTable.StringTable.mA9PHmqYTe(5134) + bigBlind + StringTable.StringTable.mA9PHmqYTe(4416);
				}
				if (isTournament)
				{
					if (!string.IsNullOrEmpty(text8))
					{
						text13 = StringTable.StringTable.mA9PHmqYTe(5126) + text8 + StringTable.StringTable.mA9PHmqYTe(4416);
					}
				}
				// The header is assembled in a fixed order: prefix, zone prefix only when both
				// flag3 and loadZoneAsZoom are true, text5, the tournament id for tournaments,
				// text or a tournament default, text11, the level for tournaments, text13, and
				// finally dt in a table date format.
				string text14 = StringTable.StringTable.mA9PHmqYTe(5140) + ((flag3 & loadZoneAsZoom) ? StringTable.StringTable.mA9PHmqYTe(5164) : "") + StringTable.StringTable.mA9PHmqYTe(5178) + text5 + StringTable.StringTable.mA9PHmqYTe(5194) + (isTournament ? (StringTable.StringTable.mA9PHmqYTe(5202) + text6 + StringTable.StringTable.mA9PHmqYTe(5228)) : "") + ((text != null) ? (text + StringTable.StringTable.mA9PHmqYTe(2412)) : (isTournament ? StringTable.StringTable.mA9PHmqYTe(5236) : "")) + text11 + (isTournament ? (StringTable.StringTable.mA9PHmqYTe(5252) + text7) : "") + text13 + string.Format(StringTable.StringTable.mA9PHmqYTe(5274), dt);
				// For tournaments the table name joins the tournament id and text9 and then drops
				// the same prefix entry used when renaming tables. Cash games use text9 unchanged.
				string tableName = isTournament ? (text6 + StringTable.StringTable.mA9PHmqYTe(2412) + text9).Replace(StringTable.StringTable.mA9PHmqYTe(4946), string.Empty) : text9;
				// The table line is formatted with the table name and num3; the replacements below
				// adjust one substring of it.
				string value = string.Format(StringTable.StringTable.mA9PHmqYTe(5328), tableName, num3);
				c[2] = text14;
				c[3] = value;
				// flag2 takes priority. Otherwise a count above 6 or exactly 2 selects its own
				// replacement, and every other count, including 0 and 1, leaves the table line as
				// formatted.
				if (flag2)
				{
					c[3] = c[3].Replace(StringTable.StringTable.mA9PHmqYTe(5414), StringTable.StringTable.mA9PHmqYTe(5430));
				}
				else
				{
					if (ActiveCount > 6)
					{
						c[3] = c[3].Replace(StringTable.StringTable.mA9PHmqYTe(5414), StringTable.StringTable.mA9PHmqYTe(5446));
					}
					else
					{
						if (ActiveCount == 2)
						{
							c[3] = c[3].Replace(StringTable.StringTable.mA9PHmqYTe(5414), StringTable.StringTable.mA9PHmqYTe(5462));
						}
					}
				}
				// flag24 starts as flag6 and turns true when the hero label matches one specific
				// label; it puts the hero's name on small-blind lines. flag26 does the same for
				// big-blind lines. flag25 records that the section line has been inserted. flag27
				// stays null until the first post is seen.
				bool flag24 = flag6;
				bool flag25 = false;
				bool flag26 = false;
				bool? flag27 = null;
				// heroLabel stays empty until a known label is found. Later name comparisons
				// against it therefore only map a name to the hero after such a match.
				string heroLabel = "";
				string currentSection = "";
                bool seatTotalFound = false;
                // num10 holds the parsed pot total. It stays 0 when no pot total line appears, and
                // that case gives one summary player a special amount line.
                double num10 = 0.0;
                // text15 holds the name from the last line that matched the amount-and-name
                // rewrite. A summary player whose name equals it is the one who can get the
                // special amount line.
                string text15 = null;
				// The loop starts after the rebuilt header and table lines and stops one line
				// short of the end, so the look-ahead at c[j + 1] stays in range. c.Length is read
				// on every pass, so arrays replaced inside the loop, longer or not, are followed
				// correctly.
				for (int j = 4; j < c.Length - 1; j++)
				{
					// Any exception while rewriting a line leaves the loop and the method, so the
					// hand is not returned at all.
					try
					{
						// Lines containing either text are replaced with the same table entry that
						// several later steps use to overwrite lines they drop.
						if (ContainsText(c[j], StringTable.StringTable.mA9PHmqYTe(5478)))
						{
							c[j] = StringTable.StringTable.mA9PHmqYTe(3634);
						}
						if (ContainsText(c[j], StringTable.StringTable.mA9PHmqYTe(5494)))
						{
							c[j] = StringTable.StringTable.mA9PHmqYTe(3634);
						}
						// A line wrapped at both ends by the first entry, but not by the second,
						// loses its first and last character.
						if (c[j].StartsWith(StringTable.StringTable.mA9PHmqYTe(5528)) && !c[j].StartsWith(StringTable.StringTable.mA9PHmqYTe(5534)) && c[j].EndsWith(StringTable.StringTable.mA9PHmqYTe(5528)) && !c[j].EndsWith(StringTable.StringTable.mA9PHmqYTe(5534)))
						{
							c[j] = c[j].Substring(1, c[j].Length - 2);
						}
						// This substring is removed from every line before any section or label
						// check, so none of the later matches see it.
						c[j] = c[j].Replace(StringTable.StringTable.mA9PHmqYTe(5542), "");
						currentRecordText = c[j];
						currentLineNumber = j;
						// currentSection tracks the most recent section marker seen. Later
						// steps branch on which section the current line belongs to. One marker
						// below stores a fixed value instead of the line itself.
						if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(5564)))
						{
							currentSection = c[j];
						}
						// When a line contains several markers, the last matching check wins,
						// because each one overwrites currentSection.
						if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(5604)))
						{
							currentSection = c[j];
							flag7 = true;
						}
						if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(5632)))
						{
							currentSection = c[j];
						}
						if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(5660)))
						{
							currentSection = c[j];
						}
						if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(5690)))
						{
							// This marker stores a fixed table entry instead of the line. That
							// value drives the one-time shift, the showdown rewriting and the
							// hole-card replacement, and the closing pass searches for it.
							currentSection = StringTable.StringTable.mA9PHmqYTe(5710);
						}
						// currentSection takes the whole line here, so the later exact comparison
						// with the marker holds only when the line is the marker and nothing else.
						if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(5072)))
						{
							currentSection = c[j];
						}
						// The twenty entries in value2 to value21 are hero labels in pairs; each
						// pair maps to one of ten heroLabel values. They are read from the string
						// table on every line.
						string value2 = StringTable.StringTable.mA9PHmqYTe(5748);
						string value3 = StringTable.StringTable.mA9PHmqYTe(5770);
						string value4 = StringTable.StringTable.mA9PHmqYTe(5796);
						string value5 = StringTable.StringTable.mA9PHmqYTe(5822);
						string value6 = StringTable.StringTable.mA9PHmqYTe(5856);
						string value7 = StringTable.StringTable.mA9PHmqYTe(5894);
						string value8 = StringTable.StringTable.mA9PHmqYTe(5922);
						string value9 = StringTable.StringTable.mA9PHmqYTe(5942);
						string value10 = StringTable.StringTable.mA9PHmqYTe(5966);
						string value11 = StringTable.StringTable.mA9PHmqYTe(5990);
						string value12 = StringTable.StringTable.mA9PHmqYTe(6022);
						string value13 = StringTable.StringTable.mA9PHmqYTe(6058);
						string value14 = StringTable.StringTable.mA9PHmqYTe(6084);
						string value15 = StringTable.StringTable.mA9PHmqYTe(6108);
						string value16 = StringTable.StringTable.mA9PHmqYTe(6132);
						string value17 = StringTable.StringTable.mA9PHmqYTe(6156);
						string value18 = StringTable.StringTable.mA9PHmqYTe(6180);
						string value19 = StringTable.StringTable.mA9PHmqYTe(6206);
						string value20 = StringTable.StringTable.mA9PHmqYTe(6232);
						string value21 = StringTable.StringTable.mA9PHmqYTe(6258);
						string value22 = StringTable.StringTable.mA9PHmqYTe(6284);
						// This replacement runs before the label checks, so the checks see its
						// output rather than the original text.
						c[j] = c[j].Replace(value22, StringTable.StringTable.mA9PHmqYTe(6326));
						// heroLabel records which original seat label is the hero's. The last label
						// matched in the hand wins. That label is then used to rename the hero
						// wherever a parsed name equals heroLabel.
						if (c[j].Contains(value2) || c[j].Contains(value8))
						{
							heroLabel = StringTable.StringTable.mA9PHmqYTe(6370);
						}
						if (c[j].Contains(value3) || c[j].Contains(value9))
						{
							heroLabel = StringTable.StringTable.mA9PHmqYTe(6380);
						}
						if (c[j].Contains(value4) || c[j].Contains(value10))
						{
							heroLabel = StringTable.StringTable.mA9PHmqYTe(6400);
						}
						if (c[j].Contains(value5) || c[j].Contains(value11))
						{
							heroLabel = StringTable.StringTable.mA9PHmqYTe(6420);
						}
						if (c[j].Contains(value6) || c[j].Contains(value12))
						{
							heroLabel = StringTable.StringTable.mA9PHmqYTe(6442);
						}
						if (c[j].Contains(value7) || c[j].Contains(value13))
						{
							heroLabel = StringTable.StringTable.mA9PHmqYTe(6468);
						}
						if (c[j].Contains(value14) || c[j].Contains(value18))
						{
							heroLabel = StringTable.StringTable.mA9PHmqYTe(6484);
						}
						if (c[j].Contains(value15) || c[j].Contains(value19))
						{
							heroLabel = StringTable.StringTable.mA9PHmqYTe(6504);
						}
						if (c[j].Contains(value16) || c[j].Contains(value20))
						{
							heroLabel = StringTable.StringTable.mA9PHmqYTe(6524);
						}
						if (c[j].Contains(value17) || c[j].Contains(value21))
						{
							heroLabel = StringTable.StringTable.mA9PHmqYTe(6544);
						}
						// Eight entries collapse into five replacements, because some pairs share
						// a replacement. This merges alternative spellings into one form before
						// the later Contains checks look for them.
						string value23 = StringTable.StringTable.mA9PHmqYTe(6564);
						string value24 = StringTable.StringTable.mA9PHmqYTe(6616);
						string value25 = StringTable.StringTable.mA9PHmqYTe(6630);
						string value26 = StringTable.StringTable.mA9PHmqYTe(6646);
						string value27 = StringTable.StringTable.mA9PHmqYTe(6658);
						string value28 = StringTable.StringTable.mA9PHmqYTe(6690);
						string value29 = StringTable.StringTable.mA9PHmqYTe(6704);
						string value30 = StringTable.StringTable.mA9PHmqYTe(6716);
						c[j] = c[j].Replace(value23, StringTable.StringTable.mA9PHmqYTe(6732));
						c[j] = c[j].Replace(value24, StringTable.StringTable.mA9PHmqYTe(6732));
						c[j] = c[j].Replace(value25, StringTable.StringTable.mA9PHmqYTe(6746));
						c[j] = c[j].Replace(value27, StringTable.StringTable.mA9PHmqYTe(6762));
						c[j] = c[j].Replace(value26, StringTable.StringTable.mA9PHmqYTe(6762));
						c[j] = c[j].Replace(value28, StringTable.StringTable.mA9PHmqYTe(6774));
						c[j] = c[j].Replace(value29, StringTable.StringTable.mA9PHmqYTe(6774));
						c[j] = c[j].Replace(value30, StringTable.StringTable.mA9PHmqYTe(6788));
						// These two flags are only ever set to true, never back, so once the
						// hero's label matches they hold for the rest of the hand.
						if (heroLabel == StringTable.StringTable.mA9PHmqYTe(6420))
						{
							flag26 = true;
						}
						if (heroLabel == StringTable.StringTable.mA9PHmqYTe(6442))
						{
							flag24 = true;
						}
						// Every known hero label is replaced with the configured hero name. This
						// must run after heroLabel is set above, because the labels are no longer
						// present afterwards.
						c[j] = c[j].Replace(value2, current.heroName);
						c[j] = c[j].Replace(value3, current.heroName);
						c[j] = c[j].Replace(value4, current.heroName);
						c[j] = c[j].Replace(value5, current.heroName);
						c[j] = c[j].Replace(value6, current.heroName);
						c[j] = c[j].Replace(value7, current.heroName);
						c[j] = c[j].Replace(value8, current.heroName);
						c[j] = c[j].Replace(value9, current.heroName);
						c[j] = c[j].Replace(value10, current.heroName);
						c[j] = c[j].Replace(value11, current.heroName);
						c[j] = c[j].Replace(value12, current.heroName);
						c[j] = c[j].Replace(value13, current.heroName);
						c[j] = c[j].Replace(value14, current.heroName);
						c[j] = c[j].Replace(value15, current.heroName);
						c[j] = c[j].Replace(value16, current.heroName);
						c[j] = c[j].Replace(value17, current.heroName);
						c[j] = c[j].Replace(value18, current.heroName);
						c[j] = c[j].Replace(value19, current.heroName);
						c[j] = c[j].Replace(value20, current.heroName);
						c[j] = c[j].Replace(value21, current.heroName);
						// Two more single substitutions follow; the replacement entry of the
						// second is also the prefix that every rebuilt summary seat line starts
						// with.
						string value31 = StringTable.StringTable.mA9PHmqYTe(6804);
						c[j] = c[j].Replace(value31, StringTable.StringTable.mA9PHmqYTe(6816));
						string value32 = StringTable.StringTable.mA9PHmqYTe(6834);
						c[j] = c[j].Replace(value32, StringTable.StringTable.mA9PHmqYTe(6848));
						string value33 = StringTable.StringTable.mA9PHmqYTe(6862);
						string value34 = StringTable.StringTable.mA9PHmqYTe(6876);
						string value35 = StringTable.StringTable.mA9PHmqYTe(6900);
						string value36 = StringTable.StringTable.mA9PHmqYTe(6924);
						string value37 = StringTable.StringTable.mA9PHmqYTe(6948);
						string value38 = StringTable.StringTable.mA9PHmqYTe(6972);
						string value39 = StringTable.StringTable.mA9PHmqYTe(6996);
						string value40 = StringTable.StringTable.mA9PHmqYTe(7020);
						string value41 = StringTable.StringTable.mA9PHmqYTe(7050);
						string value42 = StringTable.StringTable.mA9PHmqYTe(7076);
						// Ten further substrings are mapped one to one. Later checks only look for
						// the replaced forms.
						c[j] = c[j].Replace(value33, StringTable.StringTable.mA9PHmqYTe(7096));
						c[j] = c[j].Replace(value34, StringTable.StringTable.mA9PHmqYTe(7108));
						c[j] = c[j].Replace(value35, StringTable.StringTable.mA9PHmqYTe(7130));
						c[j] = c[j].Replace(value36, StringTable.StringTable.mA9PHmqYTe(7152));
						c[j] = c[j].Replace(value37, StringTable.StringTable.mA9PHmqYTe(7174));
						c[j] = c[j].Replace(value38, StringTable.StringTable.mA9PHmqYTe(7196));
						c[j] = c[j].Replace(value39, StringTable.StringTable.mA9PHmqYTe(7218));
						c[j] = c[j].Replace(value40, StringTable.StringTable.mA9PHmqYTe(7240));
						c[j] = c[j].Replace(value41, StringTable.StringTable.mA9PHmqYTe(7268));
						c[j] = c[j].Replace(value42, StringTable.StringTable.mA9PHmqYTe(7292));
						if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(7310)))
						{
							// Without a ':' the whole line is taken as the name.
							string text18 = c[j].Split(new char[]
							{
								':'
							})[0].Trim();
							// The amount is the small blind plus the big blind. For example, 0.25
							// + 0.50 gives 0.75. The tournament form writes the sum unformatted and
							// without the currency prefix.
							c[j] = text18 + StringTable.StringTable.mA9PHmqYTe(7334) + (double.Parse(smallBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), "")) + double.Parse(bigBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), ""))).ToString(StringTable.StringTable.mA9PHmqYTe(7392));
							// The tournament form overwrites the formatted result just built, so
							// only one of the two forms survives.
							if (isTournament)
							{
								c[j] = string.Concat(new object[]
								{
									text18,
									StringTable.StringTable.mA9PHmqYTe(7334),
									double.Parse(smallBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), "")) +
									double.Parse(bigBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), ""))
								});
								c[j] = c[j].Replace(StringTable.StringTable.mA9PHmqYTe(4212), "");
							}
						}
						// Lines with this text are rebuilt from two named groups. If the pattern
						// fails, both groups are empty and the line becomes just the middle entry.
						// Cash games add a currency fragment to the pattern.
						if (ContainsText(c[j], StringTable.StringTable.mA9PHmqYTe(7406)))
						{
							Match match3 = Regex.Match(c[j], StringTable.StringTable.mA9PHmqYTe(7430) + (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(3816)) + StringTable.StringTable.mA9PHmqYTe(7488), RegexOptions.IgnoreCase);
							c[j] = match3.Groups[StringTable.StringTable.mA9PHmqYTe(7542)].Value + StringTable.StringTable.mA9PHmqYTe(7558) + match3.Groups[StringTable.StringTable.mA9PHmqYTe(7596)].Value.Trim();
						}
						// A count-based line is rebuilt from its name and count. A count of 1 gets
						// its own text; other counts get the number followed by one of three
						// suffixes, one for 2, one for 3 and a third for anything else, e.g. 4
						// takes the third suffix.
						Match match4 = Regex.Match(c[j], StringTable.StringTable.mA9PHmqYTe(7612), RegexOptions.IgnoreCase);
						if (match4.Success)
						{
							string text19 = match4.Groups[StringTable.StringTable.mA9PHmqYTe(7542)].Value.Trim();
							// int.Parse throws on a non-numeric count, which aborts the whole
							// hand.
							int num11 = int.Parse(match4.Groups[StringTable.StringTable.mA9PHmqYTe(7690)].Value.Trim());
							c[j] = text19 + StringTable.StringTable.mA9PHmqYTe(2412) + ((num11 == 1) ? StringTable.StringTable.mA9PHmqYTe(7702) : (StringTable.StringTable.mA9PHmqYTe(7744) + num11 + ((num11 == 2) ? StringTable.StringTable.mA9PHmqYTe(7818) : ((num11 == 3) ? StringTable.StringTable.mA9PHmqYTe(7810) : StringTable.StringTable.mA9PHmqYTe(7802))) + StringTable.StringTable.mA9PHmqYTe(7826)));
							// When the next line matches, its amount is appended using a number
							// format built from a captured group plus the shared format. That next
							// line is then replaced, so it is not rewritten again.
							Match match5 = Regex.Match(c[j + 1], StringTable.StringTable.mA9PHmqYTe(7842), RegexOptions.IgnoreCase);
							if (match5.Success)
							{
								c[j] += StringTable.StringTable.mA9PHmqYTe(7980) + ((num11 == 1) ? StringTable.StringTable.mA9PHmqYTe(8014) : StringTable.StringTable.mA9PHmqYTe(7994)) + StringTable.StringTable.mA9PHmqYTe(2412) + double.Parse(match5.Groups[StringTable.StringTable.mA9PHmqYTe(8034)].Value).ToString(match5.Groups[StringTable.StringTable.mA9PHmqYTe(8056)].Value + StringTable.StringTable.mA9PHmqYTe(4398));
								if (num11 == 1)
								{
									c[j] += StringTable.StringTable.mA9PHmqYTe(8086);
								}
								else
								{
									c[j] += StringTable.StringTable.mA9PHmqYTe(8128);
								}
								c[j + 1] = StringTable.StringTable.mA9PHmqYTe(3634);
							}
						}
						// Lines containing either text are replaced outright.
						if (ContainsText(c[j], StringTable.StringTable.mA9PHmqYTe(8134)) || ContainsText(c[j], StringTable.StringTable.mA9PHmqYTe(8156)))
						{
							c[j] = StringTable.StringTable.mA9PHmqYTe(3634);
						}
						// There are three outcomes. With neither flag set, flag24 decides between
						// the hero's name and a fixed text. flag5 alone always gives a second
						// fixed text, and flag6 always gives the hero's name.
						if (ContainsText(c[j], StringTable.StringTable.mA9PHmqYTe(8184)))
						{
							if (!flag5 & !flag6)
							{
								if (flag24)
								{
									c[j] = current.heroName + StringTable.StringTable.mA9PHmqYTe(8220) + smallBlind;
								}
								else
								{
									c[j] = StringTable.StringTable.mA9PHmqYTe(8264) + smallBlind;
								}
							}
							else
							{
								if (flag5)
								{
									c[j] = StringTable.StringTable.mA9PHmqYTe(8330) + smallBlind;
								}
								else
								{
									if (flag6)
									{
										c[j] = current.heroName + StringTable.StringTable.mA9PHmqYTe(8220) + smallBlind;
									}
								}
							}
						}
						// flag26 alone decides whether the big-blind line names the hero or uses a
						// fixed text.
						if (ContainsText(c[j], StringTable.StringTable.mA9PHmqYTe(8386)))
						{
							if (flag26)
							{
								c[j] = current.heroName + StringTable.StringTable.mA9PHmqYTe(8420) + bigBlind;
							}
							else
							{
								c[j] = StringTable.StringTable.mA9PHmqYTe(8460) + bigBlind;
							}
						}
						// Only the hero's own line is kept, rebuilt with the hero's card value
						// from playerCards. Any other player's line with this text is replaced.
						if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(8518)))
						{
							if (c[j].Contains(current.heroName))
							{
								c[j] = StringTable.StringTable.mA9PHmqYTe(8562) + current.heroName + StringTable.StringTable.mA9PHmqYTe(2412) + playerCards[current.heroName];
							}
							else
							{
								c[j] = StringTable.StringTable.mA9PHmqYTe(3634);
							}
						}
						if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(8584)))
						{
							// The amount is read after the first '$', or in a tournament, where
							// chips have no sign, from the last word of the line. An amount above
							// the small blind is written as a big-blind post.
							// Anything else is written as a small-blind post. flag27 becomes true
							// only if the first such post was a small blind, and any later
							// big-blind post resets it to false.
							double num12 = double.Parse(isTournament ? c[j].Trim().Split(new char[]
							{
								' '
							}).Last() : c[j].Split(new char[]
							{
								'$'
							})[1].Trim());
							// The poster's name is the text before the first ':'.
							string text20 = c[j].Split(new char[]
							{
								':'
							})[0].Trim();
							// For example, with smallBlind "$0.25", a post of 0.50 is written as a
							// big-blind post and a post of 0.25 as a small-blind post. The parse
							// strips the currency and two wrapper entries first.
							if (num12 > double.Parse(smallBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), "").Replace(StringTable.StringTable.mA9PHmqYTe(4410), "").Replace(StringTable.StringTable.mA9PHmqYTe(4416), "").Trim()))
							{
								c[j] = text20 + StringTable.StringTable.mA9PHmqYTe(8420) + bigBlind;
								flag27 = new bool?(false);
							}
							else
							{
								c[j] = text20 + StringTable.StringTable.mA9PHmqYTe(8220) + smallBlind;
								if (flag27 == null)
								{
									flag27 = new bool?(true);
								}
							}
						}
						// A line with any of the six texts is replaced, except that lines with the
						// second text survive when randomizePlayerID is on.
						if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(8608)) || c[j].Contains(StringTable.StringTable.mA9PHmqYTe(8644)) || c[j].Contains(StringTable.StringTable.mA9PHmqYTe(8680)) || c[j].Contains(StringTable.StringTable.mA9PHmqYTe(8704)) || c[j].Contains(StringTable.StringTable.mA9PHmqYTe(8732)) || c[j].Contains(StringTable.StringTable.mA9PHmqYTe(8760)))
						{
							if (!c[j].Contains(StringTable.StringTable.mA9PHmqYTe(8644)) || !current.randomizePlayerID)
							{
								c[j] = StringTable.StringTable.mA9PHmqYTe(3634);
							}
						}
						// The line is rebuilt as an entry, the matched amount, another entry and
						// the name. For cash games the pattern adds the currency fragment and the
						// amount gains the currency prefix.
						if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(8790)))
						{
							string digitPattern = StringTable.StringTable.mA9PHmqYTe(8840) + (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(3816)) + StringTable.StringTable.mA9PHmqYTe(7488);
							Match match6 = Regex.Match(c[j], digitPattern, RegexOptions.IgnoreCase);
							string amount = (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(4212)) + match6.Groups[StringTable.StringTable.mA9PHmqYTe(7596)].Value;
							// text15 keeps the last such name for the summary check on zero pot
							// totals.
							text15 = c[j].Split(new char[]
							{
								':'
							})[0].Trim();
							c[j] = StringTable.StringTable.mA9PHmqYTe(8906) + amount + StringTable.StringTable.mA9PHmqYTe(8938) + text15;
						}
						// Action lines go through ExtractPriceLine, which sees the current
						// section, both blinds as numbers and the hero flags, and returns the
						// rewritten line.
						if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(8970)))
						{
							string playerName = c[j].Split(new char[]
							{
								':'
							})[0].Trim();
							// checkToFold is the out result that asks for the original line to be
							// moved.
							bool checkToFold;
							// logLine keeps the text from before ExtractPriceLine, so the moved
							// copy is the unrewritten line. It is rewritten when the loop reaches
							// it at its new place.
							string logLine = c[j];
							// When ExtractPriceLine reports that the action is out of order, the
							// original line is moved next to the action of the neighbouring player
							// in the map. The neighbour is the next key when this player is first,
							// or when the player is not found, since playerIndex stays 0. Otherwise it
							// is the previous key.
							c[j] = this.ExtractPriceLine(c, j, currentSection, playerName, heroNameBox.Text, kind, format, double.Parse(smallBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), "")), double.Parse(bigBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), "")), heroNameBox.Text.Equals(playerName), flag24, flag26, flag5, out checkToFold);
							if (checkToFold)
							{
								// NameValueCollection keys keep insertion order, so the neighbour
								// is the one next to the player in the order that BuildPlayerMap
								// added them.
								int playerIndex = 0;
								for (int k = 0; k < playerCards.Count; k++)
								{
									if (playerCards.Keys[k].Equals(playerName))
									{
										playerIndex = k;
										break;
									}
								}
								bool neighbourIsPrevious = playerIndex != 0;
								// This needs at least two keys; with a single key, Keys[1] throws
								// and the hand is aborted.
								string neighbourName = playerCards.Keys[playerIndex + ((!neighbourIsPrevious) ? 1 : -1)].Trim().ToUpper();
								bool afterSection = false;
								// Only lines after the next section marker are compared.
								// The line is inserted after the neighbour when playerIndex != 0, and
								// before the neighbour when playerIndex == 0. The insert happens before
								// RemoveAt(j), and j is then decremented so that the line now at j
								// is processed next.
								for (int l = j; l < c.Length; l++)
								{
									if (afterSection)
									{
										// Lines whose lowercase text contains this entry are
										// skipped and never match a neighbour.
										if (c[l].ToLower().Contains(StringTable.StringTable.mA9PHmqYTe(8990)))
										{
											continue;
										}
										// The name is the text before the first separator entry. A
										// line without it gives an empty name, and a name
										// containing the hero marker is treated as the hero.
										string lineName = c[l].Contains(StringTable.StringTable.mA9PHmqYTe(9014)) ? c[l].Substring(0, c[l].IndexOf(StringTable.StringTable.mA9PHmqYTe(9014))).Trim() : "";
										if (lineName.Contains(StringTable.StringTable.mA9PHmqYTe(9020)))
										{
											lineName = current.heroName;
										}
										lineName = lineName.Trim().ToUpper();
										if (lineName.Equals(neighbourName))
										{
											// For example, with j = 10 and the neighbour at 14 as
											// previous, the insert at 15 and the removal at 10
											// leave the neighbour at 13 and the line at 14,
											// directly after it. When the player is first, the
											// insert at 14 leaves the line at 13 and the neighbour
											// at 14, directly before it.
											List<string> list = new List<string>(c);
											list.Insert(neighbourIsPrevious ? (l + 1) : l, logLine);
											list.RemoveAt(j);
											c = list.ToArray();
											j--;
											break;
										}
									}
									if (c[l].Contains(StringTable.StringTable.mA9PHmqYTe(5564)))
									{
										afterSection = true;
									}
								}
							}
						}
						// Showdown lines are rewritten only after the section line has been
						// inserted once (flag25). Each name is mapped back to the hero when it
						// equals heroLabel.
						if (currentSection == StringTable.StringTable.mA9PHmqYTe(5710) & flag25 && c[j].Contains(StringTable.StringTable.mA9PHmqYTe(5690)))
						{
							// Lines with this entry take their cards from the brackets and, when
							// that split fails, fall back to the player's map value with two
							// entries stripped. The other branch has no fallback and throws
							// without brackets.
							if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(9032)))
							{
								string text22 = c[j].Split(new char[]
								{
									':'
								})[0].Trim();
								if (text22 == heroLabel)
								{
									text22 = current.heroName;
								}
								// The text after the first '(' with one entry removed is passed to
								// BuildFormulaText together with the cards.
								string text23 = c[j].Split(new char[]
								{
									'('
								})[1].Replace(StringTable.StringTable.mA9PHmqYTe(4416), "").Trim();
								string[] array;
								try
								{
									array = c[j].Split(new char[]
									{
										'['
									})[1].Split(new char[]
									{
										']'
									})[0].Trim().Split(new char[]
									{
										' '
									});
								}
								catch (Exception)
								{
									array = playerCards[text22].Replace(StringTable.StringTable.mA9PHmqYTe(9054), "").Replace(StringTable.StringTable.mA9PHmqYTe(9060), "").Split(new char[]
									{
										' '
									});
								}
								// Only the first card list seen per player is kept. Later summary
								// lines reuse it.
								if (!cardsByPlayer.ContainsKey(text22))
								{
									cardsByPlayer.Add(text22, array);
								}
								// Each card token is cut to its first character, e.g. Kd becomes
								// K. cardsByPlayer holds the same array, so the stored cards are
								// shortened too. An empty token from a double space makes [0]
								// throw.
								for (int m = 0; m <= array.Length - 1; m++)
								{
									array[m] = array[m][0].ToString();
								}
								string text24 = this.BuildFormulaText(text23, array);
								// The showdown line becomes the name, the player's map value and
								// the formula text.
								c[j] = text22 + StringTable.StringTable.mA9PHmqYTe(9066) + playerCards[text22] + StringTable.StringTable.mA9PHmqYTe(2412) + text24;
								shownPlayers[text22] = true;
							}
							else
							{
								string text25 = c[j].Split(new char[]
								{
									':'
								})[0].Trim();
								if (text25 == heroLabel)
								{
									text25 = current.heroName;
								}
								string text26 = c[j].Split(new char[]
								{
									'('
								})[1].Replace(StringTable.StringTable.mA9PHmqYTe(4416), "").Trim();
								string[] array2 = c[j].Split(new char[]
								{
									'['
								})[1].Split(new char[]
								{
									']'
								})[0].Trim().Split(new char[]
								{
									' '
								});
								if (!cardsByPlayer.ContainsKey(text25))
								{
									cardsByPlayer.Add(text25, array2);
								}
								for (int n = 0; n <= array2.Length - 1; n++)
								{
									array2[n] = array2[n][0].ToString();
								}
								string text27 = this.BuildFormulaText(text26, array2);
								c[j] = text25 + StringTable.StringTable.mA9PHmqYTe(9066) + playerCards[text25] + StringTable.StringTable.mA9PHmqYTe(2412) + text27;
								shownPlayers[text25] = true;
							}
						}
						// The first line seen in this section is replaced by the section value,
						// and each later line up to the second-to-last moves down one slot. The
						// array length does not change: the old second-to-last line is dropped and
						// the last line stays as it was. For example, with X at 5, Y at 6, Z at 7
						// and a last line at 8, the result is section, X, Y, last, and X is
						// handled on the next pass.
						if (currentSection == StringTable.StringTable.mA9PHmqYTe(5710) && !flag25)
						{
							string text28 = "";
							int num14 = j;
							while (num14 < c.Length - 1)
							{
								if (num14 == j)
								{
									text28 = c[num14];
									c[num14] = currentSection;
								}
								else
								{
									string shifted = text28;
									text28 = c[num14];
									c[num14] = shifted;
								}
								num14++;
							}
							flag25 = true;
						}
						// Lines with this text are rebuilt from a name and an amount. The amount
						// is added to num6 before any reduction below, so the later remainder uses
						// the unreduced value.
						if (ContainsText(c[j], StringTable.StringTable.mA9PHmqYTe(9086)))
						{
							Match match7 = Regex.Match(c[j], StringTable.StringTable.mA9PHmqYTe(9116) + (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(3816)) + StringTable.StringTable.mA9PHmqYTe(7488), RegexOptions.IgnoreCase);
							double num15 = double.Parse(match7.Groups[StringTable.StringTable.mA9PHmqYTe(7596)].Value.Trim());
							// num6 collects every amount on these lines so that the pot total
							// line can show the remainder.
							num6 += num15;
							string text29 = match7.Groups[StringTable.StringTable.mA9PHmqYTe(7542)].Value.Trim();
							// The suffix comes from the line's own lowercase text; only when that
							// is absent does flag4 supply a different suffix.
							bool flag90 = c[j].ToLower().Contains(StringTable.StringTable.mA9PHmqYTe(9202));
							string text30 = (flag90 ? StringTable.StringTable.mA9PHmqYTe(9214) : "");
							if (flag4 && text30 == "")
							{
								text30 = StringTable.StringTable.mA9PHmqYTe(9228);
							}
							// In the pot-limit setting, when IsSingleSeatSection is true, the
							// amount loses the gap between the blinds, and a new line carrying
							// that gap is inserted before the current one, naming the hero when
							// flag26 is set. For example, blinds 0.25 and 0.50 take 0.25 off an
							// amount of 3.00, leaving 2.75. j is increased so it still points at
							// this line.
							bool flag92 = this.IsSingleSeatSection(c, playerCards, heroName);
							if (current.pst == PokerSystemType.PotLimit && flag92)
							{
								double num16 = double.Parse(bigBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), ""));
								num16 -= double.Parse(smallBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), ""));
								num15 -= num16;
								List<string> list2 = new List<string>(c);
								list2.Insert(j, string.Concat(new object[]
								{
									StringTable.StringTable.mA9PHmqYTe(8906),
									isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(4212),
									num16,
									StringTable.StringTable.mA9PHmqYTe(8938),
									flag26 ? heroName : StringTable.StringTable.mA9PHmqYTe(6420)
								}));
								c = list2.ToArray();
								j++;
							}
							if (flag90)
							{
								string text31 = "";
								decimal num17;
								// seatTotalFound stays set for the rest of the hand. It also
								// changes the pot total and the summary amounts below.
								seatTotalFound = TryGetSeatTotal(c, out text31, out num17);
								// The same gap between the blinds is taken off the amount here,
								// and seatTotalFound carries that adjustment on to the pot total
								// and summary lines.
								if (seatTotalFound)
								{
									double num18 = double.Parse(bigBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), ""));
									num18 -= double.Parse(smallBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), ""));
									num15 -= num18;
								}
							}
							// The amount is written with plain ToString, so it is not padded to a
							// fixed number of decimals.
							string str4 = (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(4212)) + num15.ToString();
							c[j] = text29 + StringTable.StringTable.mA9PHmqYTe(9242) + str4 + StringTable.StringTable.mA9PHmqYTe(9268) + text30 + StringTable.StringTable.mA9PHmqYTe(9284);
						}
						if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(9294)))
						{
							// The total is read from the text before the first '|', with one
							// entry, a wrapper entry and the currency removed. No '|' leaves the
							// whole line to be parsed.
							num10 = double.Parse(c[j].Split(new char[]
							{
								'|'
							})[0].Replace(StringTable.StringTable.mA9PHmqYTe(9294), "").Replace(StringTable.StringTable.mA9PHmqYTe(4416), "").Replace(StringTable.StringTable.mA9PHmqYTe(4212), "").Trim());
							// The remainder is computed before any adjustment to num10. For
							// example, a total of 10.00 with 9.50 collected gives 0.50.
							string text32 = (num10 - num6).ToString(StringTable.StringTable.mA9PHmqYTe(7392));
							// The blind gap is taken off the shown total under the same pot-limit
							// test, or whenever seatTotalFound was set earlier in the hand.
							if (current.pst == PokerSystemType.PotLimit && this.IsSingleSeatSection(c, playerCards, heroName) || seatTotalFound)
							{
								double num20 = double.Parse(bigBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), ""));
								double num21 = double.Parse(smallBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), ""));
								num10 -= num20 - num21;
							}
							string str5 = (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(4212)) + num10.ToString();
							// The tournament form omits the remainder and only shows the adjusted
							// total.
							if (isTournament)
							{
								c[j] = StringTable.StringTable.mA9PHmqYTe(9318) + str5 + StringTable.StringTable.mA9PHmqYTe(9342);
							}
							else
							{
								c[j] = StringTable.StringTable.mA9PHmqYTe(9318) + str5 + StringTable.StringTable.mA9PHmqYTe(9364) + text32.Replace(StringTable.StringTable.mA9PHmqYTe(4410), "").Replace(StringTable.StringTable.mA9PHmqYTe(4416), "");
							}
						}
						// With hole cards on, the player's map value is appended; otherwise a
						// fixed entry is used. Either way the player counts as shown.
						if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(9384)))
						{
							string text33 = c[j].Split(new char[]
							{
								':'
							})[0].Trim();
							if (enableHoleCards)
							{
								c[j] = text33 + StringTable.StringTable.mA9PHmqYTe(9066) + playerCards[text33];
							}
							else
							{
								c[j] = text33 + StringTable.StringTable.mA9PHmqYTe(9418);
							}
							shownPlayers[text33] = true;
						}
						// Summary seat lines are rewritten only while currentSection equals the
						// marker exactly and the line starts with this prefix. When heroNameExt
						// equals one specific entry, the inline amounts are summed first.
						if (currentSection == StringTable.StringTable.mA9PHmqYTe(5072) && c[j].StartsWith(StringTable.StringTable.mA9PHmqYTe(4144)))
						{
							if (heroNameExt != null && heroNameExt.Equals(StringTable.StringTable.mA9PHmqYTe(4100)))
							{
								c[j] = this.SumInlineAmounts(c[j]);
							}
							// Two patterns share a prefix. match9 is tried first, and match8 is
							// only used when match9 fails.
							Match match8 = Regex.Match(c[j], StringTable.StringTable.mA9PHmqYTe(9460) + (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(3816)) + StringTable.StringTable.mA9PHmqYTe(9548), RegexOptions.IgnoreCase);
							Match match9 = Regex.Match(c[j], StringTable.StringTable.mA9PHmqYTe(9460) + (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(3816)) + StringTable.StringTable.mA9PHmqYTe(9614), RegexOptions.IgnoreCase);
							if (match9.Success)
							{
								int seat = int.Parse(match9.Groups[StringTable.StringTable.mA9PHmqYTe(3902)].Value);
								string text34 = match9.Groups[StringTable.StringTable.mA9PHmqYTe(7542)].Value.Trim().Replace(StringTable.StringTable.mA9PHmqYTe(9706), string.Empty).Replace(StringTable.StringTable.mA9PHmqYTe(9716), string.Empty);
								// The card lookup uses the name as written, before it is mapped to
								// the hero name. A name absent from playerCards gives null, which
								// selects the no-cards form below.
								string str6 = playerCards[text34];
								if (text34.Equals(heroLabel))
								{
									text34 = current.heroName;
								}
								// The seat label is chosen in order: default, playersCount,
								// bigBlindSeat (with one of two variants by flag5 | flag6), then
								// num3. Later assignments win, so a seat equal to both
								// playersCount and num3 gets the num3 label. Every summary branch
								// below repeats this order.
								string text35 = StringTable.StringTable.mA9PHmqYTe(2412);
								if (seat == playersCount)
								{
									text35 = StringTable.StringTable.mA9PHmqYTe(9820);
								}
								if (seat == bigBlindSeat)
								{
									if (flag5 | flag6)
									{
										text35 = StringTable.StringTable.mA9PHmqYTe(9850);
									}
									else
									{
										text35 = StringTable.StringTable.mA9PHmqYTe(9902);
									}
								}
								if (seat == num3)
								{
									text35 = StringTable.StringTable.mA9PHmqYTe(9936);
								}
								double num22 = double.Parse(match9.Groups[StringTable.StringTable.mA9PHmqYTe(7596)].Value.Trim());
								// This branch applies the blind-gap reduction only under the
								// pot-limit test, not when seatTotalFound is set.
								if (current.pst == PokerSystemType.PotLimit && this.IsSingleSeatSection(c, playerCards, heroName))
								{
									double num23 = double.Parse(bigBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), ""));
									double num24 = double.Parse(smallBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), ""));
									num22 -= num23 - num24;
								}
								string str7 = StringTable.StringTable.mA9PHmqYTe(4410) + (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(4212)) + num22 + StringTable.StringTable.mA9PHmqYTe(4416);
								if (enableHoleCards)
								{
									c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + seat.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text34 + text35 + ((str6 == null) ? StringTable.StringTable.mA9PHmqYTe(10000) : (StringTable.StringTable.mA9PHmqYTe(9960) + str6 + StringTable.StringTable.mA9PHmqYTe(9978))) + str7;
								}
								else
								{
									c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + seat.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text34 + text35 + StringTable.StringTable.mA9PHmqYTe(10000) + str7;
								}
							}
							else
							{
								if (match8.Success)
								{
									// flag7 splits summary lines by whether they contain a further
									// entry. The two branches differ only in that the second also
									// applies the blind-gap reduction when seatTotalFound is set.
									if (flag7)
									{
										if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(10024)))
										{
											string text36 = match8.Groups[StringTable.StringTable.mA9PHmqYTe(7542)].Value.Trim();
											// The seat number is the text before the first ':'
											// with the seat prefix removed; a non-numeric result
											// throws.
											int num25 = int.Parse(c[j].Split(new char[]
											{
												':'
											})[0].Replace(StringTable.StringTable.mA9PHmqYTe(6848), ""));
											if (text36 == heroLabel)
											{
												text36 = current.heroName;
											}
											string text37 = StringTable.StringTable.mA9PHmqYTe(2412);
											if (num25 == playersCount)
											{
												text37 = StringTable.StringTable.mA9PHmqYTe(9820);
											}
											if (num25 == bigBlindSeat)
											{
												if (flag5 | flag6)
												{
													text37 = StringTable.StringTable.mA9PHmqYTe(9850);
												}
												else
												{
													text37 = StringTable.StringTable.mA9PHmqYTe(9902);
												}
											}
											if (num25 == num3)
											{
												text37 = StringTable.StringTable.mA9PHmqYTe(9936);
											}
											// The text between the separator entry and the first
											// '[' is passed to BuildFormulaText.
											string text38 = c[j].Split(new string[]
											{
												StringTable.StringTable.mA9PHmqYTe(10038)
											}, StringSplitOptions.None)[1].Split(new char[]
											{
												'['
											})[0].Trim();
											// A player with no stored showdown cards gets one
											// empty token, which the length check below keeps from
											// throwing.
											string[] array3 = cardsByPlayer.ContainsKey(text36) ? cardsByPlayer[text36] : new string[]
											{
												string.Empty
											};
											string text39 = playerCards[text36];
											for (int num26 = 0; num26 <= array3.Length - 1; num26++)
											{
												array3[num26] = array3[num26].Length > 0 ? array3[num26][0].ToString() : string.Empty;
											}
											// The formula text has one entry replaced before it is
											// placed in the line.
											string text40 = this.BuildFormulaText(text38, array3).Replace(StringTable.StringTable.mA9PHmqYTe(10054), StringTable.StringTable.mA9PHmqYTe(10066));
											double num27 = double.Parse(match8.Groups[StringTable.StringTable.mA9PHmqYTe(7596)].Value.Trim());
											if (current.pst == PokerSystemType.PotLimit && this.IsSingleSeatSection(c, playerCards, heroName))
											{
												double num28 = double.Parse(bigBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), ""));
												double num29 = double.Parse(smallBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), ""));
												num27 -= num28 - num29;
											}
											string str8 = StringTable.StringTable.mA9PHmqYTe(4410) + (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(4212)) + num27 + StringTable.StringTable.mA9PHmqYTe(4416);
											// Cards and formula are shown when HasFollowingLine
											// finds a later line for the player or hole cards are
											// on; otherwise a fixed no-cards entry is used.
											if (this.HasFollowingLine(c, text36) || enableHoleCards)
											{
												c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num25.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text36 + text37 + StringTable.StringTable.mA9PHmqYTe(9960) + text39 + StringTable.StringTable.mA9PHmqYTe(9978) + str8 + StringTable.StringTable.mA9PHmqYTe(10038) + text40.Replace(StringTable.StringTable.mA9PHmqYTe(4410), "").Replace(StringTable.StringTable.mA9PHmqYTe(4416), "");
											}
											else
											{
												c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num25.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text36 + text37 + StringTable.StringTable.mA9PHmqYTe(10000) + str8;
											}
										}
										else
										{
											string text41 = match8.Groups[StringTable.StringTable.mA9PHmqYTe(7542)].Value.Trim();
											int num30 = int.Parse(c[j].Split(new char[]
											{
												':'
											})[0].Replace(StringTable.StringTable.mA9PHmqYTe(6848), ""));
											if (text41 == heroLabel)
											{
												text41 = current.heroName;
											}
											string text42 = StringTable.StringTable.mA9PHmqYTe(2412);
											if (num30 == playersCount)
											{
												text42 = StringTable.StringTable.mA9PHmqYTe(9820);
											}
											if (num30 == bigBlindSeat)
											{
												if (flag5 | flag6)
												{
													text42 = StringTable.StringTable.mA9PHmqYTe(9850);
												}
												else
												{
													text42 = StringTable.StringTable.mA9PHmqYTe(9902);
												}
											}
											if (num30 == num3)
											{
												text42 = StringTable.StringTable.mA9PHmqYTe(9936);
											}
											string text43 = c[j].Split(new string[]
											{
												StringTable.StringTable.mA9PHmqYTe(10038)
											}, StringSplitOptions.None)[1].Split(new char[]
											{
												'['
											})[0].Trim();
											string[] array4 = cardsByPlayer.ContainsKey(text41) ? cardsByPlayer[text41] : new string[]
											{
												string.Empty
											};
											string text44 = playerCards[text41];
											for (int num31 = 0; num31 <= array4.Length - 1; num31++)
											{
												array4[num31] = array4[num31].Length > 0 ? array4[num31][0].ToString() : string.Empty;
											}
											string text45 = this.BuildFormulaText(text43, array4).Replace(StringTable.StringTable.mA9PHmqYTe(10054), StringTable.StringTable.mA9PHmqYTe(10066));
											double num32 = double.Parse(match8.Groups[StringTable.StringTable.mA9PHmqYTe(7596)].Value.Trim());
											if ((current.pst == PokerSystemType.PotLimit && this.IsSingleSeatSection(c, playerCards, heroName)) || seatTotalFound)
											{
												double num33 = double.Parse(bigBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), ""));
												double num34 = double.Parse(smallBlind.Replace(StringTable.StringTable.mA9PHmqYTe(4212), ""));
												num32 -= num33 - num34;
											}
											string str9 = StringTable.StringTable.mA9PHmqYTe(4410) + (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(4212)) + num32 + StringTable.StringTable.mA9PHmqYTe(4416);
											if (this.HasFollowingLine(c, text41) || enableHoleCards)
											{
												c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num30.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text41 + text42 + StringTable.StringTable.mA9PHmqYTe(9960) + text44 + StringTable.StringTable.mA9PHmqYTe(9978) + str9 + StringTable.StringTable.mA9PHmqYTe(10038) + text45.Replace(StringTable.StringTable.mA9PHmqYTe(4410), "").Replace(StringTable.StringTable.mA9PHmqYTe(4416), "");
											}
											else
											{
												c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num30.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text41 + text42 + StringTable.StringTable.mA9PHmqYTe(10000) + str9;
											}
										}
									}
									else
									{
										// Without flag7, the pattern's last fragment depends on
										// whether the line contains one entry. This match is
										// case-sensitive, unlike the other patterns here.
										Match match10 = Regex.Match(c[j], StringTable.StringTable.mA9PHmqYTe(10080) + (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(3816)) + StringTable.StringTable.mA9PHmqYTe(10168) + (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(9054)) ? StringTable.StringTable.mA9PHmqYTe(4360) : StringTable.StringTable.mA9PHmqYTe(10234)));
										string text46 = match10.Groups[StringTable.StringTable.mA9PHmqYTe(7542)].Value.Trim();
										int num35 = int.Parse(match10.Groups[StringTable.StringTable.mA9PHmqYTe(3902)].Value);
										if (text46 == heroLabel)
										{
											text46 = current.heroName;
										}
										string text47 = StringTable.StringTable.mA9PHmqYTe(2412);
										if (num35 == playersCount)
										{
											text47 = StringTable.StringTable.mA9PHmqYTe(9820);
										}
										if (num35 == bigBlindSeat)
										{
											if (flag5 | flag6)
											{
												text47 = StringTable.StringTable.mA9PHmqYTe(9850);
											}
											else
											{
												text47 = StringTable.StringTable.mA9PHmqYTe(9902);
											}
										}
										if (num35 == num3)
										{
											text47 = StringTable.StringTable.mA9PHmqYTe(9936);
										}
										// The amount is wrapped in two entries; tournaments then
										// drop the currency.
										string str10 = StringTable.StringTable.mA9PHmqYTe(10240) + match10.Groups[StringTable.StringTable.mA9PHmqYTe(7596)].Value.Trim() + StringTable.StringTable.mA9PHmqYTe(4416);
										if (isTournament)
										{
											str10 = str10.Replace(StringTable.StringTable.mA9PHmqYTe(4212), "");
										}
										// For the player written with this label, or with the
										// other label when flag26 is set, the amount is replaced
										// by the smallBlind string whenever IsSingleSeatSection is
										// true.
										if (text46.Equals(StringTable.StringTable.mA9PHmqYTe(6420)) || (flag26 && text46.Equals(StringTable.StringTable.mA9PHmqYTe(10248))))
										{
											if (this.IsSingleSeatSection(c, playerCards, heroName))
											{
												str10 = smallBlind;
											}
										}
										c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num35.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text46 + text47 + StringTable.StringTable.mA9PHmqYTe(10000) + str10;
									}
								}
								else
								{
									// Lines without either pattern match but with this entry take
									// the name from after ':' up to the next entry.
									if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(10260)))
									{
										int num36 = int.Parse(c[j].Split(new char[]
										{
											':'
										})[0].Replace(StringTable.StringTable.mA9PHmqYTe(6848), ""));
										string text48 = c[j].Split(new char[]
										{
											':'
										})[1].Trim().Split(new string[]
										{
											StringTable.StringTable.mA9PHmqYTe(10280)
										}, StringSplitOptions.None)[0].Trim();
										if (text48 == heroLabel)
										{
											text48 = current.heroName;
										}
										string text49 = StringTable.StringTable.mA9PHmqYTe(2412);
										if (num36 == playersCount)
										{
											text49 = StringTable.StringTable.mA9PHmqYTe(9820);
										}
										if (num36 == bigBlindSeat)
										{
											if (flag5 | flag6)
											{
												text49 = StringTable.StringTable.mA9PHmqYTe(9850);
											}
											else
											{
												text49 = StringTable.StringTable.mA9PHmqYTe(9902);
											}
										}
										if (num36 == num3)
										{
											text49 = StringTable.StringTable.mA9PHmqYTe(9936);
										}
										if (enableHoleCards || this.HasFollowingLine(c, text48))
										{
											c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num36.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text48 + text49 + StringTable.StringTable.mA9PHmqYTe(9960) + playerCards[text48];
										}
										else
										{
											c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num36.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text48 + text49 + StringTable.StringTable.mA9PHmqYTe(10304);
										}
									}
									else
									{
										// Lines with either entry come in two shapes. Lines with
										// the showdown entry, or without another entry, take their
										// cards from after '['; the rest take them from after a
										// '-' inside the brackets.
										if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(10320)) || c[j].Contains(StringTable.StringTable.mA9PHmqYTe(10342)))
										{
											if (c[j].Contains(StringTable.StringTable.mA9PHmqYTe(9032)) || !c[j].Contains(StringTable.StringTable.mA9PHmqYTe(4354)))
											{
												int num37 = int.Parse(c[j].Split(new char[]
												{
													':'
												})[0].Replace(StringTable.StringTable.mA9PHmqYTe(6848), ""));
												string text50 = c[j].Split(new char[]
												{
													':'
												})[1].Trim().Split(new string[]
												{
													StringTable.StringTable.mA9PHmqYTe(10364),
													StringTable.StringTable.mA9PHmqYTe(10380)
												}, StringSplitOptions.None)[0].Trim();
												if (text50 == heroLabel)
												{
													text50 = current.heroName;
												}
												string text51 = StringTable.StringTable.mA9PHmqYTe(2412);
												if (num37 == playersCount)
												{
													text51 = StringTable.StringTable.mA9PHmqYTe(9820);
												}
												if (num37 == bigBlindSeat)
												{
													if (flag5 | flag6)
													{
														text51 = StringTable.StringTable.mA9PHmqYTe(9850);
													}
													else
													{
														text51 = StringTable.StringTable.mA9PHmqYTe(9902);
													}
												}
												if (num37 == num3)
												{
													text51 = StringTable.StringTable.mA9PHmqYTe(9936);
												}
												string text52 = c[j].Split(new string[]
												{
													StringTable.StringTable.mA9PHmqYTe(10038)
												}, StringSplitOptions.None)[1].Split(new char[]
												{
													'['
												})[0].Trim();
												string[] array5 = c[j].Split(new string[]
												{
													StringTable.StringTable.mA9PHmqYTe(10038)
												}, StringSplitOptions.None)[1].Split(new char[]
												{
													'['
												})[1].Replace(StringTable.StringTable.mA9PHmqYTe(9060), "").Trim().Split(new char[]
												{
													' '
												});
												string text53 = playerCards[text50];
												for (int num38 = 0; num38 <= array5.Length - 1; num38++)
												{
													array5[num38] = array5[num38][0].ToString();
												}
												string text54 = this.BuildFormulaText(text52, array5).Replace(StringTable.StringTable.mA9PHmqYTe(10054), StringTable.StringTable.mA9PHmqYTe(10066));
												// With hole cards on, the map value is always shown
												// and the formula is added when HasFollowingLine is
												// true. With hole cards off, both appear only when
												// it is true, and otherwise the fixed no-cards entry
												// is written.
												bool flag150 = this.HasFollowingLine(c, text50);
												if (enableHoleCards)
												{
													if (flag150)
													{
														c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num37.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text50 + text51 + StringTable.StringTable.mA9PHmqYTe(9960) + text53 + StringTable.StringTable.mA9PHmqYTe(10396) + text54.Replace(StringTable.StringTable.mA9PHmqYTe(4410), "").Replace(StringTable.StringTable.mA9PHmqYTe(4416), "");
													}
													else
													{
														c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num37.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text50 + text51 + StringTable.StringTable.mA9PHmqYTe(9960) + text53;
													}
												}
												else if (flag150)
												{
													c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num37.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text50 + text51 + StringTable.StringTable.mA9PHmqYTe(9960) + text53 + StringTable.StringTable.mA9PHmqYTe(10396) + text54.Replace(StringTable.StringTable.mA9PHmqYTe(4410), "").Replace(StringTable.StringTable.mA9PHmqYTe(4416), "");
												}
												else
												{
													c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num37.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text50 + text51 + StringTable.StringTable.mA9PHmqYTe(10304);
												}
											}
											else
											{
												int num39 = int.Parse(c[j].Split(new char[]
												{
													':'
												})[0].Replace(StringTable.StringTable.mA9PHmqYTe(6848), ""));
												string text55 = c[j].Split(new char[]
												{
													':'
												})[1].Trim().Split(new string[]
												{
													StringTable.StringTable.mA9PHmqYTe(10364),
													StringTable.StringTable.mA9PHmqYTe(10430)
												}, StringSplitOptions.None)[0].Trim();
												if (text55 == heroLabel)
												{
													text55 = current.heroName;
												}
												string text56 = StringTable.StringTable.mA9PHmqYTe(2412);
												if (num39 == playersCount)
												{
													text56 = StringTable.StringTable.mA9PHmqYTe(9820);
												}
												if (num39 == bigBlindSeat)
												{
													if (flag5 | flag6)
													{
														text56 = StringTable.StringTable.mA9PHmqYTe(9850);
													}
													else
													{
														text56 = StringTable.StringTable.mA9PHmqYTe(9902);
													}
												}
												if (num39 == num3)
												{
													text56 = StringTable.StringTable.mA9PHmqYTe(9936);
												}
												string text57 = c[j].Split(new string[]
												{
													StringTable.StringTable.mA9PHmqYTe(10038)
												}, StringSplitOptions.None)[1].Split(new char[]
												{
													'['
												})[0].Trim();
												string[] array6 = c[j].Split(new string[]
												{
													StringTable.StringTable.mA9PHmqYTe(10038)
												}, StringSplitOptions.None)[1].Split(new char[]
												{
													'['
												})[1].Replace(StringTable.StringTable.mA9PHmqYTe(9060), "").Split(new char[]
												{
													'-'
												})[1].Trim().Split(new char[]
												{
													' '
												});
												string text58 = playerCards[text55];
												for (int num40 = 0; num40 <= array6.Length - 1; num40++)
												{
													array6[num40] = array6[num40][0].ToString();
												}
												string text59 = this.BuildFormulaText(text57, array6).Replace(StringTable.StringTable.mA9PHmqYTe(10054), StringTable.StringTable.mA9PHmqYTe(10066));
												bool flag157 = this.HasFollowingLine(c, text55);
												if (enableHoleCards)
												{
													if (flag157)
													{
														c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num39.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text55 + text56 + StringTable.StringTable.mA9PHmqYTe(9960) + text58 + StringTable.StringTable.mA9PHmqYTe(10396) + text59.Replace(StringTable.StringTable.mA9PHmqYTe(4410), "").Replace(StringTable.StringTable.mA9PHmqYTe(4416), "");
													}
													else
													{
														c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num39.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text55 + text56 + StringTable.StringTable.mA9PHmqYTe(9960) + text58;
													}
												}
												else if (flag157)
												{
													c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num39.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text55 + text56 + StringTable.StringTable.mA9PHmqYTe(9960) + text58 + StringTable.StringTable.mA9PHmqYTe(10396) + text59.Replace(StringTable.StringTable.mA9PHmqYTe(4410), "").Replace(StringTable.StringTable.mA9PHmqYTe(4416), "");
												}
												else
												{
													c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num39.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text55 + text56 + StringTable.StringTable.mA9PHmqYTe(10304);
												}
											}
										}
										else
										{
											int num41 = int.Parse(c[j].Split(new char[]
											{
												':'
											})[0].Replace(StringTable.StringTable.mA9PHmqYTe(6848), ""));
											// The name is the text between ':' and the next entry,
											// with three more entries stripped.
											string text60 = c[j].Split(new char[]
											{
												':'
											})[1].Trim().Split(new string[]
											{
												StringTable.StringTable.mA9PHmqYTe(10442)
											}, StringSplitOptions.None)[0].Trim().Replace(StringTable.StringTable.mA9PHmqYTe(10462), string.Empty).Replace(StringTable.StringTable.mA9PHmqYTe(9706), string.Empty).Replace(StringTable.StringTable.mA9PHmqYTe(9716), string.Empty);
											if (text60 == heroLabel)
											{
												text60 = current.heroName;
											}
											string text61 = StringTable.StringTable.mA9PHmqYTe(2412);
											if (num41 == playersCount)
											{
												text61 = StringTable.StringTable.mA9PHmqYTe(9820);
											}
											if (num41 == bigBlindSeat)
											{
												if (flag5 | flag6)
												{
													text61 = StringTable.StringTable.mA9PHmqYTe(9850);
												}
												else
												{
													text61 = StringTable.StringTable.mA9PHmqYTe(9902);
												}
											}
											if (num41 == num3)
											{
												text61 = StringTable.StringTable.mA9PHmqYTe(9936);
											}
											// When no pot total was parsed (num10 is 0) and this
											// is the player named by text15, a fixed amount line is
											// written for that player.
											if (num10 == 0.0 && text60 == text15)
											{
												c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num41.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text60 + text61 + StringTable.StringTable.mA9PHmqYTe(10498) + (isTournament ? "" : StringTable.StringTable.mA9PHmqYTe(4212)) + StringTable.StringTable.mA9PHmqYTe(10524);
											}
											else
											{
												if (enableHoleCards || this.HasFollowingLine(c, text60))
												{
													c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num41.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text60 + text61 + StringTable.StringTable.mA9PHmqYTe(9960) + playerCards[text60];
												}
												else
												{
													c[j] = StringTable.StringTable.mA9PHmqYTe(6848) + num41.ToString() + StringTable.StringTable.mA9PHmqYTe(5194) + text60 + text61 + StringTable.StringTable.mA9PHmqYTe(10304);
												}
											}
										}
									}
								}
							}
							// This entry is removed from every rewritten summary line, whichever
							// branch built it.
							c[j] = c[j].Replace(StringTable.StringTable.mA9PHmqYTe(10462), string.Empty);
						}
						// With hole cards on, one entry is swapped in the section value's lines.
						// In the marker section, the fixed no-cards entry written above is
						// replaced.
						if (enableHoleCards)
						{
							if (currentSection == StringTable.StringTable.mA9PHmqYTe(5710))
							{
								c[j] = c[j].Replace(StringTable.StringTable.mA9PHmqYTe(10532), StringTable.StringTable.mA9PHmqYTe(10546));
							}
							else
							{
								if (currentSection == StringTable.StringTable.mA9PHmqYTe(5072))
								{
									c[j] = c[j].Replace(StringTable.StringTable.mA9PHmqYTe(10304), StringTable.StringTable.mA9PHmqYTe(10560));
								}
							}
						}
						// Final substitutions run on every line. The last one turns the hero name
						// followed by one entry into the hero name followed by the separator that
						// the action move searches for.
						c[j] = c[j].Replace(StringTable.StringTable.mA9PHmqYTe(10576), StringTable.StringTable.mA9PHmqYTe(9060));
						c[j] = c[j].Replace(StringTable.StringTable.mA9PHmqYTe(10576), StringTable.StringTable.mA9PHmqYTe(9060));
						c[j] = c[j].Replace(current.heroName + StringTable.StringTable.mA9PHmqYTe(10584), current.heroName + StringTable.StringTable.mA9PHmqYTe(9014));
					}
					catch (Exception ex)
					{
						throw ex;
					}
				}
				bool flag168 = false;
				// The closing steps work on a list so lines can be inserted and removed. When hole
				// cards are on, InsertSummaryEntries may add entries for players in shownPlayers.
				List<string> list3 = new List<string>(c);
				if (enableHoleCards)
				{
					InsertSummaryEntries(list3, shownPlayers, playerCards);
				}
				// Each pass finds the first line containing the section value. Before it, the last
				// line matching one entry is remembered; after it, the first matching another
				// entry is the target. The remembered line moves to just before the target. For
				// example, with the marker at 20, the target at 25 and a candidate at 12, the
				// candidate ends at 24 and the marker at 19. Each move leaves one fewer candidate
				// before the marker, so the loop ends.
				do
				{
					flag168 = false;
					int num42 = 0;
					bool flag170 = false;
					int length = 0;
					for (int num43 = 0; num43 < list3.Count; num43++)
					{
						if (list3[num43].Contains(StringTable.StringTable.mA9PHmqYTe(5710)))
						{
							flag170 = true;
						}
						else
						{
							if (flag170 && list3[num43].ToLower().Contains(StringTable.StringTable.mA9PHmqYTe(9242)))
							{
								length = num43;
								break;
							}
							if (!flag170 && list3[num43].ToLower().Contains(StringTable.StringTable.mA9PHmqYTe(10592)))
							{
								flag168 = true;
								num42 = num43;
							}
						}
					}
					// When either line is missing, the flag is cleared and the loop stops.
					if (flag168 && length > 0)
					{
						list3.Insert(length, list3[num42]);
						list3.RemoveAt(num42);
					}
					else
					{
						flag168 = false;
					}
				}
				while (flag168);
				// The caller receives the rebuilt array through the ref parameter, which may
				// differ in length from the array passed in.
				c = list3.ToArray();
				result = true;
			}
			return result;
		}
	}
}
