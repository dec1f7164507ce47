/*
 * Builds one outcome line for a player from decoded session lines, and classifies whole session
 * arrays by the marker text they hold. FormatResultLine walks forward from the line given by
 * masterHand. It keeps the largest amount it reads in valueTest and a final amount in handCashamt.
 * It then compares the two to choose one of three outcome texts and builds the line from them. The
 * other methods each scan a session array and return a flag or a small integer code. No method
 * keeps state between calls, and every pattern and text fragment comes from
 * StringTable.StringTable.Get.
 */
namespace Converter.Views
{
    using BovadaCashNL;
    using BovadaCashOmaha;
    using BovadaTourney;
    using DevComponents.DotNetBar;
    using System;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using VIBlend.WinForms.Controls;

    internal partial class ConversionPanel : UserControl
    {
        /// <summary>
        /// Returns the outcome text for playerName, judged around line i of valueStringDecoded.
        /// isSimpleResult is set true only on the two early returns that build the plain form from
        /// line i's own amount; every other path leaves it false. The result stays empty only if no
        /// outcome branch assigns it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatResultLine(string[] valueStringDecoded, int i, string masterHand, string playerName, string heroName,
            ConversionPanel.ActionKind actionKind, ConversionPanel.ConversionMode mode, double ice_amt,
            double amt, bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag, out bool isSimpleResult)
        {
            // When isPKO is true, the regex patterns leave out the fragment from entry 3822. The
            // outcome line then uses the captured group text in prizeCent and curre instead of a
            // formatted number.
            bool isPKO = IsExtendedMode(mode);
            string result = "";
            string motest = "";
            double valueTest = 0;
            isSimpleResult = false;

            double handCashamt = 0;
            bool nextMaster = false;
            string prizeCent = "";
            string curre = "";
            // The scan skips the first four lines and the last line. An array of five lines or
            // fewer never enters the loop.
            for (int k = 4; k < valueStringDecoded.Length - 1; k++)
            {
                // Lines holding entry 11904, in any case, are skipped entirely and never touch
                // valueTest, prizeCent or nextMaster.
                if (!ContainsIgnoreCase(valueStringDecoded[k], StringTable.StringTable.Get(11904)))
                {
                    if (valueStringDecoded[k].Contains(StringTable.StringTable.Get(5438))
                        ||
                        valueStringDecoded[k].Contains(StringTable.StringTable.Get(5466))
                        ||
                        valueStringDecoded[k].Contains(StringTable.StringTable.Get(5494)))
                    {
                        // Any of these three markers resets the running maximum. So valueTest only
                        // reflects amounts seen since the last such marker. This reset also
                        // happens on lines outside the masterHand section.
                        valueTest = 0;
                    }

                    // nextMaster is set at the end of the first matching line and never cleared.
                    // After the line equal to masterHand, every later line is treated as part of
                    // that section until a break.
                    if (valueStringDecoded[k] == masterHand || nextMaster)//master hand
                    {
                        // Only lines before index i feed the running maximum through this branch.
                        // Lines at or after i fall through to the other checks.
                        if (valueStringDecoded[k].Contains(StringTable.StringTable.Get(11934)) && k < i)
                        {
                            if (valueStringDecoded[k].Contains(StringTable.StringTable.Get(11612)))
                            {
                                Match maS = Regex.Match(valueStringDecoded[k], (isPKO ? "" : StringTable.StringTable.Get(3822)) + StringTable.StringTable.Get(11950) + (isPKO ? "" : StringTable.StringTable.Get(3822)) + StringTable.StringTable.Get(12014), RegexOptions.IgnoreCase);
                                double vaMaS = Convert.ToDouble(maS.Groups[StringTable.StringTable.Get(12070)].Value);
                                if (valueTest < vaMaS)
                                {
                                    valueTest = vaMaS;
                                }
                                // Unlike valueTest, which keeps the largest amount, prizeCent and
                                // curre are overwritten on each matching line, so they hold the
                                // last match's text. curre takes the same group as the amount.
                                prizeCent = maS.Groups[StringTable.StringTable.Get(12088)].Value;
                                curre = maS.Groups[StringTable.StringTable.Get(12070)].Value;
                            }
                            else
                            {

                                Match maS = Regex.Match(valueStringDecoded[k], StringTable.StringTable.Get(12106) + (isPKO ? "" : StringTable.StringTable.Get(3822)) + StringTable.StringTable.Get(12118), RegexOptions.IgnoreCase);
                                // Before conversion, every occurrence of the entry 12200 fragment
                                // is stripped from the captured amount.
                                double vaMaS = Convert.ToDouble(maS.Groups[StringTable.StringTable.Get(7430)].Value.Replace(StringTable.StringTable.Get(12200), ""));
                                if (valueTest < vaMaS)
                                {
                                    valueTest = vaMaS;
                                }
                                prizeCent = maS.Groups[StringTable.StringTable.Get(12088)].Value;
                                curre = maS.Groups[StringTable.StringTable.Get(12070)].Value;
                            }
                        }
                        else if (!valueStringDecoded[k].Contains(StringTable.StringTable.Get(12206)) && !valueStringDecoded[k].Contains(StringTable.StringTable.Get(12222)) && valueStringDecoded[k].Contains(StringTable.StringTable.Get(4218)))
                        {
                            // Upper-casing the line makes this check ignore the line's own casing.
                            if (valueStringDecoded[k].ToUpper().Contains(StringTable.StringTable.Get(12248)))
                            {
                                Match maS = Regex.Match(valueStringDecoded[k], StringTable.StringTable.Get(12106) + (isPKO ? "" : StringTable.StringTable.Get(3822)) + StringTable.StringTable.Get(11950) + (isPKO ? "" : StringTable.StringTable.Get(3822)) + StringTable.StringTable.Get(12014), RegexOptions.IgnoreCase);
                                double vaMaS = Convert.ToDouble(maS.Groups[StringTable.StringTable.Get(12070)].Value);
                                if (valueTest < vaMaS)
                                {
                                    valueTest = vaMaS;
                                }
                                prizeCent = maS.Groups[StringTable.StringTable.Get(12088)].Value;
                                curre = maS.Groups[StringTable.StringTable.Get(12070)].Value;
                            }
                            else
                            {
                                // Takes the text after the first '$'. For example, "x $12.50"
                                // splits into "x " and "12.50", giving 12.5. A line with no '$'
                                // has no second piece, and indexing it throws. The same text is
                                // converted twice, once to compare and once to store.
                                if (valueTest < System.Convert.ToDouble(valueStringDecoded[k].Split(new char[]{'$'})[1]))
                                {
                                    valueTest = System.Convert.ToDouble(valueStringDecoded[k].Split(new char[]{'$'})[1]);
                                }
                            }
                        }
                        else if (valueStringDecoded[k].Contains(StringTable.StringTable.Get(12206)))
                        {
                            // A line holding entry 12206 supplies the final amount, and the break
                            // ends the whole forward scan. Later lines are never read, even if
                            // they carry a larger amount.
                            if (valueStringDecoded[k].ToUpper().Contains(StringTable.StringTable.Get(12248)))
                            {
                                Match maS = Regex.Match(valueStringDecoded[k], StringTable.StringTable.Get(12106) + (isPKO ? "" : StringTable.StringTable.Get(3822)) + StringTable.StringTable.Get(11950) + (isPKO ? "" : StringTable.StringTable.Get(3822)) + StringTable.StringTable.Get(12014), RegexOptions.IgnoreCase);
                                handCashamt = Convert.ToDouble(maS.Groups[StringTable.StringTable.Get(12070)].Value);
                                prizeCent = maS.Groups[StringTable.StringTable.Get(12088)].Value;
                                curre = maS.Groups[StringTable.StringTable.Get(12070)].Value;

                                break;
                            }
                            else
                            {
                                Match maS = Regex.Match(valueStringDecoded[k], StringTable.StringTable.Get(12262) + (isPKO ? "" : StringTable.StringTable.Get(3822)) + StringTable.StringTable.Get(7322), RegexOptions.IgnoreCase);
                                handCashamt = Convert.ToDouble(maS.Groups[StringTable.StringTable.Get(7430)].Value);
                                // In this branch prizeCent is filled from the same group as
                                // handCashamt, and curre keeps whatever an earlier line set.
                                prizeCent = maS.Groups[StringTable.StringTable.Get(7430)].Value;
                                break;
                            }
                        }
                        nextMaster = true;
                    }
                }
            }
            // This fallback runs only when the scan found no final amount and masterHand is the
            // empty string. A null masterHand would throw here.
            if (handCashamt == 0 && masterHand.Equals(""))
            {
                // Here the amount is read from line i itself rather than from the masterHand
                // section.
                Match match1 = Regex.Match(valueStringDecoded[i], StringTable.StringTable.Get(12284) + (isPKO ? "" : StringTable.StringTable.Get(3822)) + StringTable.StringTable.Get(7322), RegexOptions.IgnoreCase);
                if (match1.Success)
                {
                    handCashamt = Convert.ToDouble(match1.Groups[StringTable.StringTable.Get(7430)].Value);

                    string s = handCashamt.ToString(StringTable.StringTable.Get(12304));
                    if (isPKO)
                    {
                        // In PKO mode the entry 4218 fragment is removed from the formatted amount
                        // before it goes into the line.
                        s = s.Replace(StringTable.StringTable.Get(4218), "");
                    }
                    bool iSsummaryhand = false;
                    bool isFtRewards = false;
                    for (int j = i - 1; j > 4; j--)
                    {
                        if (ContainsIgnoreCase(valueStringDecoded[j], StringTable.StringTable.Get(12318)))
                        {
                            if (ContainsIgnoreCase(valueStringDecoded[j], playerName))
                            {
                                isFtRewards = false;
                                break;
                            }
                            isFtRewards = true;
                        }
                    }
                    // Because && binds tighter than ||, fourthFlag only qualifies the entry 6302
                    // name. In this branch iSsummaryhand ends true only for the entry 6254 name.
                    if ((playerName.Equals(StringTable.StringTable.Get(6276)) || playerName.Equals(StringTable.StringTable.Get(6254))) || isFtRewards
                        || playerName.Equals(StringTable.StringTable.Get(6302)) && fourthFlag)
                    {
                        iSsummaryhand = playerName.Equals(StringTable.StringTable.Get(6254));
                    }
                    else if (playerName.Equals(heroName))
                    {
                        // For the hero, thirdFlag picks the summary wording. With neither
                        // secondFlag nor thirdFlag set, the hero gets the plain line instead.
                        iSsummaryhand = thirdFlag;
                        if (!secondFlag && !thirdFlag)
                        {
                            result = playerName + StringTable.StringTable.Get(12330) + s + StringTable.StringTable.Get(12350);
                            isSimpleResult = true;

                            return result;
                        }
                    }
                    else
                    {
                        // Any player who is neither one of the listed names nor the hero, and has
                        // no isFtRewards match, gets the plain line.
                        result = playerName + StringTable.StringTable.Get(12330) + s + StringTable.StringTable.Get(12350);
                        isSimpleResult = true;

                        return result;
                    }
                    // isFtRewards takes precedence over iSsummaryhand when choosing the middle
                    // fragment of the line.
                    result = playerName + StringTable.StringTable.Get(12382) + (isFtRewards ? StringTable.StringTable.Get(12450) : iSsummaryhand ? StringTable.StringTable.Get(12428) : StringTable.StringTable.Get(12402)) + StringTable.StringTable.Get(2418) + s + StringTable.StringTable.Get(12350);

                    return result;
                }
            }
            // Chooses the outcome by comparing the two amounts. If valueTest is 0, the entry 6596
            // outcome applies. If valueTest is 4 and handCashamt is 10, the entry 6580 outcome
            // applies. If both are 10, the entry 6608 outcome applies.
            if (valueTest == 0)
            {
                motest = StringTable.StringTable.Get(6596);
            }
            else if (valueTest < handCashamt)
            {
                motest = StringTable.StringTable.Get(6580);
            }
            else if (valueTest >= handCashamt)
            {
                motest = StringTable.StringTable.Get(6608);
            }

            // In PKO mode the amount comparison is discarded. Keywords in line i pick the outcome
            // instead, and entry 6608 is the default when none appears.
            if (isPKO)
            {
                if (ContainsIgnoreCase(valueStringDecoded[i], StringTable.StringTable.Get(12470)))
                {
                    motest = StringTable.StringTable.Get(6608);
                }
                else if (ContainsIgnoreCase(valueStringDecoded[i], StringTable.StringTable.Get(12482)))
                {
                    motest = StringTable.StringTable.Get(6580);
                }
                else if (ContainsIgnoreCase(valueStringDecoded[i], StringTable.StringTable.Get(12496)))
                {
                    motest = StringTable.StringTable.Get(6596);
                }
                else
                {
                    motest = StringTable.StringTable.Get(6608);
                }
            }
            if (motest == StringTable.StringTable.Get(6608))
            {
                // Outside PKO mode the final amount is formatted with entry 7226. In PKO mode the
                // captured prizeCent text is used as it stands, with the entry 4218 fragment
                // stripped.
                result = playerName + StringTable.StringTable.Get(12330) + handCashamt.ToString(StringTable.StringTable.Get(7226)) + StringTable.StringTable.Get(12350);
                if (isPKO)
                {
                    result = playerName + StringTable.StringTable.Get(12330) + prizeCent + StringTable.StringTable.Get(12350);
                    result = result.Replace(StringTable.StringTable.Get(4218), "");
                }
            }
            if (motest == StringTable.StringTable.Get(6580))
            {
                // The gap and the total are both shown. With handCashamt 10 and valueTest 4, the
                // line carries 6 and then 10. PKO mode prints the gap without the entry 7226
                // format.
                result = playerName + StringTable.StringTable.Get(12506) + (isPKO ? (handCashamt - valueTest).ToString() : (handCashamt - valueTest).ToString(StringTable.StringTable.Get(7226))) + StringTable.StringTable.Get(11612) + handCashamt.ToString(StringTable.StringTable.Get(7226)) + StringTable.StringTable.Get(12350);
                if (isPKO)
                {
                    result = playerName + StringTable.StringTable.Get(12506) + prizeCent + StringTable.StringTable.Get(11612) + curre + StringTable.StringTable.Get(12350);
                    result = result.Replace(StringTable.StringTable.Get(4218), "");
                }
            }
            if (motest == StringTable.StringTable.Get(6596))
            {
                // Shows the final amount alone, formatted with entry 7226 outside PKO mode, or the
                // prizeCent text in PKO mode.
                result = playerName + StringTable.StringTable.Get(12528) + (isPKO ? handCashamt.ToString() : handCashamt.ToString(StringTable.StringTable.Get(7226))) + StringTable.StringTable.Get(12350);
                if (isPKO)
                {
                    result = playerName + StringTable.StringTable.Get(12528) + prizeCent + StringTable.StringTable.Get(12350);
                    result = result.Replace(StringTable.StringTable.Get(4218), "");
                }
            }
            return result;
        }
        /// <summary>
        /// Returns true as soon as any line contains entry 12546, ignoring case. An empty array
        /// gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ContainsExpectedLine(string[] SessionStringArray)
        {
            string pattern = StringTable.StringTable.Get(12546);

            foreach (string item in SessionStringArray)
            {
                if (ContainsIgnoreCase(item, pattern))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns true at the first line containing entry 12590. Failing that, it returns true
        /// only when no line starts with entry 6682 while also holding entry 6276 after its first
        /// character, since IndexOf must exceed 0. An empty array gives true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsHeaderMissing(string[] SessionStringArray)
        {
            string pattern = StringTable.StringTable.Get(12590);
            bool iSsummaryhand = false;

            for (int i = 0; i < SessionStringArray.Length; i++)
            {
                if (!iSsummaryhand && SessionStringArray[i].StartsWith(StringTable.StringTable.Get(6682), StringComparison.OrdinalIgnoreCase) &&
                    SessionStringArray[i].IndexOf(StringTable.StringTable.Get(6276), StringComparison.OrdinalIgnoreCase) > 0)
                {
                    iSsummaryhand = true;
                }
                if (ContainsIgnoreCase(SessionStringArray[i], pattern))
                {
                    return true;
                }
            }
            return (!iSsummaryhand);
        }
        /// <summary>
        /// Lines are checked in order, and the first decisive line wins. A line holding entry 12672
        /// past position 0 returns false before its own regex is tried. An earlier regex match
        /// returns true even if an excluded line follows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasMatchingRecord(string[] SessionStringArray)
        {

            string pattern = StringTable.StringTable.Get(12644);
            foreach (string item in SessionStringArray)
            {
                if (item.IndexOf(StringTable.StringTable.Get(12672), StringComparison.OrdinalIgnoreCase) > 0)
                {
                    return false;
                }
                if (Regex.Match(item, pattern, RegexOptions.IgnoreCase).Success)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Works in two phases. The first line holding either entry 12692 or entry 3612 decides at
        /// once: after two fragments are removed, the number following the first '[' is returned,
        /// and a line without '[' throws. Otherwise, lines starting with entry 6682 and holding
        /// entry 8818 are ranked by GetTypeCode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int FindMaxRowIndex(string[] SessionStringArray)
        {
            string inoutString = StringTable.StringTable.Get(12692);
            string nolimitString = StringTable.StringTable.Get(3612);

            foreach (string item in SessionStringArray)
            {
                if (item.Contains(inoutString) || item.Contains(nolimitString))
                {
                    return Convert.ToInt32(item.Replace(StringTable.StringTable.Get(8824), "").Split(new char[]
                    {
                        '['
                    })[1].Replace(StringTable.StringTable.Get(8864), "").TrimEnd(new char[0]));
                }
            }

            int index = 0;
            int finding = -1;

            foreach (string item in SessionStringArray)
            {
                if (item.StartsWith(StringTable.StringTable.Get(6682)) && item.Contains(StringTable.StringTable.Get(8818)))
                {
                    // mo is the first word after the first colon. fn is the number before that
                    // colon once the entry 6682 prefix is removed. A non-numeric prefix makes
                    // Convert.ToInt32 throw.
                    string mo = item.Split(':')[1].Trim().Split(' ')[0].Replace(StringTable.StringTable.Get(8824), "").Trim();
                    int mi = GetTypeCode(mo);
                    int fn = Convert.ToInt32(item.Split(':')[0].Replace(StringTable.StringTable.Get(6682), ""));
                    // Only a strictly higher rank replaces the current pick, so among equal ranks
                    // the earliest line wins. Rank 0 is never chosen, which leaves -1. For ranks
                    // 3, 5, 5, the second line's fn is returned.
                    if (mi > index)
                    {
                        index = mi;
                        finding = fn;
                    }
                }
            }
            return finding;
        }
        /// <summary>
        /// Compares the upper-cased, trimmed text against ten fixed entries and returns codes 1 to
        /// 11; code 4 is never returned. Unknown text gives 0, which FindMaxRowIndex treats as no
        /// rank.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetTypeCode(string handdate)
        {
            string text = handdate.ToUpper().Trim();
            if (text == StringTable.StringTable.Get(12748))
            {
                return 1;
            }
            if (text == StringTable.StringTable.Get(12774))
            {
                return 2;
            }
            if (text == StringTable.StringTable.Get(6204))
            {
                return 3;
            }
            if (text == StringTable.StringTable.Get(12796))
            {
                return 5;
            }
            if (text == StringTable.StringTable.Get(12810))
            {
                return 6;
            }
            if (text == StringTable.StringTable.Get(12824))
            {
                return 7;
            }
            if (text == StringTable.StringTable.Get(12838))
            {
                return 8;
            }
            if (text == StringTable.StringTable.Get(12852))
            {
                return 9;
            }
            if (text == StringTable.StringTable.Get(12866))
            {
                return 10;
            }
            if (text == StringTable.StringTable.Get(12880))
            {
                return 11;
            }
            return 0;
        }
        /// <summary>
        /// Each line is tested against ten entries in a fixed order, and the first line holding any
        /// of them decides the code. Within that line the lowest-numbered match wins. Contains here
        /// is case-sensitive, and -1 means no line matched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int ClassifyFirstKeyword(string[] sessionData)
        {
            // Loop through each element of the sessionData array
            foreach (string inString in sessionData)
            {
                if (inString.Contains(StringTable.StringTable.Get(12896)))
                {
                    return 1;
                }
                if (inString.Contains(StringTable.StringTable.Get(12934)))
                {
                    return 2;
                }
                if (inString.Contains(StringTable.StringTable.Get(12972)))
                {
                    return 3;
                }
                if (inString.Contains(StringTable.StringTable.Get(13010)))
                {
                    return 4;
                }
                if (inString.Contains(StringTable.StringTable.Get(13048)))
                {
                    return 5;
                }
                if (inString.Contains(StringTable.StringTable.Get(13086)))
                {
                    return 6;
                }
                if (inString.Contains(StringTable.StringTable.Get(13124)))
                {
                    return 7;
                }
                if (inString.Contains(StringTable.StringTable.Get(13162)))
                {
                    return 8;
                }
                if (inString.Contains(StringTable.StringTable.Get(13200)))
                {
                    return 9;
                }
                if (inString.Contains(StringTable.StringTable.Get(13238)))
                {
                    return 10;
                }
            }
            // No match found
            return -1;
        }
        /// <summary>
        /// Same first-hit scheme as ClassifyFirstKeyword, with ten different entries and codes 1 to
        /// 10. The checks are case-sensitive, and -1 means no line matched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int ClassifySecondKeyword(string[] sessionData)
        {
            // Loop through each element of the sessionData array
            foreach (string inString in sessionData)
            {
                if (inString.Contains(StringTable.StringTable.Get(13278)))
                {
                    return 1;
                }
                if (inString.Contains(StringTable.StringTable.Get(13320)))
                {
                    return 2;
                }
                if (inString.Contains(StringTable.StringTable.Get(13362)))
                {
                    return 3;
                }
                if (inString.Contains(StringTable.StringTable.Get(13404)))
                {
                    return 4;
                }
                if (inString.Contains(StringTable.StringTable.Get(13446)))
                {
                    return 5;
                }
                if (inString.Contains(StringTable.StringTable.Get(13488)))
                {
                    return 6;
                }
                if (inString.Contains(StringTable.StringTable.Get(13530)))
                {
                    return 7;
                }
                if (inString.Contains(StringTable.StringTable.Get(13572)))
                {
                    return 8;
                }
                if (inString.Contains(StringTable.StringTable.Get(13614)))
                {
                    return 9;
                }
                if (inString.Contains(StringTable.StringTable.Get(13656)))
                {
                    return 10;
                }
            }
            // No match found
            return -1;
        }
    }
}
