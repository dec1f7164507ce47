/*
 * Tests hand export by calling the panel's private steps in the order its file conversion uses:
 * line cleaning, site and game detection, then an export method. Header and Hand build input text
 * from string-table entries. Export writes that text to a file under Home, runs the steps and
 * reads back the single .txt output other than the log. Panel saves the settings these steps read.
 * The assertions cover the rewritten lines and the panel's converted, unconverted and failed
 * counters.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BovadaHandConverter;
using HandConversion;
using Xunit;
using static StringTable.StringTable;

namespace HandConverter.Tests
{
    /// <summary>
    /// The conversion behind the licence check, called on the panel as ConvertFile calls it.
    /// Where the code looks for hidden text, the input holds the hidden-string stand-in's placeholders.
    /// </summary>
    public class ExportTests : AppTest
    {
        /// <summary>
        /// Only the game label and hand number vary, and the rest of the header line is fixed.
        /// </summary>
        private static string Header(string game, int number)
        {
            return "***** Hand History for Game " + number + " ***** " + game + " " + mA9PHmqYTe(4952) + " 2024-01-02 10:30:00";
        }

        /// <summary>A hand as the converter wants it: its header, the given lines and the convert marker.</summary>
        private static string Hand(string header, params string[] lines)
        {
            // The marker entry goes just before the last given line, and the hand ends with two
            // empty lines. For lines a and b the result is header, a, marker, b, blank, blank.
            return string.Join(Environment.NewLine, new[] { header }.Concat(lines.Take(lines.Length - 1)).Concat(new[] { mA9PHmqYTe(5072), lines.Last(), "", "" }));
        }

        /// <summary>Runs ConvertFile's steps past its licence check and returns the output file's lines.</summary>
        private string[] Export(HandConverterPanel panel, string method, string name, params string[] hands)
        {
            string file = Path.Combine(Home, name);
            File.WriteAllText(file, string.Join(Environment.NewLine, hands));
            // Splitting on NewLine instead of using ReadAllLines keeps the trailing empty entries
            // that close the last hand.
            string[] lines = File.ReadAllText(file).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // Arrays are wrapped in object arrays so Call passes each one as a single argument.
            lines = (string[])Call(panel, "CleanLines", new object[] { lines });
            object kind = Call(panel, "DetectSite", lines, name);
            object game = Call(panel, "DetectGameType", new object[] { lines });
            Settings settings = Settings.Load();
            // The zoom option and time offset come from the settings Panel just saved.
            Call(panel, method, lines, game, kind, settings.loadZoneAsZoom, file, true, settings.timeOffset);
            // The search covers all of Home and skips the log, so Single fails if an export writes
            // no file or more than one.
            string output = Directory.GetFiles(Home, "*.txt", SearchOption.AllDirectories).Single(f => !f.EndsWith("log.txt"));
            string[] written = File.ReadAllLines(output);
            // Deleting the output lets a later Export in the same test find only its own file.
            File.Delete(output);
            return written;
        }

        private HandConverterPanel Panel(bool randomize = false)
        {
            SaveSettings(s =>
            {
                s.OutputDirectory = Path.Combine(Home, "out");
                s.heroName = "Hero7";
                s.randomizePlayerID = randomize;
            });
            return PanelOf(ShowMain());
        }

        [Fact]
        public void TwoHandsAreRewrittenIntoTheOutputFile()
        {
            var panel = Panel();
            // The first seat uses a string-table name that is expected to be replaced by the hero
            // name, and the chat text on the third line is expected to be dropped.
            string hand = Hand(Header("NL OMAHA", 1), "Seat 1: " + mA9PHmqYTe(5748) + " (100,50)", "Seat 2: Villain (200,60)", mA9PHmqYTe(5478) + " chat line", "Villain: folds");

            // The second hand is the first with its game number changed, so every check below
            // counts two.
            string[] written = Export(panel, "ExportHandsForHero", "omaha.state", hand, hand.Replace("Game 1", "Game 2"));

            Assert.Equal(2, written.Count(l => l == "Seat 1: Hero7 (100,50)"));
            // The header's game label for cash pot-limit hands, the kind DetectSite gives an Omaha file.
            Assert.Equal(2, written.Count(l => l.Contains(mA9PHmqYTe(5012))));
            Assert.Equal(2, written.Count(l => l == "Villain: folds"));
            Assert.DoesNotContain(written, l => l.Contains("chat line") || l.Contains(mA9PHmqYTe(5748)));
            // After its final action line, each hand is followed by three empty lines.
            Assert.Equal(new[] { "", "", "" }, written.SkipWhile(l => l != "Villain: folds").Skip(1).Take(3));
            Assert.Equal(2, Get<int>(panel, "convertedCount"));
            Assert.Equal(0, Get<int>(panel, "unconvertedCount"));
            Assert.Equal(0, Get<int>(panel, "failedCount"));
        }

        [Fact]
        public void HandWithoutTheConvertMarkerIsCountedAndNotWritten()
        {
            var panel = Panel();
            string converted = Hand(Header("NL OMAHA", 1), "Seat 1: Villain (200,60)", "Villain: folds");
            // This hand is built without Hand, so it has no marker line.
            string unmarked = string.Join(Environment.NewLine, Header("NL OMAHA", 2), "Seat 1: Other (200,60)", "Other: folds", "", "");

            string[] written = Export(panel, "ExportHandsForHero", "omaha.state", converted, unmarked);

            Assert.Contains("Villain: folds", written);
            Assert.DoesNotContain("Other: folds", written);
            // The marked hand is written and counted as converted, and the unmarked one is counted
            // as unconverted only.
            Assert.Equal(1, Get<int>(panel, "convertedCount"));
            Assert.Equal(1, Get<int>(panel, "unconvertedCount"));
        }

        [Fact]
        public void TournamentHandsRenumberSeatsAndRandomizedIdsStayWithTheirPlayer()
        {
            // Only the hand number and stack vary, so the same player sits in both hands.
            Func<int, string, string> hand = (number, stack) => Hand(Header("TOURNAMENT NL HOLD'EM ZOOM", number),
                mA9PHmqYTe(4144) + " 3" + mA9PHmqYTe(9014), mA9PHmqYTe(4144) + " 1" + mA9PHmqYTe(9014),
                mA9PHmqYTe(14388), "Seat 1: PlayerA (1001," + stack + ")", "PlayerA: folds");
            var panel = Panel(randomize: true);

            string[] written = Export(panel, "ExportHands", "tourney.state", hand(1, "1500"), hand(2, "1400"));

            Assert.Equal(2, Get<int>(panel, "convertedCount"));
            Assert.Equal(0, Get<int>(panel, "failedCount"));
            // The pattern matches any name ending in seven digits and two capital letters in place
            // of PlayerA, with stack 1500 or 1400, and one match per hand is expected.
            var ids = written.Select(l => Regex.Match(l, @"^Seat 1: (\S+\d{7}[A-Z]{2}) \(1001,1[45]00\)$")).Where(m => m.Success).Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(2, ids.Count);
            // Equal ids in both hands show a player keeps one random id across hands.
            Assert.Equal(ids[0], ids[1]);
            Assert.Equal(2, written.Count(l => l == ids[0] + ": folds"));
            Assert.DoesNotContain(written, l => l.Contains("PlayerA"));

            // A hand that opens with its "Poker Hand" header is anonymized as well.
            string[] headed = { "Poker Hand #3: Tournament", "Seat 1: PlayerA (1001,1300)", "PlayerA: folds" };
            // RandomizePlayerIds changes the array in place, and the player gets the same id the
            // export gave it.
            Call(panel, "RandomizePlayerIds", headed, "Hero7", true, true);
            Assert.Equal(new[] { "Poker Hand #3: Tournament", "Seat 1: " + ids[0] + " (1001,1300)", ids[0] + ": folds" }, headed);

            // With randomization turned off in saved settings, the next export keeps the real
            // name.
            Settings settings = Settings.Load();
            settings.randomizePlayerID = false;
            settings.Save();
            written = Export(panel, "ExportHands", "tourney.state", hand(1, "1500"));

            Assert.Contains("Seat 1: PlayerA (1001,1500)", written);
            Assert.Contains("PlayerA: folds", written);
        }
    }
}
