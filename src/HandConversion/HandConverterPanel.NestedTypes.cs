/*
 * Holds the panel's static keyword lists, a per-seat record type and a cache of small helper
 * methods used as delegate bodies. The static constructor resets ActiveCount and fills three
 * keyword arrays from the string table. SeatRecord is a mutable holder for one seat's values.
 * DelegateCache exposes a single shared Instance whose methods parse seat numbers out of text
 * lines, filter lines by string-table prefixes or markers, and build a chain of seat, replacement
 * and triple objects.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IncreaseActions;
using ReplaceSeatPairs;
using SeatPairs;
using SeatReplacements;
using SeatReplacementTriples;
namespace HandConversion {
internal partial class HandConverterPanel : UserControl {
/// <summary>
/// Runs once, before the panel type is first used, so every keyword lookup happens a single time
/// and all panels share the same arrays.
/// </summary>
static HandConverterPanel ( ) {
ActiveCount = 0 ;
IncreaseKeywords = new [] { StringTable.StringTable.GetString(12558), StringTable.StringTable.GetString(12584), StringTable.StringTable.GetString(6762), StringTable.StringTable.GetString(6774), StringTable.StringTable.GetString(6746), StringTable.StringTable.GetString(17464), StringTable.StringTable.GetString(12036) } ;
DecreaseKeywords = new [] { StringTable.StringTable.GetString(17494) } ;
CounterKeywords = new [] { StringTable.StringTable.GetString(17558), StringTable.StringTable.GetString(10826), StringTable.StringTable.GetString(10700) } ;
}
/// <summary>
/// A plain mutable bag: until a setter is called, string fields are null, won is false and winnings
/// is zero.
/// </summary>
private class SeatRecord {
private string label ;
private string seat ;
private string cards ;
private string section ;
private bool won ;
private string holder ;
private decimal winnings ;
private string note ;
public string GetLabel ( ) {
return label ;
}
public void SetLabel ( string value ) {
label = value ;
}
public string Seat {
get {
return seat ;
}
set {
seat = value ;
}
}
public string GetCards ( ) {
return cards ;
}
public void SetCards ( string value ) {
cards = value ;
}
public string GetSection ( ) {
return section ;
}
public void SetSection ( string value ) {
section = value ;
}
public bool GetWon ( ) {
return won ;
}
public void SetWon ( bool value ) {
won = value ;
}
public string GetHolder ( ) {
return holder ;
}
public void SetHolder ( string value ) {
holder = value ;
}
public decimal GetWinnings ( ) {
return winnings ;
}
public void SetWinnings ( decimal value ) {
winnings = value ;
}
public string GetNote ( ) {
return note ;
}
public void SetNote ( string value ) {
note = value ;
}
/// <summary>
/// Shows the section text when one is set; with a null or empty section it falls back to
/// object.ToString, which yields the type name, so the record never renders as a blank entry.
/// </summary>
public override string ToString ( ) {
if ( string.IsNullOrEmpty ( GetSection ( ) ) ) {
return base . ToString ( ) ;
}
return GetSection ( ) ;
}
}
[Serializable]
private sealed class DelegateCache {
/// <summary>
/// Created by the static constructor; the helper methods are instance methods so delegates can bind
/// to this one object.
/// </summary>
public static readonly HandConverterPanel.DelegateCache Instance ;
public static Func<KeyValuePair<string, int>, int> KeyLengthSelector ;
public static Func<KeyValuePair<string, int>, string> KeySelector ;
public static Func<KeyValuePair<string, int>, int> ValueSelector ;
public static Func<string, bool> NotHeaderFilter ;
public static Func<string, bool> HeaderFilter ;
public static Func<string, int> SeatIndexParser ;
public static Func<string, int> SeatNumberParser ;
public static Func<int, int, SeatIndexPair<int, int>> SeatPairFactory ;
public static Func<SeatIndexPair<int, int>, ReplaceSeatPair<SeatIndexPair<int, int>, int>> SeatIndexFactory ;
public static Func <ReplaceSeatPair<SeatIndexPair<int, int>, int>, SeatReplacementPair<ReplaceSeatPair<SeatIndexPair<int, int>, int>, int>> ReplacementFactory ;
public static Func <SeatReplacementPair<ReplaceSeatPair<SeatIndexPair<int, int>, int>, int>, SeatReplacementTriple<int, int, int>> SeatChangeFactory ;
public static Func<SeatReplacementTriple<int, int, int>, int> SeatOfChange ;
public static Func<SeatReplacementTriple<int, int, int>, SeatReplacementTriple<int, int, int>> ChangeIdentity ;
public static Func<string, bool> ContainsFilter ;
public static Func<string, string> IdentityText ;
public static Func<string, bool> AlwaysFalse ;
public static Predicate<string> CaseInsensitivePrefix ;
public static Func<KeyValuePair<string, bool>, bool> UnreservedFilter ;
public static Func<KeyValuePair<string, bool>, string> PairKeySelector ;
public static Func <string, IncreaseActionPair<bool, string>> ParseSuccess ;
public static Func <string, IncreaseActionPair<bool, string>> ParseFailure ;
static DelegateCache ( ) {
Instance = new HandConverterPanel.DelegateCache();
}
internal int GetKeyLength ( KeyValuePair <string, int> pair ) {
return pair.Key.Length;
}
internal string GetKey ( KeyValuePair <string, int> pair ) {
return pair.Key;
}
internal int GetValue ( KeyValuePair <string, int> pair ) {
return pair.Value;
}
/// <summary>
/// The exact complement of IsHeader, using the same string-table prefix; a null line throws instead
/// of returning a result.
/// </summary>
internal bool IsNotHeader ( string line ) {
return !line.StartsWith(StringTable.StringTable.GetString(4144));
}
internal bool IsHeader ( string line ) {
return line.StartsWith(StringTable.StringTable.GetString(4144));
}
/// <summary>
/// Reads the text between the fixed offset 5 and the first occurrence of the marker, trims it and
/// parses it. For example, with the marker at index 8 it parses the three characters at 5..7. A
/// missing marker (IndexOf returns -1) or a marker before offset 5 gives a negative length and
/// throws ArgumentOutOfRangeException; non-numeric text throws FormatException.
/// </summary>
internal int ParseSeatFromLine ( string seatLine ) {
int markerIndex = seatLine.IndexOf(StringTable.StringTable.GetString(9014));
return int.Parse(seatLine.Substring(5, markerIndex - 5).Trim());
}
internal int ParseSeatNumber ( string seatLine ) {
// A new Regex is built on every call. If the pattern does not match, the named group's value is
// empty and int.Parse throws FormatException.
Regex regex = new Regex(StringTable.StringTable.GetString(29464));
return int.Parse(regex.Match(seatLine).Groups[StringTable.StringTable.GetString(29544)].Value);
}
internal SeatIndexPair<int, int> CreateSeatPair ( int seat , int index ) {
return new SeatIndexPair<int, int>(seat, index);
}
internal ReplaceSeatPair<SeatIndexPair<int, int> , int> CreateSeatIndex ( SeatIndexPair<int, int> seatIndex ) {
// The seat to replace starts out equal to the pair's own seat.
return new ReplaceSeatPair<SeatIndexPair<int, int> , int>(seatIndex, seatIndex.Seat);
}
internal SeatReplacementPair<ReplaceSeatPair<SeatIndexPair<int, int> , int> , int> CreateReplacement ( ReplaceSeatPair<SeatIndexPair<int, int> , int> replacement ) {
// The replacement seat is the zero-based index plus one, turning a position into a one-based seat
// number.
return new SeatReplacementPair<ReplaceSeatPair<SeatIndexPair<int, int> , int> , int>(replacement, replacement.seatIndex.Index + 1);
}
internal SeatReplacementTriple<int, int, int> CreateSeatChange ( SeatReplacementPair<ReplaceSeatPair<SeatIndexPair<int, int> , int> , int> replacement ) {
// Flattens the chain into (seat, seat to replace, replace with). Traced: seat 7 at index 2 becomes
// pair (7, 2), then (pair, 7), then (…, 3), so the triple is (7, 7, 3).
return new SeatReplacementTriple<int, int, int>(replacement.GetSeat().seatIndex.Seat, replacement.GetSeat().toReplaceSeat, replacement.replaceWithSeat);
}
/// <summary>
/// Selector returning the triple's original seat, suitable for keying or grouping changes.
/// </summary>
internal int GetChangedSeat ( SeatReplacementTriple<int, int, int> change ) {
return change.Seat;
}
internal SeatReplacementTriple<int, int, int> ReturnChange ( SeatReplacementTriple<int, int, int> change ) {
return change;
}
internal bool ContainsMarker ( string line ) {
// string.Contains compares ordinally, so case and culture do not affect the match.
return line.Contains(StringTable.StringTable.GetString(29568));
}
internal string ReturnText ( string line ) {
return line;
}
/// <summary>
/// The result ignores its input, so the filter rejects every line, including null.
/// </summary>
internal bool NeverMatches ( string line ) {
return false ;
}
internal bool StartsWithIgnoreCase ( string line ) {
// Ordinal, case-insensitive prefix test against a string-table value.
return line.StartsWith(StringTable.StringTable.GetString(29592), StringComparison.OrdinalIgnoreCase);
}
internal bool IsUnreserved ( KeyValuePair <string, bool> pair ) {
// Keeps only pairs whose flag is false.
return !pair.Value;
}
internal string GetPairKey ( KeyValuePair <string, bool> pair ) {
return pair.Key;
}
internal IncreaseActionPair<bool, string> MakeSuccess ( string line ) {
// Wraps the line with a true flag; MakeFailure below pairs it with false, so callers can carry the
// outcome alongside the original text.
return new IncreaseActionPair<bool, string>(true, line);
}
internal IncreaseActionPair<bool, string> MakeFailure ( string line ) {
return new IncreaseActionPair<bool, string>(false, line);
}
}
}
}
