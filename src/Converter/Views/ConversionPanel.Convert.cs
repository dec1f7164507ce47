/*
 * Rewrites one hand history in place and returns whether it could. The hand arrives as an array of
 * text lines. Stake and blind values come from the header and early lines, and rows 2 and 3 are
 * rebuilt as a title line and a table line. Rows from 4 up to the next-to-last are then walked
 * once, rewriting names, actions, blinds, antes, returns and seat summaries according to the last
 * section marker seen. The method writes the panel fields currentHandText, currentLineNumber,
 * ExportProgress and lastMessage as it goes, and inserts rows, so callers must use the array
 * handed back through ref. A final pass moves matching lines from before the summary marker to
 * just ahead of the first ante-style line after it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Converter.Views {
    internal partial class ConversionPanel : UserControl {
        /// <summary>
        /// NoInlining keeps this method as its own frame instead of letting the JIT fold it into
        /// callers. The lines array is passed by ref because ParseDocument and the row insertions
        /// further down replace it with a new array. tableSeatCounts is owned by the caller and
        /// keeps one entry per table name across calls, so a later hand at the same table is
        /// compared with the first count stored for it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ConvertHandHistory(ref string[] lines, string playerKey, int index, ConversionMode mode, ActionKind kind, string tag, bool appendMarker, string header, Dictionary<string, int> tableSeatCounts, bool applyHmFixes) {
            // extendedMode switches many later branches. It drops the currency prefix, adds an
            // extra segment to several regexes, adds the table id and stakes text to the title,
            // and skips the table-size prefix on the name.
            bool extendedMode = IsExtendedMode(mode);
            // IndexOf must be greater than 0, so a marker at the very start of the header does not
            // count. The flag is only ever set in extended mode, and at the table-line step it
            // takes priority over the seat-count rules.
            bool headerHasMarker = extendedMode && header.IndexOf(StringTable.Get(3542), StringComparison.OrdinalIgnoreCase) > 0;
            // In extended mode amounts carry no prefix. Even so, most later parses strip the
            // Get(4218) text themselves, whichever mode is active, before calling double.Parse.
            string currencySymbol = extendedMode ? "" : StringTable.Get(4218);
            BovadaHandConverter.Settings settings = BovadaHandConverter.Settings.GetInstance();
            bool showHoleCards = settings.enableHoleCards;
            // The stakes text stays null unless extended mode finds a stakes match. The title line
            // appends it only when it is non-null.
            string stakesText = null;
            // Both stakes stay 0 when the regex fails or TryParse rejects a group. A Win hand then
            // derives a zero blind from them in the placeholder checks below.
            double firstStake = 0;
            double secondStake = 0;
            Match stakesMatch = Regex.Match(header, StringTable.Get(4224));
            if (stakesMatch.Success) {
                // The numeric stakes are only needed to rebuild placeholder blinds for Win hands,
                // or for the stakes text in extended mode, so other hands skip the parse.
                if (extendedMode || kind == ActionKind.Win) {
                    if (extendedMode) {
                        stakesText = stakesMatch.Value.Replace(StringTable.Get(4360), StringTable.Get(4366));
                    }
                    double.TryParse(stakesMatch.Groups[StringTable.Get(4372)].Value, out firstStake);
                    double.TryParse(stakesMatch.Groups[StringTable.Get(4388)].Value, out secondStake);
                }
            }
            // Row 3 is captured before ParseDocument may reshape the array. The title, table name
            // and hand time are therefore always parsed from the row as it was passed in.
            string titleLine = lines[3];
            bool hasInnerMarker = HasInnerMarker(titleLine);
            if (hasInnerMarker) {
                ParseDocument(ref lines);
            }
            // These lookups run on the array after ParseDocument, and their results are fixed for
            // the whole row loop. maxRowSeat, firstKeywordSeat and secondKeywordSeat are compared
            // with seat numbers in the summary rows, and the two blind strings feed every blind,
            // post and amount rewrite.
            bool expectedLine = ContainsExpectedLine(lines);
            int maxRowSeat = FindMaxRowIndex(lines);
            string bigBlind = FindFirstCapture(lines, kind, mode);
            string smallBlind = FindFirstCaptureSkippingHeaders(lines, mode);
            int secondKeywordSeat = ClassifySecondKeyword(lines);
            // A blind equal to the prefix plus the Get(4404) text is treated as a placeholder. For
            // Win hands it is replaced by half the parsed stake, formatted with that same text.
            // For example, secondStake 1.00 gives 0.5 before formatting.
            if (bigBlind == currencySymbol + StringTable.Get(4404) && kind == ActionKind.Win) {
                bigBlind = currencySymbol + (secondStake / 2).ToString(StringTable.Get(4404));
            }
            if (smallBlind == currencySymbol + StringTable.Get(4404) && kind == ActionKind.Win) {
                smallBlind = currencySymbol + (firstStake / 2).ToString(StringTable.Get(4404));
            }
            // If the small blind is still the placeholder (any non-Win hand, or a Win hand whose
            // stake parsed to the same text), it is derived from the big blind. double.Parse
            // throws here if the big blind is not numeric once Get(4218) is removed.
            if (smallBlind == currencySymbol + StringTable.Get(4404)) {
                double bigBlindValue = double.Parse(bigBlind.Replace(StringTable.Get(4218), ""));
                double smallBlindValue;
                // Outside extended mode, two big blinds have fixed small blinds. For a 0.25 big
                // blind the floor rule would give floor(12.5)/100 = 0.12, but the fixed table
                // gives 0.10. For 0.05 the table and the rule both give 0.02.
                if (!extendedMode && (bigBlindValue == 0.25 || bigBlindValue == 0.05)) {
                    smallBlindValue = bigBlindValue == 0.25 ? 0.10 : 0.02;
                } else {
                    // Otherwise the small blind is half the big blind, rounded down to whole
                    // hundredths. For example, 1.00 gives 0.50.
                    smallBlindValue = Math.Floor(bigBlindValue / 2 * 100) / 100;
                }
                // The value goes through ToString, has the Get(4416) and Get(4422) characters
                // stripped, is parsed again and is formatted with the Get(4404) text. In extended
                // mode the next lines replace this with the unformatted string and also drop
                // Get(4218).
                smallBlind = currencySymbol + double.Parse(smallBlindValue.ToString().Replace(StringTable.Get(4416), "").Replace(StringTable.Get(4422), "")).ToString(StringTable.Get(4404));
                if (extendedMode) {
                    smallBlind = currencySymbol + smallBlindValue.ToString().Replace(StringTable.Get(4416), "").Replace(StringTable.Get(4422), "");
                    smallBlind = smallBlind.Replace(StringTable.Get(4218), "");
                }
            }
            int firstKeywordSeat = ClassifyFirstKeyword(lines);
            // headerMissing is only confirmed when HasMatchingRecord finds no match. After the
            // next step the two flags are never both true, so later tests of headerMissing |
            // matchingRecord are true exactly when the header was missing to begin with.
            bool headerMissing = IsHeaderMissing(lines);
            bool matchingRecord = headerMissing && HasMatchingRecord(lines);
            if (matchingRecord) {
                headerMissing = false;
            }
            // totalAnte adds up every ante in the full amount, before any later adjustment. The
            // return-line rewrite subtracts it to produce the remaining text.
            double totalAnte = 0;
            // flopSeen becomes true at the first row holding the Get(5438) marker. It decides
            // which of the two seat-summary layouts applies later.
            bool flopSeen = false;
            // shownCards keeps the first card array seen for each player in the summary section.
            // The stored array is the same object that is cut down to first characters right after
            // it is added. The seat summary rows read it back for BuildExpression.
            Dictionary<string, string[]> shownCards = new Dictionary<string, string[]>();
            currentHandText = lines[0];
            NameValueCollection seatInfo = ParseSettingLines(lines);
            // ExportProgress receives the number of seat entries and is then read as the seat
            // count: above 6, exactly 2, or anything else. These three classes size the table name
            // and the Get(5264) slot in the table line.
            ExportProgress = seatInfo.Count;
            titleLine = titleLine.Replace(StringTable.Get(4428), StringTable.Get(4456));
            titleLine = titleLine.Replace(StringTable.Get(4472), StringTable.Get(4456));
            titleLine = titleLine.Replace(StringTable.Get(4486), StringTable.Get(4456));
            // The old title moves from row 3 to row 2 and row 3 is emptied. Both are overwritten
            // at the end of the header work. If the method returns false because the marker line
            // is absent, the array keeps this shifted state, along with any ParseDocument change.
            lines[2] = lines[3];
            lines[3] = "";
            // The two patterns share a prefix and the optional extended segment and differ only in
            // their tail. The fallback is tried only when the primary fails. If both fail, every
            // named group reads as an empty string, so gameType, tableId and tableName become
            // empty.
            string primaryPattern = StringTable.Get(4506) + (extendedMode ? StringTable.Get(4556) : "") + StringTable.Get(4618);
            string fallbackPattern = StringTable.Get(4506) + (extendedMode ? StringTable.Get(4556) : "") + StringTable.Get(4672);
            Match tableMatch = Regex.Match(titleLine, primaryPattern, RegexOptions.IgnoreCase);
            if (!tableMatch.Success) {
                tableMatch = Regex.Match(titleLine, fallbackPattern, RegexOptions.IgnoreCase);
            }
            string gameType = tableMatch.Groups[StringTable.Get(4720)].Value;
            string tableId = extendedMode ? tableMatch.Groups[StringTable.Get(4744)].Value : "";
            string tableName = tableMatch.Groups[StringTable.Get(4780)].Value;
            // A table seen before is compared by size class with its first stored count. The
            // stored count is never updated. For example, a first count of 9 and a current count
            // of 6 give different classes. Outside extended mode the name then gets the Get(4824)
            // prefix plus the current class, after any earlier Get(4824) text is removed from it.
            if (tableSeatCounts.ContainsKey(tableName)) {
                int previousCount = tableSeatCounts[tableName];
                string previousSize = previousCount > 6 ? StringTable.Get(4818) : previousCount == 2 ? StringTable.Get(4812) : StringTable.Get(4806);
                string currentSize = ExportProgress > 6 ? StringTable.Get(4818) : ExportProgress == 2 ? StringTable.Get(4812) : StringTable.Get(4806);
                if (!extendedMode && !previousSize.Equals(currentSize)) {
                    tableName = StringTable.Get(4824) + currentSize + tableName.Replace(StringTable.Get(4824), "");
                }
            } else {
                tableSeatCounts.Add(tableName, ExportProgress);
            }
            lastMessage = gameType;
            // The hand time is the text after the first Get(4830) separator in the title, parsed
            // with DateTime.Parse under the current culture. A title without the separator throws
            // IndexOutOfRangeException, and text that does not parse throws FormatException.
            DateTime handTime = DateTime.Parse(titleLine.Split(new string[] { StringTable.Get(4830) }, StringSplitOptions.None)[1].Trim());
            // The configured offset is in hours and may be negative. For example, -3 moves the
            // time three hours earlier before it is written into the title.
            if (settings.timeOffset != 0) {
                handTime = handTime.AddHours(settings.timeOffset);
            }
            string resultPrefix = "";
            // Each of the four kinds appends its own text to tag. Any other kind leaves the prefix
            // empty. A null tag simply concatenates as nothing.
            switch (kind) {
                case ActionKind.Win:
                    resultPrefix = tag + StringTable.Get(4840);
                    break;
                case ActionKind.Normal:
                    resultPrefix = tag + StringTable.Get(4868);
                    break;
                case ActionKind.Loss:
                    resultPrefix = tag + StringTable.Get(4890);
                    break;
                case ActionKind.Close:
                    resultPrefix = tag + StringTable.Get(4914);
                    break;
            }
            bool hasMarkerLine = false;
            // The whole line must equal the Get(4950) text exactly. The row loop later uses the
            // same text with Contains to open the seat-summary section. A hand without it is
            // rejected before the title and table lines are written.
            foreach (string line in lines) {
                if (line == StringTable.Get(4950)) {
                    hasMarkerLine = true;
                    break;
                }
            }
            if (!hasMarkerLine) {
                return false;
            }
            string resultText = "";
            // For Win hands the pair shown is the big blind and double it. For example, a 0.50 big
            // blind gives 1 formatted with Get(4984) after the Get(4218) prefix. Other kinds show
            // small blind then big blind.
            if (kind == ActionKind.Win) {
                double doubled = double.Parse(bigBlind.Replace(StringTable.Get(4218), "")) * 2;
                string doubledText = StringTable.Get(4218) + string.Format(StringTable.Get(4984), doubled);
                resultText = StringTable.Get(5004) + bigBlind + StringTable.Get(5012) + doubledText + StringTable.Get(5018);
            } else {
                resultText = StringTable.Get(5004) + smallBlind + StringTable.Get(5012) + bigBlind + StringTable.Get(5018);
            }
            bool headerFlag = false;
            if (extendedMode) {
                headerFlag = header.Contains(StringTable.Get(3524));
            }
            // The inner-marker text is added only when the title row had the marker and the caller
            // asked for it. The table id segment appears only in extended mode, the stakes text
            // only when it was set, and the time is formatted through string.Format with the
            // Get(5126) pattern.
            string titleText = StringTable.Get(5030) + (hasInnerMarker & appendMarker ? StringTable.Get(5054) : "") + StringTable.Get(5068) + gameType + StringTable.Get(5084) + (extendedMode ? StringTable.Get(5092) + tableId + StringTable.Get(5118) : "") + (stakesText != null ? stakesText + StringTable.Get(4830) : "") + resultPrefix + resultText + string.Format(StringTable.Get(5126), handTime);
            string tableLine = StringTable.Get(5174) + tableName + (headerFlag ? StringTable.Get(5192) : "") + StringTable.Get(5200) + maxRowSeat.ToString() + StringTable.Get(5232);
            lines[2] = titleText;
            lines[3] = tableLine;
            // The Get(5264) slot in the table line is filled by priority. A header marker comes
            // first, then more than 6 seats (slot removed), then exactly 2 seats. With 3 to 6
            // seats and no marker, the slot text stays as written.
            if (headerHasMarker) {
                lines[3] = lines[3].Replace(StringTable.Get(5264), StringTable.Get(5280));
            } else if (ExportProgress > 6) {
                lines[3] = lines[3].Replace(StringTable.Get(5264), "");
            } else if (ExportProgress == 2) {
                lines[3] = lines[3].Replace(StringTable.Get(5264), StringTable.Get(5296));
            }
            // summaryMoved makes the one-time summary shift happen only once. heroFlagA starts
            // from matchingRecord, and both hero flags can only turn true later, never back to
            // false.
            bool summaryMoved = false;
            bool heroFlagA = matchingRecord;
            bool heroFlagB = false;
            // smallBlindPosted has three states. null means no post row yet. true means the first
            // post was at or below the small blind. false means some post was above it. Once false
            // it stays false, because true is only set while the value is still null.
            bool? smallBlindPosted = null;
            // heroMarker keeps the value chosen by the last alias found, on this row or any
            // earlier row, until another alias replaces it.
            string heroMarker = "";
            // currentSection holds the last section marker seen and decides which rewrites apply
            // to the current row.
            string currentSection = "";
            // The last row is never processed. Length is read again on each pass because row
            // insertions replace lines. Rows are also examined with lookahead at row + 1, which
            // stays in range because of this bound.
            for (int row = 4; row < lines.Length - 1; row++) {
                try {
                    // Rows containing either text, in any case, become the Get(3640) text. That
                    // text is used everywhere below to blank a row in place instead of removing
                    // it.
                    if (ContainsIgnoreCase(lines[row], StringTable.Get(5312))) {
                        lines[row] = StringTable.Get(3640);
                    }
                    if (ContainsIgnoreCase(lines[row], StringTable.Get(5328))) {
                        lines[row] = StringTable.Get(3640);
                    }
                    // One character is cut from each end when the row both starts and ends with
                    // the Get(5362) text but with neither end being Get(5368).
                    if (lines[row].StartsWith(StringTable.Get(5362)) && !lines[row].StartsWith(StringTable.Get(5368)) && lines[row].EndsWith(StringTable.Get(5362)) && !lines[row].EndsWith(StringTable.Get(5368))) {
                        lines[row] = lines[row].Substring(1, lines[row].Length - 2);
                    }
                    lines[row] = lines[row].Replace(StringTable.Get(5376), "");
                    currentHandText = lines[row];
                    currentLineNumber = row;
                    // The section checks run in this order, so a row holding several markers takes
                    // the last one that matches. The Get(5524) marker stores the fixed Get(5544)
                    // text rather than the row itself, and the summary tests below compare against
                    // that fixed text.
                    if (lines[row].Contains(StringTable.Get(5398))) {
                        currentSection = lines[row];
                    }
                    if (lines[row].Contains(StringTable.Get(5438))) {
                        currentSection = lines[row];
                        flopSeen = true;
                    }
                    if (lines[row].Contains(StringTable.Get(5466))) {
                        currentSection = lines[row];
                    }
                    if (lines[row].Contains(StringTable.Get(5494))) {
                        currentSection = lines[row];
                    }
                    if (lines[row].Contains(StringTable.Get(5524))) {
                        currentSection = StringTable.Get(5544);
                    }
                    if (lines[row].Contains(StringTable.Get(4950))) {
                        currentSection = lines[row];
                    }
                    // These alias texts come in pairs for the hero-marker checks below, and every
                    // one of them is then replaced by settings.heroName.
                    string alias1 = StringTable.Get(5582);
                    string alias2 = StringTable.Get(5604);
                    string alias3 = StringTable.Get(5630);
                    string alias4 = StringTable.Get(5656);
                    string alias5 = StringTable.Get(5690);
                    string alias6 = StringTable.Get(5728);
                    string alias7 = StringTable.Get(5756);
                    string alias8 = StringTable.Get(5776);
                    string alias9 = StringTable.Get(5800);
                    string alias10 = StringTable.Get(5824);
                    string alias11 = StringTable.Get(5856);
                    string alias12 = StringTable.Get(5892);
                    string alias13 = StringTable.Get(5918);
                    string alias14 = StringTable.Get(5942);
                    string alias15 = StringTable.Get(5966);
                    string alias16 = StringTable.Get(5990);
                    string alias17 = StringTable.Get(6014);
                    string alias18 = StringTable.Get(6040);
                    string alias19 = StringTable.Get(6066);
                    string alias20 = StringTable.Get(6092);
                    string removedText = StringTable.Get(6118);
                    lines[row] = lines[row].Replace(removedText, StringTable.Get(6160));
                    // Each check runs on every row, and later checks overwrite earlier ones. A row
                    // that holds aliases from several pairs sets heroMarker to the value of the
                    // last pair that matches.
                    if (lines[row].Contains(alias1) || lines[row].Contains(alias7)) {
                        heroMarker = StringTable.Get(6204);
                    }
                    if (lines[row].Contains(alias2) || lines[row].Contains(alias8)) {
                        heroMarker = StringTable.Get(6214);
                    }
                    if (lines[row].Contains(alias3) || lines[row].Contains(alias9)) {
                        heroMarker = StringTable.Get(6234);
                    }
                    if (lines[row].Contains(alias4) || lines[row].Contains(alias10)) {
                        heroMarker = StringTable.Get(6254);
                    }
                    if (lines[row].Contains(alias5) || lines[row].Contains(alias11)) {
                        heroMarker = StringTable.Get(6276);
                    }
                    if (lines[row].Contains(alias6) || lines[row].Contains(alias12)) {
                        heroMarker = StringTable.Get(6302);
                    }
                    if (lines[row].Contains(alias13) || lines[row].Contains(alias17)) {
                        heroMarker = StringTable.Get(6318);
                    }
                    if (lines[row].Contains(alias14) || lines[row].Contains(alias18)) {
                        heroMarker = StringTable.Get(6338);
                    }
                    if (lines[row].Contains(alias15) || lines[row].Contains(alias19)) {
                        heroMarker = StringTable.Get(6358);
                    }
                    if (lines[row].Contains(alias16) || lines[row].Contains(alias20)) {
                        heroMarker = StringTable.Get(6378);
                    }
                    string cleanup1 = StringTable.Get(6398);
                    string cleanup2 = StringTable.Get(6450);
                    string cleanup3 = StringTable.Get(6464);
                    string cleanup4 = StringTable.Get(6480);
                    string cleanup5 = StringTable.Get(6492);
                    string cleanup6 = StringTable.Get(6524);
                    string cleanup7 = StringTable.Get(6538);
                    string cleanup8 = StringTable.Get(6550);
                    // The cleanup replacements run in a fixed order. cleanup5 is applied before
                    // cleanup4, and pairs of cleanups map to the same output text.
                    lines[row] = lines[row].Replace(cleanup1, StringTable.Get(6566));
                    lines[row] = lines[row].Replace(cleanup2, StringTable.Get(6566));
                    lines[row] = lines[row].Replace(cleanup3, StringTable.Get(6580));
                    lines[row] = lines[row].Replace(cleanup5, StringTable.Get(6596));
                    lines[row] = lines[row].Replace(cleanup4, StringTable.Get(6596));
                    lines[row] = lines[row].Replace(cleanup6, StringTable.Get(6608));
                    lines[row] = lines[row].Replace(cleanup7, StringTable.Get(6608));
                    lines[row] = lines[row].Replace(cleanup8, StringTable.Get(6622));
                    // The flags are taken from the marker after this row's alias checks. They are
                    // set before the aliases are overwritten, because the checks above need the
                    // alias text still present.
                    if (heroMarker == StringTable.Get(6254)) {
                        heroFlagB = true;
                    }
                    if (heroMarker == StringTable.Get(6276)) {
                        heroFlagA = true;
                    }
                    // Every alias becomes the configured hero name. After this step, matching a
                    // row against heroMarker only works for rows where the raw marker text itself
                    // appears, such as names split out of seat lines.
                    lines[row] = lines[row].Replace(alias1, settings.heroName);
                    lines[row] = lines[row].Replace(alias2, settings.heroName);
                    lines[row] = lines[row].Replace(alias3, settings.heroName);
                    lines[row] = lines[row].Replace(alias4, settings.heroName);
                    lines[row] = lines[row].Replace(alias5, settings.heroName);
                    lines[row] = lines[row].Replace(alias6, settings.heroName);
                    lines[row] = lines[row].Replace(alias7, settings.heroName);
                    lines[row] = lines[row].Replace(alias8, settings.heroName);
                    lines[row] = lines[row].Replace(alias9, settings.heroName);
                    lines[row] = lines[row].Replace(alias10, settings.heroName);
                    lines[row] = lines[row].Replace(alias11, settings.heroName);
                    lines[row] = lines[row].Replace(alias12, settings.heroName);
                    lines[row] = lines[row].Replace(alias13, settings.heroName);
                    lines[row] = lines[row].Replace(alias14, settings.heroName);
                    lines[row] = lines[row].Replace(alias15, settings.heroName);
                    lines[row] = lines[row].Replace(alias16, settings.heroName);
                    lines[row] = lines[row].Replace(alias17, settings.heroName);
                    lines[row] = lines[row].Replace(alias18, settings.heroName);
                    lines[row] = lines[row].Replace(alias19, settings.heroName);
                    lines[row] = lines[row].Replace(alias20, settings.heroName);
                    string streetText = StringTable.Get(6638);
                    lines[row] = lines[row].Replace(streetText, StringTable.Get(6650));
                    string seatText = StringTable.Get(6668);
                    lines[row] = lines[row].Replace(seatText, StringTable.Get(6682));
                    string action1 = StringTable.Get(6696);
                    string action2 = StringTable.Get(6710);
                    string action3 = StringTable.Get(6734);
                    string action4 = StringTable.Get(6758);
                    string action5 = StringTable.Get(6782);
                    string action6 = StringTable.Get(6806);
                    string action7 = StringTable.Get(6830);
                    string action8 = StringTable.Get(6854);
                    string action9 = StringTable.Get(6884);
                    string action10 = StringTable.Get(6910);
                    lines[row] = lines[row].Replace(action1, StringTable.Get(6930));
                    lines[row] = lines[row].Replace(action2, StringTable.Get(6942));
                    lines[row] = lines[row].Replace(action3, StringTable.Get(6964));
                    lines[row] = lines[row].Replace(action4, StringTable.Get(6986));
                    lines[row] = lines[row].Replace(action5, StringTable.Get(7008));
                    lines[row] = lines[row].Replace(action6, StringTable.Get(7030));
                    lines[row] = lines[row].Replace(action7, StringTable.Get(7052));
                    lines[row] = lines[row].Replace(action8, StringTable.Get(7074));
                    lines[row] = lines[row].Replace(action9, StringTable.Get(7102));
                    lines[row] = lines[row].Replace(action10, StringTable.Get(7126));
                    // The player name is taken before the first ':', and the row becomes that name
                    // plus the sum of both blinds formatted with Get(7226). For example, 0.25 and
                    // 0.50 give 0.75. In extended mode the sum is written with default ToString
                    // instead, and any Get(4218) text is removed.
                    if (lines[row].Contains(StringTable.Get(7144))) {
                        string playerName = lines[row].Split(new char[] { ':' })[0].Trim();
                        lines[row] = playerName + StringTable.Get(7168) + (double.Parse(smallBlind.Replace(StringTable.Get(4218), "")) + double.Parse(bigBlind.Replace(StringTable.Get(4218), ""))).ToString(StringTable.Get(7226));
                        if (extendedMode) {
                            lines[row] = playerName + StringTable.Get(7168) + (double.Parse(smallBlind.Replace(StringTable.Get(4218), "")) + double.Parse(bigBlind.Replace(StringTable.Get(4218), "")));
                            lines[row] = lines[row].Replace(StringTable.Get(4218), "");
                        }
                    }
                    if (ContainsIgnoreCase(lines[row], StringTable.Get(7240))) {
                        // This pattern adds the Get(3822) segment only outside extended mode. The
                        // same shape is used for returns, antes and seat summaries. If the match
                        // fails, both groups are empty and the row becomes just the Get(7392)
                        // text.
                        Match collectMatch = Regex.Match(lines[row], StringTable.Get(7264) + (extendedMode ? "" : StringTable.Get(3822)) + StringTable.Get(7322), RegexOptions.IgnoreCase);
                        lines[row] = collectMatch.Groups[StringTable.Get(7376)].Value + StringTable.Get(7392) + collectMatch.Groups[StringTable.Get(7430)].Value.Trim();
                    }
                    // Finish-place rows are rebuilt as name plus a place phrase. Place 1 uses its
                    // own fixed text. Place 2 and place 3 get their own suffixes, and every other
                    // number, including 11 to 13 and 21, gets the default suffix. For example,
                    // place 4 becomes Get(7578) + "4" + Get(7636) + Get(7660).
                    Match placeMatch = Regex.Match(lines[row], StringTable.Get(7446), RegexOptions.IgnoreCase);
                    if (placeMatch.Success) {
                        string finisherName = placeMatch.Groups[StringTable.Get(7376)].Value.Trim();
                        int place = int.Parse(placeMatch.Groups[StringTable.Get(7524)].Value.Trim());
                        string placeText;
                        if (place == 1) {
                            placeText = StringTable.Get(7536);
                        } else {
                            string suffix;
                            switch (place) {
                                case 3:
                                    suffix = StringTable.Get(7644);
                                    break;
                                case 2:
                                    suffix = StringTable.Get(7652);
                                    break;
                                default:
                                    suffix = StringTable.Get(7636);
                                    break;
                            }
                            placeText = StringTable.Get(7578) + place + suffix + StringTable.Get(7660);
                        }
                        lines[row] = finisherName + StringTable.Get(2418) + placeText;
                        // The next row is checked for a prize. The amount is formatted with a
                        // pattern built from the captured Get(7890) group plus Get(4404). The
                        // prize row is then blanked, so it is not rewritten again when the loop
                        // reaches it.
                        Match prizeMatch = Regex.Match(lines[row + 1], StringTable.Get(7676), RegexOptions.IgnoreCase);
                        if (prizeMatch.Success) {
                            lines[row] = lines[row] + StringTable.Get(7814) + (place == 1 ? StringTable.Get(7848) : StringTable.Get(7828)) + StringTable.Get(2418) + double.Parse(prizeMatch.Groups[StringTable.Get(7868)].Value).ToString(prizeMatch.Groups[StringTable.Get(7890)].Value + StringTable.Get(4404));
                            if (place == 1) {
                                lines[row] += StringTable.Get(7920);
                            } else {
                                lines[row] += StringTable.Get(7962);
                            }
                            lines[row + 1] = StringTable.Get(3640);
                        }
                    }
                    if (ContainsIgnoreCase(lines[row], StringTable.Get(7968)) || ContainsIgnoreCase(lines[row], StringTable.Get(7990))) {
                        lines[row] = StringTable.Get(3640);
                    }
                    if (ContainsIgnoreCase(lines[row], StringTable.Get(8018))) {
                        // The three branches are exclusive. With neither flag set, the poster is
                        // the hero only when heroFlagA is true. A missing header uses the
                        // Get(8164) wording. A matching record always names the hero.
                        if (!(headerMissing | matchingRecord)) {
                            if (heroFlagA) {
                                lines[row] = settings.heroName + StringTable.Get(8054) + smallBlind;
                            } else {
                                lines[row] = StringTable.Get(8098) + smallBlind;
                            }
                        } else if (headerMissing) {
                            lines[row] = StringTable.Get(8164) + smallBlind;
                        } else if (matchingRecord) {
                            lines[row] = settings.heroName + StringTable.Get(8054) + smallBlind;
                        }
                    }
                    if (ContainsIgnoreCase(lines[row], StringTable.Get(8220))) {
                        if (heroFlagB) {
                            lines[row] = settings.heroName + StringTable.Get(8254) + bigBlind;
                        } else {
                            lines[row] = StringTable.Get(8294) + bigBlind;
                        }
                    }
                    if (lines[row].Contains(StringTable.Get(8352))) {
                        // Only the hero's row of this kind survives, rebuilt with the hero's
                        // seatInfo entry. A hero absent from seatInfo reads as null and
                        // concatenates as nothing. All other such rows are blanked.
                        if (lines[row].Contains(settings.heroName)) {
                            lines[row] = StringTable.Get(8396) + settings.heroName + StringTable.Get(2418) + seatInfo[settings.heroName];
                        } else {
                            lines[row] = StringTable.Get(3640);
                        }
                    }
                    if (lines[row].Contains(StringTable.Get(8418))) {
                        // The posted amount is the text after the first '$', and the poster is the
                        // text before the first ':'. The amount is compared with the numeric small
                        // blind. For example, with a 0.25 small blind, a 0.50 post becomes a
                        // big-blind post and a 0.25 post becomes a small-blind post.
                        double postedAmount = double.Parse(lines[row].Split(new char[] { '$' })[1].Trim());
                        string poster = lines[row].Split(new char[] { ':' })[0].Trim();
                        if (postedAmount > double.Parse(smallBlind.Replace(StringTable.Get(4218), "").Replace(StringTable.Get(4416), "").Replace(StringTable.Get(4422), "").Trim())) {
                            lines[row] = poster + StringTable.Get(8254) + bigBlind;
                            smallBlindPosted = false;
                        } else {
                            lines[row] = poster + StringTable.Get(8054) + smallBlind;
                            if (!smallBlindPosted.HasValue) {
                                smallBlindPosted = true;
                            }
                        }
                    }
                    if (lines[row].Contains(StringTable.Get(8442)) || lines[row].Contains(StringTable.Get(8478)) || lines[row].Contains(StringTable.Get(8514)) || lines[row].Contains(StringTable.Get(8538)) || lines[row].Contains(StringTable.Get(8566))) {
                        // Rows containing any of these five texts are blanked. The one exception
                        // is a Get(8478) row when randomizePlayerID is set.
                        if (!lines[row].Contains(StringTable.Get(8478)) || !settings.randomizePlayerID) {
                            lines[row] = StringTable.Get(3640);
                        }
                    }
                    if (lines[row].Contains(StringTable.Get(8594))) {
                        // The returned amount gets the currency prefix only outside extended mode.
                        // The player is the text before the first ':'.
                        string returnPattern = StringTable.Get(8644) + (extendedMode ? "" : StringTable.Get(3822)) + StringTable.Get(7322);
                        Match returnMatch = Regex.Match(lines[row], returnPattern, RegexOptions.IgnoreCase);
                        string returnedAmount = (extendedMode ? "" : StringTable.Get(4218)) + returnMatch.Groups[StringTable.Get(7430)].Value;
                        string returnedTo = lines[row].Split(new char[] { ':' })[0].Trim();
                        lines[row] = StringTable.Get(8710) + returnedAmount + StringTable.Get(8742) + returnedTo;
                    }
                    if (lines[row].Contains(StringTable.Get(8774))) {
                        // The row is handed to FormatResultLine with the current section, the
                        // actor, the name in heroNameTextBox (not settings.heroName), both blinds
                        // as numbers and the hero flags. relocate comes back set when the
                        // unformatted row must be moved next to a neighbouring seat's line.
                        string actorName = lines[row].Split(new char[] { ':' })[0].Trim();
                        string originalLine = lines[row];
                        bool relocate;
                        lines[row] = FormatResultLine(lines, row, currentSection, actorName, heroNameTextBox.Text, kind, mode, double.Parse(smallBlind.Replace(StringTable.Get(4218), "")), double.Parse(bigBlind.Replace(StringTable.Get(4218), "")), heroNameTextBox.Text.Equals(actorName), heroFlagA, heroFlagB, headerMissing, out relocate);
                        if (relocate) {
                            // The actor's position among the seatInfo keys decides the neighbour.
                            // An actor not found there keeps index 0 and is treated like the first
                            // key. The neighbour is the previous key, or the next key for the
                            // first one, and is compared in upper case.
                            int actorIndex = 0;
                            for (int k = 0; k < seatInfo.Count; k++) {
                                if (seatInfo.Keys[k].Equals(actorName)) {
                                    actorIndex = k;
                                    break;
                                }
                            }
                            bool notFirst = actorIndex != 0;
                            string neighborName = seatInfo.Keys[actorIndex + (notFirst ? -1 : 1)].Trim().ToUpper();
                            bool afterSection = false;
                            // The search starts at the current row, but candidates only count
                            // after a row containing Get(5398). That flag is set after the row is
                            // checked, so the marker row itself is never matched. Rows whose
                            // lower-case text contains Get(8794) are skipped. A line's owner is
                            // its text before Get(8818), mapped to the hero name when it contains
                            // Get(8824).
                            for (int k = row; k < lines.Length; k++) {
                                if (afterSection) {
                                    if (lines[k].ToLower().Contains(StringTable.Get(8794))) {
                                        continue;
                                    }
                                    string lineOwner = lines[k].Contains(StringTable.Get(8818)) ? lines[k].Substring(0, lines[k].IndexOf(StringTable.Get(8818))).Trim() : "";
                                    if (lineOwner.Contains(StringTable.Get(8824))) {
                                        lineOwner = settings.heroName;
                                    }
                                    lineOwner = lineOwner.Trim().ToUpper();
                                    if (lineOwner.Equals(neighborName)) {
                                        List<string> reordered = new List<string>(lines);
                                        // The original goes after the neighbour's line, or before
                                        // it when the actor is the first seat key. RemoveAt(row)
                                        // then moves both down one, so they stay together.
                                        reordered.Insert(notFirst ? k + 1 : k, originalLine);
                                        reordered.RemoveAt(row);
                                        lines = reordered.ToArray();
                                        // The formatted row is removed and row is stepped back.
                                        // The next pass therefore handles the row that slid into
                                        // this index, and the reinserted original is processed
                                        // again when the loop reaches its new place.
                                        row--;
                                        break;
                                    }
                                }
                                if (lines[k].Contains(StringTable.Get(5398))) {
                                    afterSection = true;
                                }
                            }
                        }
                    }
                    // Summary rows with the Get(5524) marker are only rebuilt after the summary
                    // shift has run. The first such row is pushed down by that shift and rewritten
                    // here on the following pass. Rows with the Get(8836) text fall back to the
                    // player's seatInfo cards when the bracket cannot be split.
                    if (currentSection == StringTable.Get(5544) & summaryMoved && lines[row].Contains(StringTable.Get(5524))) {
                        if (lines[row].Contains(StringTable.Get(8836))) {
                            string shower = lines[row].Split(new char[] { ':' })[0].Trim();
                            if (shower == heroMarker) {
                                shower = settings.heroName;
                            }
                            string handName = lines[row].Split(new char[] { '(' })[1].Replace(StringTable.Get(4422), "").Trim();
                            string[] cards = null;
                            try {
                                cards = lines[row].Split(new char[] { '[' })[1].Split(new char[] { ']' })[0].Trim().Split(new char[] { ' ' });
                            } catch (Exception) {
                                cards = seatInfo[shower].Replace(StringTable.Get(8858), "").Replace(StringTable.Get(8864), "").Split(new char[] { ' ' });
                            }
                            // Only the first card array per player is stored. Because the
                            // dictionary holds that same array, cutting each card to its first
                            // character below also changes the stored entry.
                            if (!shownCards.ContainsKey(shower)) {
                                shownCards.Add(shower, cards);
                            }
                            for (int k = 0; k <= cards.Length - 1; k++) {
                                cards[k] = cards[k][0].ToString();
                            }
                            string expression = BuildExpression(handName, cards);
                            lines[row] = shower + StringTable.Get(8870) + seatInfo[shower] + StringTable.Get(2418) + expression;
                        } else {
                            string shower = lines[row].Split(new char[] { ':' })[0].Trim();
                            if (shower == heroMarker) {
                                shower = settings.heroName;
                            }
                            string handName = lines[row].Split(new char[] { '(' })[1].Replace(StringTable.Get(4422), "").Trim();
                            string[] cards = lines[row].Split(new char[] { '[' })[1].Split(new char[] { ']' })[0].Trim().Split(new char[] { ' ' });
                            if (!shownCards.ContainsKey(shower)) {
                                shownCards.Add(shower, cards);
                            }
                            for (int k = 0; k <= cards.Length - 1; k++) {
                                cards[k] = cards[k][0].ToString();
                            }
                            string expression = BuildExpression(handName, cards);
                            lines[row] = shower + StringTable.Get(8870) + seatInfo[shower] + StringTable.Get(2418) + expression;
                        }
                    }
                    // This runs once, on the first row whose marker set the summary section. That
                    // row is replaced by the section text, and it and each later row move down one
                    // place up to the next-to-last index. The value that was at the next-to-last
                    // index is dropped, and the last row is untouched.
                    if (currentSection == StringTable.Get(5544) && !summaryMoved) {
                        string carried = "";
                        for (int k = row; k < lines.Length - 1; k++) {
                            if (k == row) {
                                carried = lines[k];
                                lines[k] = currentSection;
                            } else {
                                string current = lines[k];
                                lines[k] = carried;
                                carried = current;
                            }
                        }
                        summaryMoved = true;
                    }
                    if (ContainsIgnoreCase(lines[row], StringTable.Get(8890))) {
                        // Every parsed ante is added to totalAnte in full. The suffix is Get(9018)
                        // when the lower-case row contains Get(9006). Otherwise it is Get(9032)
                        // when ContainsExpectedLine found its line.
                        Match anteMatch = Regex.Match(lines[row], StringTable.Get(8920) + (extendedMode ? "" : StringTable.Get(3822)) + StringTable.Get(7322), RegexOptions.IgnoreCase);
                        double ante = double.Parse(anteMatch.Groups[StringTable.Get(7430)].Value.Trim());
                        totalAnte += ante;
                        string anteName = anteMatch.Groups[StringTable.Get(7376)].Value.Trim();
                        string anteSuffix = lines[row].ToLower().Contains(StringTable.Get(9006)) ? StringTable.Get(9018) : "";
                        if (expectedLine && anteSuffix == "") {
                            anteSuffix = StringTable.Get(9032);
                        }
                        bool singleHeader = MatchesSingleHeader(lines, seatInfo, playerKey);
                        // With the Pt system and a single-header match, part of the ante is split
                        // off as a return line inserted above the ante row, and row moves forward
                        // to stay on the ante. For example, with a 0.50 big blind, a posted 0.25
                        // small blind and a 1.00 ante, the return is 0.25 and the ante shown is
                        // 0.75.
                        if (settings.pst == BovadaHandConverter.PokerSystemType.Pt & singleHeader) {
                            double blindPart = double.Parse(bigBlind.Replace(StringTable.Get(4218), ""));
                            if (smallBlindPosted == true) {
                                blindPart -= double.Parse(smallBlind.Replace(StringTable.Get(4218), ""));
                            }
                            ante -= blindPart;
                            List<string> withReturn = new List<string>(lines);
                            withReturn.Insert(row, StringTable.Get(8710) + (extendedMode ? "" : StringTable.Get(4218)) + blindPart + StringTable.Get(8742) + (heroFlagB ? playerKey : StringTable.Get(6254)));
                            lines = withReturn.ToArray();
                            row++;
                        }
                        string anteText = (extendedMode ? "" : StringTable.Get(4218)) + ante;
                        lines[row] = anteName + StringTable.Get(9046) + anteText + StringTable.Get(9072) + anteSuffix + StringTable.Get(9088);
                    }
                    if (lines[row].Contains(StringTable.Get(9098))) {
                        // The amount is read from the text before the first '|'. remaining
                        // subtracts the full total of antes before any blind adjustment. For
                        // example, 3.00 returned and 1.00 of antes give 2.00. In extended mode the
                        // remaining part is left out of the rebuilt row.
                        double returned = double.Parse(lines[row].Split(new char[] { '|' })[0].Replace(StringTable.Get(9098), "").Replace(StringTable.Get(4422), "").Replace(StringTable.Get(4218), "").Trim());
                        string remaining = (returned - totalAnte).ToString(StringTable.Get(7226));
                        // With the Pt system and a single-header match, the returned amount loses
                        // the big blind, or only big minus small when the small blind was posted
                        // first. The seat-summary rows below repeat the same adjustment for the
                        // amounts they show.
                        if (settings.pst == BovadaHandConverter.PokerSystemType.Pt && MatchesSingleHeader(lines, seatInfo, playerKey)) {
                            double bigValue = double.Parse(bigBlind.Replace(StringTable.Get(4218), ""));
                            if (smallBlindPosted == true) {
                                double smallValue = double.Parse(smallBlind.Replace(StringTable.Get(4218), ""));
                                returned -= bigValue - smallValue;
                            } else {
                                returned -= bigValue;
                            }
                        }
                        string returnedText = (extendedMode ? "" : StringTable.Get(4218)) + returned;
                        if (extendedMode) {
                            lines[row] = StringTable.Get(9122) + returnedText + StringTable.Get(9146);
                        } else {
                            lines[row] = StringTable.Get(9122) + returnedText + StringTable.Get(9168) + remaining.Replace(StringTable.Get(4416), "").Replace(StringTable.Get(4422), "");
                        }
                    }
                    if (lines[row].Contains(StringTable.Get(9188))) {
                        string sitter = lines[row].Split(new char[] { ':' })[0].Trim();
                        // The player's seatInfo cards are shown only when hole cards are enabled.
                        // Otherwise the row gets the fixed Get(9222) wording.
                        if (showHoleCards) {
                            lines[row] = sitter + StringTable.Get(8870) + seatInfo[sitter];
                        } else {
                            lines[row] = sitter + StringTable.Get(9222);
                        }
                    }
                    // Seat-summary rows are rewritten only inside the section opened by the
                    // Get(4950) marker and only when they start with Get(4150). The Get(4106) tag
                    // first passes the row through NormalizeAmountLine.
                    if (currentSection == StringTable.Get(4950) && lines[row].StartsWith(StringTable.Get(4150))) {
                        if (tag != null && tag.Equals(StringTable.Get(4106))) {
                            lines[row] = NormalizeAmountLine(lines[row]);
                        }
                        // Both patterns share a prefix. The winner pattern is tested first, so a
                        // row matching both is handled as a winner row.
                        Match seatMatch = Regex.Match(lines[row], StringTable.Get(9264) + (extendedMode ? "" : StringTable.Get(3822)) + StringTable.Get(9352), RegexOptions.IgnoreCase);
                        Match winnerMatch = Regex.Match(lines[row], StringTable.Get(9264) + (extendedMode ? "" : StringTable.Get(3822)) + StringTable.Get(9418), RegexOptions.IgnoreCase);
                        if (winnerMatch.Success) {
                            int seat = int.Parse(winnerMatch.Groups[StringTable.Get(3908)].Value);
                            string player = winnerMatch.Groups[StringTable.Get(7376)].Value.Trim();
                            // Cards are looked up under the name as written in the row, before the
                            // hero marker is swapped for the hero name. The other summary branches
                            // swap first and look up afterwards.
                            string playerCards = seatInfo[player];
                            if (player.Equals(heroMarker)) {
                                player = settings.heroName;
                            }
                            // Position labels are checked in order, and a later match replaces an
                            // earlier one. A seat that equals both firstKeywordSeat and maxRowSeat
                            // ends up with the maxRowSeat label. A seat matching none keeps the
                            // Get(2418) text.
                            string position = StringTable.Get(2418);
                            if (seat == firstKeywordSeat) {
                                position = StringTable.Get(9602);
                            }
                            if (seat == secondKeywordSeat) {
                                if (headerMissing | matchingRecord) {
                                    position = StringTable.Get(9632);
                                } else {
                                    position = StringTable.Get(9684);
                                }
                            }
                            if (seat == maxRowSeat) {
                                position = StringTable.Get(9718);
                            }
                            double amount = double.Parse(winnerMatch.Groups[StringTable.Get(7430)].Value.Trim());
                            if (settings.pst == BovadaHandConverter.PokerSystemType.Pt && MatchesSingleHeader(lines, seatInfo, playerKey)) {
                                double bigValue = double.Parse(bigBlind.Replace(StringTable.Get(4218), ""));
                                if (smallBlindPosted == true) {
                                    double smallValue = double.Parse(smallBlind.Replace(StringTable.Get(4218), ""));
                                    amount -= bigValue - smallValue;
                                } else {
                                    amount -= double.Parse(bigBlind.Replace(StringTable.Get(4218), ""));
                                }
                            }
                            // The amount is wrapped in the Get(4416) and Get(4422) texts, with the
                            // currency prefix only outside extended mode. The seat's cards are
                            // included only when hole cards are shown and seatInfo has an entry
                            // for the player.
                            string amountText = StringTable.Get(4416) + (extendedMode ? "" : StringTable.Get(4218)) + amount + StringTable.Get(4422);
                            if (showHoleCards) {
                                lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + (playerCards == null ? "" : StringTable.Get(9742) + playerCards + StringTable.Get(7814)) + StringTable.Get(9760) + amountText;
                            } else {
                                lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(9760) + amountText;
                            }
                        } else if (seatMatch.Success) {
                            // After the flop, the hand name is read from the text after Get(9928).
                            // The cards come from shownCards, or a single empty card when the
                            // player showed none. The empty card stays empty instead of being
                            // indexed.
                            if (flopSeen) {
                                if (lines[row].Contains(StringTable.Get(9914))) {
                                    string player = seatMatch.Groups[StringTable.Get(7376)].Value.Trim();
                                    int seat = int.Parse(lines[row].Split(new char[] { ':' })[0].Replace(StringTable.Get(6682), ""));
                                    if (player == heroMarker) {
                                        player = settings.heroName;
                                    }
                                    string position = StringTable.Get(2418);
                                    if (seat == firstKeywordSeat) {
                                        position = StringTable.Get(9602);
                                    }
                                    if (seat == secondKeywordSeat) {
                                        if (headerMissing | matchingRecord) {
                                            position = StringTable.Get(9632);
                                        } else {
                                            position = StringTable.Get(9684);
                                        }
                                    }
                                    if (seat == maxRowSeat) {
                                        position = StringTable.Get(9718);
                                    }
                                    string handName = lines[row].Split(new string[] { StringTable.Get(9928) }, StringSplitOptions.None)[1].Split(new char[] { '[' })[0].Trim();
                                    string[] cards = shownCards.ContainsKey(player) ? shownCards[player] : new string[] { String.Empty };
                                    string playerCards = seatInfo[player];
                                    for (int k = 0; k <= cards.Length - 1; k++) {
                                        cards[k] = cards[k].Length > 0 ? cards[k][0].ToString() : String.Empty;
                                    }
                                    string expression = BuildExpression(handName, cards).Replace(StringTable.Get(9944), StringTable.Get(9956));
                                    double amount = double.Parse(seatMatch.Groups[StringTable.Get(7430)].Value.Trim());
                                    if (settings.pst == BovadaHandConverter.PokerSystemType.Pt && MatchesSingleHeader(lines, seatInfo, playerKey)) {
                                        double bigValue = double.Parse(bigBlind.Replace(StringTable.Get(4218), ""));
                                        if (smallBlindPosted == true) {
                                            double smallValue = double.Parse(smallBlind.Replace(StringTable.Get(4218), ""));
                                            amount -= bigValue - smallValue;
                                        } else {
                                            amount -= double.Parse(bigBlind.Replace(StringTable.Get(4218), ""));
                                        }
                                    }
                                    string amountText = StringTable.Get(4416) + (extendedMode ? "" : StringTable.Get(4218)) + amount + StringTable.Get(4422);
                                    // The long form, with cards, amount and hand expression, is
                                    // used when HasNestedEntry finds the player or hole cards are
                                    // enabled. Both operands are always evaluated. Otherwise only
                                    // the seat, position and amount are kept.
                                    if (HasNestedEntry(lines, player) | showHoleCards) {
                                        lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(9742) + playerCards + StringTable.Get(9970) + amountText + StringTable.Get(9928) + expression.Replace(StringTable.Get(4416), "").Replace(StringTable.Get(4422), "");
                                    } else {
                                        lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(9760) + amountText;
                                    }
                                } else {
                                    // Rows without the Get(9914) text go through the same rebuild
                                    // as the branch above.
                                    string player = seatMatch.Groups[StringTable.Get(7376)].Value.Trim();
                                    int seat = int.Parse(lines[row].Split(new char[] { ':' })[0].Replace(StringTable.Get(6682), ""));
                                    if (player == heroMarker) {
                                        player = settings.heroName;
                                    }
                                    string position = StringTable.Get(2418);
                                    if (seat == firstKeywordSeat) {
                                        position = StringTable.Get(9602);
                                    }
                                    if (seat == secondKeywordSeat) {
                                        if (headerMissing | matchingRecord) {
                                            position = StringTable.Get(9632);
                                        } else {
                                            position = StringTable.Get(9684);
                                        }
                                    }
                                    if (seat == maxRowSeat) {
                                        position = StringTable.Get(9718);
                                    }
                                    string handName = lines[row].Split(new string[] { StringTable.Get(9928) }, StringSplitOptions.None)[1].Split(new char[] { '[' })[0].Trim();
                                    string[] cards = shownCards.ContainsKey(player) ? shownCards[player] : new string[] { String.Empty };
                                    string playerCards = seatInfo[player];
                                    for (int k = 0; k <= cards.Length - 1; k++) {
                                        cards[k] = cards[k].Length > 0 ? cards[k][0].ToString() : String.Empty;
                                    }
                                    string expression = BuildExpression(handName, cards).Replace(StringTable.Get(9944), StringTable.Get(9956));
                                    double amount = double.Parse(seatMatch.Groups[StringTable.Get(7430)].Value.Trim());
                                    if (settings.pst == BovadaHandConverter.PokerSystemType.Pt && MatchesSingleHeader(lines, seatInfo, playerKey)) {
                                        double bigValue = double.Parse(bigBlind.Replace(StringTable.Get(4218), ""));
                                        if (smallBlindPosted == true) {
                                            double smallValue = double.Parse(smallBlind.Replace(StringTable.Get(4218), ""));
                                            amount -= bigValue - smallValue;
                                        } else {
                                            amount -= double.Parse(bigBlind.Replace(StringTable.Get(4218), ""));
                                        }
                                    }
                                    string amountText = StringTable.Get(4416) + (extendedMode ? "" : StringTable.Get(4218)) + amount + StringTable.Get(4422);
                                    if (HasNestedEntry(lines, player) | showHoleCards) {
                                        lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(9742) + playerCards + StringTable.Get(9970) + amountText + StringTable.Get(9928) + expression.Replace(StringTable.Get(4416), "").Replace(StringTable.Get(4422), "");
                                    } else {
                                        lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(9760) + amountText;
                                    }
                                }
                            } else {
                                // Before the flop, the regex tail depends on whether the row
                                // contains the Get(8858) text. A failed match leaves the seat
                                // group empty, and int.Parse then throws, which ends the whole
                                // conversion.
                                Match plainMatch = Regex.Match(lines[row], StringTable.Get(9992) + (extendedMode ? "" : StringTable.Get(3822)) + StringTable.Get(10080) + (lines[row].Contains(StringTable.Get(8858)) ? StringTable.Get(4366) : StringTable.Get(10146)));
                                string player = plainMatch.Groups[StringTable.Get(7376)].Value.Trim();
                                int seat = int.Parse(plainMatch.Groups[StringTable.Get(3908)].Value);
                                if (player == heroMarker) {
                                    player = settings.heroName;
                                }
                                string position = StringTable.Get(2418);
                                if (seat == firstKeywordSeat) {
                                    position = StringTable.Get(9602);
                                }
                                if (seat == secondKeywordSeat) {
                                    if (headerMissing | matchingRecord) {
                                        position = StringTable.Get(9632);
                                    } else {
                                        position = StringTable.Get(9684);
                                    }
                                }
                                if (seat == maxRowSeat) {
                                    position = StringTable.Get(9718);
                                }
                                string stackText = StringTable.Get(10152) + plainMatch.Groups[StringTable.Get(7430)].Value.Trim() + StringTable.Get(4422);
                                if (extendedMode) {
                                    stackText = stackText.Replace(StringTable.Get(4218), "");
                                }
                                // The check reads as: player equals Get(6254), or (heroFlagB and
                                // player equals Get(10160)). When it holds and MatchesSingleHeader
                                // agrees, the stack text is replaced by the small blind string.
                                if (player.Equals(StringTable.Get(6254)) || heroFlagB && player.Equals(StringTable.Get(10160))) {
                                    if (MatchesSingleHeader(lines, seatInfo, playerKey)) {
                                        stackText = smallBlind;
                                    }
                                }
                                lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(10172) + stackText;
                            }
                        } else if (lines[row].Contains(StringTable.Get(10196))) {
                            // The seat number is the text before the first ':' with the Get(6682)
                            // text removed. The player and the hand description sit on either side
                            // of Get(10216) in the text after it.
                            int seat = int.Parse(lines[row].Split(new char[] { ':' })[0].Replace(StringTable.Get(6682), ""));
                            string player = lines[row].Split(new char[] { ':' })[1].Trim().Split(new string[] { StringTable.Get(10216) }, StringSplitOptions.None)[0].Trim();
                            if (player == heroMarker) {
                                player = settings.heroName;
                            }
                            string handDescription = lines[row].Split(new string[] { StringTable.Get(10216) }, StringSplitOptions.None)[1].Trim();
                            string position = StringTable.Get(2418);
                            if (seat == firstKeywordSeat) {
                                position = StringTable.Get(9602);
                            }
                            if (seat == secondKeywordSeat) {
                                if (headerMissing | matchingRecord) {
                                    position = StringTable.Get(9632);
                                } else {
                                    position = StringTable.Get(9684);
                                }
                            }
                            if (seat == maxRowSeat) {
                                position = StringTable.Get(9718);
                            }
                            // Here hole-card visibility is tested before HasNestedEntry, and the
                            // short form writes the Get(10258) text in place of the description.
                            if (showHoleCards || HasNestedEntry(lines, player)) {
                                lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(10240) + handDescription;
                            } else {
                                lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(10258);
                            }
                        } else if (lines[row].Contains(StringTable.Get(10274)) || lines[row].Contains(StringTable.Get(10296))) {
                            // Two row layouts are covered. One has the Get(8836) text, or no
                            // Get(4360) text, with the whole bracket as the cards. The other
                            // splits the bracket on '-'. In that case the part before the first
                            // '-' becomes the shown card text and the part after it feeds
                            // BuildExpression.
                            if (lines[row].Contains(StringTable.Get(8836)) || !lines[row].Contains(StringTable.Get(4360))) {
                                int seat = int.Parse(lines[row].Split(new char[] { ':' })[0].Replace(StringTable.Get(6682), ""));
                                string player = lines[row].Split(new char[] { ':' })[1].Trim().Split(new string[] { StringTable.Get(10318) }, StringSplitOptions.None)[0].Trim();
                                if (player == heroMarker) {
                                    player = settings.heroName;
                                }
                                string position = StringTable.Get(2418);
                                if (seat == firstKeywordSeat) {
                                    position = StringTable.Get(9602);
                                }
                                if (seat == secondKeywordSeat) {
                                    if (headerMissing | matchingRecord) {
                                        position = StringTable.Get(9632);
                                    } else {
                                        position = StringTable.Get(9684);
                                    }
                                }
                                if (seat == maxRowSeat) {
                                    position = StringTable.Get(9718);
                                }
                                string handName = lines[row].Split(new string[] { StringTable.Get(9928) }, StringSplitOptions.None)[1].Split(new char[] { '[' })[0].Trim();
                                string[] cards = lines[row].Split(new string[] { StringTable.Get(9928) }, StringSplitOptions.None)[1].Split(new char[] { '[' })[1].Replace(StringTable.Get(8864), "").Trim().Split(new char[] { ' ' });
                                string cardText = StringTable.Get(8858) + lines[row].Split(new string[] { StringTable.Get(9928) }, StringSplitOptions.None)[1].Split(new char[] { '[' })[1].Replace(StringTable.Get(8864), "").Trim() + StringTable.Get(8864);
                                for (int k = 0; k <= cards.Length - 1; k++) {
                                    cards[k] = cards[k][0].ToString();
                                }
                                string expression = BuildExpression(handName, cards).Replace(StringTable.Get(9944), StringTable.Get(9956));
                                bool nested = HasNestedEntry(lines, player);
                                // Hole-card visibility and HasNestedEntry together pick the form.
                                // With both, the row shows cards and expression. With only
                                // visibility, cards without expression. With only a nested entry,
                                // cards and expression. With neither, the hidden Get(10258) text.
                                if (showHoleCards) {
                                    if (nested) {
                                        lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(9742) + cardText + StringTable.Get(10334) + expression.Replace(StringTable.Get(4416), "").Replace(StringTable.Get(4422), "");
                                    } else {
                                        lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(10240) + cardText;
                                    }
                                } else if (nested) {
                                    lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(9742) + cardText + StringTable.Get(10334) + expression.Replace(StringTable.Get(4416), "").Replace(StringTable.Get(4422), "");
                                } else {
                                    lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(10258);
                                }
                            } else {
                                int seat = int.Parse(lines[row].Split(new char[] { ':' })[0].Replace(StringTable.Get(6682), ""));
                                string player = lines[row].Split(new char[] { ':' })[1].Trim().Split(new string[] { StringTable.Get(10318), StringTable.Get(10368) }, StringSplitOptions.None)[0].Trim();
                                if (player == heroMarker) {
                                    player = settings.heroName;
                                }
                                string position = StringTable.Get(2418);
                                if (seat == firstKeywordSeat) {
                                    position = StringTable.Get(9602);
                                }
                                if (seat == secondKeywordSeat) {
                                    if (headerMissing | matchingRecord) {
                                        position = StringTable.Get(9632);
                                    } else {
                                        position = StringTable.Get(9684);
                                    }
                                }
                                if (seat == maxRowSeat) {
                                    position = StringTable.Get(9718);
                                }
                                string handName = lines[row].Split(new string[] { StringTable.Get(9928) }, StringSplitOptions.None)[1].Split(new char[] { '[' })[0].Trim();
                                string[] cards = lines[row].Split(new string[] { StringTable.Get(9928) }, StringSplitOptions.None)[1].Split(new char[] { '[' })[1].Replace(StringTable.Get(8864), "").Split(new char[] { '-' })[1].Trim().Split(new char[] { ' ' });
                                string cardText = StringTable.Get(8858) + lines[row].Split(new string[] { StringTable.Get(9928) }, StringSplitOptions.None)[1].Split(new char[] { '[' })[1].Replace(StringTable.Get(8864), "").Split(new char[] { '-' })[0].Trim() + StringTable.Get(8864);
                                for (int k = 0; k <= cards.Length - 1; k++) {
                                    cards[k] = cards[k][0].ToString();
                                }
                                string expression = BuildExpression(handName, cards).Replace(StringTable.Get(9944), StringTable.Get(9956));
                                bool nested = HasNestedEntry(lines, player);
                                if (showHoleCards) {
                                    if (nested) {
                                        lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(9742) + cardText + StringTable.Get(10334) + expression.Replace(StringTable.Get(4416), "").Replace(StringTable.Get(4422), "");
                                    } else {
                                        lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(10240) + cardText;
                                    }
                                } else if (nested) {
                                    lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(9742) + cardText + StringTable.Get(10334) + expression.Replace(StringTable.Get(4416), "").Replace(StringTable.Get(4422), "");
                                } else {
                                    lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(10258);
                                }
                            }
                        } else {
                            int seat = int.Parse(lines[row].Split(new char[] { ':' })[0].Replace(StringTable.Get(6682), ""));
                            // The remaining rows take the player from before Get(10380). They show
                            // the player's seatInfo cards when hole cards are enabled or
                            // HasNestedEntry finds the player.
                            string player = lines[row].Split(new char[] { ':' })[1].Trim().Split(new string[] { StringTable.Get(10380) }, StringSplitOptions.None)[0].Trim();
                            if (player == heroMarker) {
                                player = settings.heroName;
                            }
                            string position = StringTable.Get(2418);
                            if (seat == firstKeywordSeat) {
                                position = StringTable.Get(9602);
                            }
                            if (seat == secondKeywordSeat) {
                                if (headerMissing | matchingRecord) {
                                    position = StringTable.Get(9632);
                                } else {
                                    position = StringTable.Get(9684);
                                }
                            }
                            if (seat == maxRowSeat) {
                                position = StringTable.Get(9718);
                            }
                            if (showHoleCards || HasNestedEntry(lines, player)) {
                                lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(10240) + seatInfo[player];
                            } else {
                                lines[row] = StringTable.Get(6682) + seat.ToString() + StringTable.Get(5084) + player + position + StringTable.Get(10258);
                            }
                        }
                    }
                    // This applies only when hole cards are hidden, the system is Hm and the
                    // caller passed applyHmFixes. In the seat-summary section it replaces the
                    // hidden Get(10258) text written by the branches above.
                    if ((!showHoleCards && settings.pst == BovadaHandConverter.PokerSystemType.Hm) & applyHmFixes) {
                        if (currentSection == StringTable.Get(5544)) {
                            lines[row] = lines[row].Replace(StringTable.Get(10400), StringTable.Get(10414));
                        } else if (currentSection == StringTable.Get(4950)) {
                            lines[row] = lines[row].Replace(StringTable.Get(10258), StringTable.Get(10428));
                        }
                    }
                    lines[row] = lines[row].Replace(StringTable.Get(10444), StringTable.Get(8864));
                    lines[row] = lines[row].Replace(StringTable.Get(10444), StringTable.Get(8864));
                    // A hero name followed by the Get(10452) text is rejoined to the Get(8818)
                    // separator, the same separator the relocation search reads owners from.
                    lines[row] = lines[row].Replace(settings.heroName + StringTable.Get(10452), settings.heroName + StringTable.Get(8818));
                } catch (Exception ex) {
                    ex.ToString();
                    // throw; rethrows the same exception with its stack trace. A failure on any
                    // row ends the conversion without reaching either return, leaving the array
                    // partly rewritten.
                    throw;
                }
            }
            // Each pass finds the last matching Get(10460) row before the Get(5544) section and
            // the first ante-style row inside it. Inserting at targetIndex and then removing
            // winIndex, which is lower, leaves the moved row just above the target. It now sits
            // inside the section, so passes repeat until no such row is left or no target exists.
            bool moved = false;
            List<string> lineList = new List<string>(lines);
            do {
                moved = false;
                int winIndex = 0;
                bool inSection = false;
                int targetIndex = 0;
                for (int k = 0; k < lineList.Count; k++) {
                    if (lineList[k].Contains(StringTable.Get(5544))) {
                        inSection = true;
                    } else {
                        if (inSection && lineList[k].ToLower().Contains(StringTable.Get(9046))) {
                            targetIndex = k;
                            break;
                        }
                        if (!inSection && lineList[k].ToLower().Contains(StringTable.Get(10460))) {
                            moved = true;
                            winIndex = k;
                        }
                    }
                }
                // A pass with no row to move, or with no target after the section marker, clears
                // moved so the loop stops.
                if (moved && targetIndex > 0) {
                    lineList.Insert(targetIndex, lineList[winIndex]);
                    lineList.RemoveAt(winIndex);
                } else {
                    moved = false;
                }
            } while (moved);
            // The reordered list replaces the caller's array through ref, and true reports a
            // completed conversion.
            lines = lineList.ToArray();
            return true;
        }
    }
}
