/*
 * Renumbers seats inside an array of text lines, in place. Seat numbers are read from the first
 * contiguous block of lines passing the cache's header test. Only when a seat exceeds 10 or the
 * block's order decreases is a seat-to-replacement map built. Lines starting with either of two
 * prefixes are then rewritten through that map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace HandConversion {
    internal partial class HandConverterPanel: UserControl {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReplaceSeatNumbers(String[] lines) {
            // ToArray takes a snapshot, so the later writes into lines do not affect this block.
            var seatLines = lines.SkipWhile(line => DelegateCache.Instance.IsNotHeader(line)).TakeWhile(line => DelegateCache.Instance.IsHeader(line)).ToArray();
            List < int > seats = new List < int > ();
            bool renumber = false;
            Func < string, int > seatOfSeatLine = DelegateCache.Instance.ParseSeatFromLine;
            Func < string, int > seatOfOtherLine = DelegateCache.Instance.ParseSeatNumber;
            for(var i = 0; i < seatLines.Length; i++) {
                var seat = seatOfSeatLine(seatLines[i]);
                // && binds tighter than ||, so i > 0 guards the seats[i - 1] read; for example,
                // seats 3 then 1 set renumber at i = 1.
                if(seat > 10 || i > 0 && seats[i - 1] > seat) {
                    renumber = true;
                }
                seats.Add(seat);
            }
            if(renumber) {
                // Keys come from GetChangedSeat, and a duplicate key makes ToDictionary throw
                // ArgumentException.
                var changes = seats.Select((seat, i) => DelegateCache.Instance.CreateSeatPair(seat, i))
                    .Select(pair => DelegateCache.Instance.CreateSeatIndex(pair))
                    .Select(pair => DelegateCache.Instance.CreateReplacement(pair))
                    .Select(pair => DelegateCache.Instance.CreateSeatChange(pair))
                    .ToDictionary(change => DelegateCache.Instance.GetChangedSeat(change), change => DelegateCache.Instance.ReturnChange(change));

                for(var i = 0; i < lines.Length; i++) {
                    var isFirst = lines[i].StartsWith(StringTable.StringTable.Get(4144));
                    var isSecond = lines[i].StartsWith(StringTable.StringTable.Get(4156));
                    if(isFirst || isSecond) {
                        var format = isFirst ? StringTable.StringTable.Get(4192) : StringTable.StringTable.Get(4170);
                        var seat = isFirst ? seatOfSeatLine(lines[i]) : seatOfOtherLine(lines[i]);

                        // A seat missing from changes throws KeyNotFoundException, and Replace
                        // rewrites every occurrence of the formatted old seat in the line.
                        lines[i] = lines[i].Replace(string.Format(format, changes[seat].ToReplaceSeat), string.Format(format, changes[seat].ReplaceWithSeat));
                    }
                }
            }
        }
    }
}
