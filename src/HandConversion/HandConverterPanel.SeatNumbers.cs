using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace HandConversion {
    internal partial class HandConverterPanel: UserControl {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReplaceSeatNumbers(String[] c) {
            // Only the first contiguous run of header lines is scanned; lines after it are never
            // read as seat entries, and an input with no header lines leaves the hand unchanged.
            var e = c.SkipWhile(n => DelegateCache.Instance.IsNotHeader(n)).TakeWhile(n => DelegateCache.Instance.IsHeader(n)).ToArray();
            List < int > a = new List < int > ();
            bool d = false;
            Func < string, int > s = DelegateCache.Instance.ParseSeatFromLine;
            Func < string, int > x = DelegateCache.Instance.ParseSeatNumber;
            for(var i = 0; i < e.Length; i++) {
                var m = s(e[i]);
                // A seat above ten, or a seat lower than the one before it, marks the whole list
                // for renumbering.
                if(m > 10 || i > 0 && a[i - 1] > m) {
                    d = true;
                }
                a.Add(m);
            }
            if(d) {
                var f = a.Select((n, i) => DelegateCache.Instance.CreateSeatPair(n, i))
                    .Select(n => DelegateCache.Instance.CreateSeatIndex(n))
                    .Select(n => DelegateCache.Instance.CreateReplacement(n))
                    .Select(n => DelegateCache.Instance.CreateSeatChange(n))
                    .ToDictionary(n => DelegateCache.Instance.GetChangedSeat(n), n => DelegateCache.Instance.ReturnChange(n));

                // Lines are rewritten in place; a seat on such a line that is absent from the map
                // throws KeyNotFoundException.
                for(var i = 0; i < c.Length; i++) {
                    var isFirst = c[i].StartsWith(StringTable.StringTable.Get(4144));
                    var isSecond = c[i].StartsWith(StringTable.StringTable.Get(4156));
                    if(isFirst || isSecond) {
                        var format = isFirst ? StringTable.StringTable.Get(4192) : StringTable.StringTable.Get(4170);
                        var m = isFirst ? s(c[i]) : x(c[i]);

                        // Only the seat text built from the format is replaced, so the rest of the
                        // line keeps its wording.
                        c[i] = c[i].Replace(string.Format(format, f[m].ToReplaceSeat), string.Format(format, f[m].ReplaceWithSeat));
                    }
                }
            }
        }
    }
}
