/*
 * Calls the panel's private parsing and formatting methods directly, on small hand-built inputs
 * whose expected outputs spell out each rule. The inputs cover splitting text into hands, cleaning
 * lines, detecting the site and game, building the price line for a street, and Roman numerals.
 * The panel is constructed without opening the main window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HandConversion;
using Xunit;
using static StringTable.StringTable;

namespace HandConverter.Tests
{
    /// <summary>The rules the conversion rests on, on the panel's own methods.</summary>
    public class RewriteRuleTests : AppTest
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets a fresh panel.
        /// </summary>
        private readonly HandConverterPanel panel = new HandConverterPanel();

        [Fact]
        public void SplitIntoBlocksSeparatesHandsByTwoBlankLinesAndDropsOtherHandsWithoutSummary()
        {
            string[] lines =
            {
                "Hand #1", "a", "a", "", "b", "", "",
                "Hand #2 in hand #1", "x", "", "",
                "Hand #3 in another hand #2", "*** SUMMARY ***", "Seat 1 won", "", ""
            };

            // The second hand refers to hand #1 and has no summary, so it is dropped. The third
            // names another hand but has a summary, so it is kept. Each kept block starts with
            // three empty lines.
            var blocks = (List<string[]>)Call(panel, "SplitIntoBlocks", lines, 0);

            Assert.Equal(2, blocks.Count);
            // In the first block the repeated a and the single blank line inside the hand are
            // gone.
            Assert.Equal(new[] { "", "", "", "Hand #1", "a", "b", "", "" }, blocks[0]);
            Assert.Equal(new[] { "", "", "", "Hand #3 in another hand #2", "*** SUMMARY ***", "Seat 1 won", "", "" }, blocks[1]);
        }

        [Fact]
        public void CleanLinesCutsTextBeforeMarkersAndPadsHeaders()
        {
            // Repeated HOLDEM leaves just " Cash", text before *** is cut, and "noise" is cut with
            // an empty line inserted before the Session ID line. Holdem is removed with its
            // surrounding spaces, so five lines become six.
            string[] lines = { "HOLDEM HOLDEM Cash", "xx*** FLOP", "", "noise Session ID: 5", "one Holdem two" };

            var cleaned = (string[])Call(panel, "CleanLines", new object[] { lines });

            Assert.Equal(new[] { " Cash", "*** FLOP", "", "", "Session ID: 5", "onetwo" }, cleaned);
        }

        [Fact]
        public void DetectSiteAndGameTypeReadTheFirstHeader()
        {
            // Each header sits after an empty first line and before a Session ID line naming
            // Omaha, and each row gives the kind and format expected for it.
            var cases = new (string header, string file, HandConverterPanel.ExtractKind kind, HandConverterPanel.GameFormat game)[]
            {
                ("Session ID: 1 NL HOLD'EM", "a.state", HandConverterPanel.ExtractKind.KASH, HandConverterPanel.GameFormat.BovadaCashNL),
                ("Session ID: 1 NL HOLD'EM ZOOM", "ZOOM.state", HandConverterPanel.ExtractKind.BOTH, HandConverterPanel.GameFormat.BovadaTourney),
                ("***** Cash Game Hand History PLO NL OMAHA", "a.state", HandConverterPanel.ExtractKind.ALL, HandConverterPanel.GameFormat.BovadaCashOmaha),
                ("***** Hand History for Game 1 NL HOLDEM", "a.state", HandConverterPanel.ExtractKind.NoLimit, HandConverterPanel.GameFormat.BovadaCashOmaha),
                ("Seat 1: NL HOLD'EM", "a.state", HandConverterPanel.ExtractKind.PotLimit, HandConverterPanel.GameFormat.BovadaCashOmaha),
            };
            foreach (var c in cases)
            {
                string[] lines = { "", c.header, "Session ID: 2 NL OMAHA" };
                Assert.Equal(c.kind, Call(panel, "DetectSite", lines, c.file));
                Assert.Equal(c.game, Call(panel, "DetectGameType", new object[] { lines }));
            }
        }

        [Fact]
        public void ExtractPriceLineKeepsTheStreetsHighestBetAndShowsItsAmount()
        {
            // The given lines follow a five-line prefix that ends at the flop marker, plus a
            // trailing blank. The hero index is offset by 5, so hero 1 points at index 6, the
            // second given line, and hero 2 at index 7.
            Func<int, string[], string> price = (hero, lines) => (string)Call(panel, "ExtractPriceLine",
                new[] { "", "", "", "header", "*** FLOP ***" }.Concat(lines).Concat(new[] { "" }).ToArray(), hero + 5, "*** FLOP ***", "Hero", "Hero",
                HandConverterPanel.ExtractKind.NoLimit, HandConverterPanel.GameFormat.POKER_STARS_BITAMIN_CASH, 0.0, 0.0, false, false, false, false, null);

            // An all-in in the thousands is read whole, and the caption shows it.
            Assert.Equal("Hero - Fold ( Call Amount: 1500)", price(1, new[] { "Villain : Raises to 1,500 All-in", "Hero folds" }));
            // A smaller call after a bet leaves the bet as the street's highest.
            Assert.StartsWith("Hero - Check", price(2, new[] { "Villain : Bets 100", "Other : Calls 50", "Hero : 80 All-in" }));
        }

        [Fact]
        public void ToRomanNumeralFoldsRunsLargestFirst()
        {
            // The method is static and non-public, so it is fetched by reflection and invoked with
            // a null target.
            var method = typeof(HandConverterPanel).GetMethod("ToRomanNumeral", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

            Assert.Equal("III", method.Invoke(null, new object[] { 3 }));
            // 14 is expected as two string-table entries joined, and 1994 as four, with the last
            // entry shared by both.
            Assert.Equal(mA9PHmqYTe(14892) + mA9PHmqYTe(14912), method.Invoke(null, new object[] { 14 }));
            Assert.Equal(mA9PHmqYTe(14836) + mA9PHmqYTe(14842) + mA9PHmqYTe(14870) + mA9PHmqYTe(14912), method.Invoke(null, new object[] { 1994 }));
        }
    }
}
