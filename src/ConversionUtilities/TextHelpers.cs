/*
 * Collects static text and file helpers for the converter. Money strings go through
 * RemoveWhitespace and separator normalisation in TryParseMoney, then MoneyPattern pulls out the
 * amount; ParseMoney turns a failed parse into an exception. FindInstalledClient tries several
 * places in turn: drive letters, the Program Files folder, then three registry locations. It logs
 * each step and returns a path only if that file exists. The other methods shift a date found in
 * text, compare version strings, check a file's SHA-1 hash, delete leftover files under the common
 * application data folder, and add string extensions for cutting out text and for case-insensitive
 * tests.
 */
using ConversionUtilities;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ConversionUtilities
{
    internal static partial class TextHelpers
    {
        /// <summary>
        /// Browse is the only member, so every ConverterState value that comes from default is
        /// Browse.
        /// </summary>
        internal enum ConverterState
        {
            Browse
        }

        /// <summary>
        /// Compiled once and shared by every TryParseMoney call. The pattern must define the named
        /// group that TryParseMoney reads, or that lookup yields an empty value and decimal.Parse
        /// throws.
        /// </summary>
        private static readonly Regex MoneyPattern = new Regex(StringTable.StringTable.mA9PHmqYTe(27746), RegexOptions.Compiled);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ConverterState GetDefaultState()
        {
            // default(ConverterState) is the member with value 0, which is Browse.
            return default(ConverterState);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ShiftDatesByHours(string text, int hours)
        {
            // A zero shift returns the input unchanged and skips building the regex.
            if (hours == 0)
            {
                return text;
            }
            // The date regex is built and compiled again on every call, unlike MoneyPattern.
            var datePattern = new Regex(StringTable.StringTable.mA9PHmqYTe(25174), RegexOptions.Compiled);
            foreach (Match match in datePattern.Matches(text))
            {
                DateTime dateTime;
                // Matches that DateTime.TryParse rejects under the current culture are skipped.
                if (DateTime.TryParse(match.Value, out dateTime))
                {
                    DateTime shifted = dateTime.AddHours(hours);
                    // Only the first match that parses is shifted. Every occurrence of that exact
                    // text is replaced with the reformatted value, and the method returns at once,
                    // so later matches are not examined.
                    return text.Replace(match.Value, shifted.ToString(StringTable.StringTable.mA9PHmqYTe(25254)));
                }
            }
            return text;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int CompareVersions(string first, string second)
        {
            // Both strings get the same token replacement before System.Version parses them.
            // Version needs two to four numeric parts and throws otherwise. The result is
            // negative, zero or positive, as Version.CompareTo returns.
            Version version = new Version(first.Replace(StringTable.StringTable.mA9PHmqYTe(12302), StringTable.StringTable.mA9PHmqYTe(8128)));
            Version value = new Version(second.Replace(StringTable.StringTable.mA9PHmqYTe(12302), StringTable.StringTable.mA9PHmqYTe(8128)));
            return version.CompareTo(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FindInstalledClient()
        {
            var folder = StringTable.StringTable.mA9PHmqYTe(25296);
            // The search starts at drive c and tries one letter at a time up to z. The same folder
            // and file name are used for each candidate path.
            char drive = 'c';
            var path = string.Format(StringTable.StringTable.mA9PHmqYTe(25362), drive, folder, StringTable.StringTable.mA9PHmqYTe(25388));
            try
            {
                try
                {
                    BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(25426));
                    // Stops at the first drive where the file exists. If none is found, the path
                    // is left pointing at drive z.
                    while (!File.Exists(path) && drive < 'z')
                    {
                        drive += '\u0001';
                        path = string.Format(StringTable.StringTable.mA9PHmqYTe(25362), drive, folder, StringTable.StringTable.mA9PHmqYTe(25388));
                    }
                    if (!File.Exists(path))
                    {
                        BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(25488));
                        BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(25546));
                        // Second pass over the drives with a different folder name, starting again
                        // at c.
                        folder = StringTable.StringTable.mA9PHmqYTe(25618);
                        drive = 'c';
                        path = string.Format(StringTable.StringTable.mA9PHmqYTe(25362), drive, folder, StringTable.StringTable.mA9PHmqYTe(25388));
                        while (!File.Exists(path) && drive < 'z')
                        {
                            drive += '\u0001';
                            path = string.Format(StringTable.StringTable.mA9PHmqYTe(25362), drive, folder, StringTable.StringTable.mA9PHmqYTe(25388));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure during the drive scan is logged and the later fallbacks still run.
                    BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(25696) + ex.ToString());
                }
                if (!File.Exists(path))
                {
                    BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(25722));
                    BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(25790));
                    try
                    {
                        // Fallback: a fixed relative path appended to the Program Files folder.
                        path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + StringTable.StringTable.mA9PHmqYTe(25856);
                    }
                    catch (Exception ex2)
                    {
                        BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(25930) + ex2);
                    }
                }
                if (!File.Exists(path))
                {
                    BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(25948));
                    BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(26010));
                    // From here on, path is cleared before each fallback. A failed lookup
                    // therefore leaves null, and File.Exists(null) returns false, so the next
                    // check still works.
                    path = null;
                    try
                    {
                        // If OpenSubKey returns null, GetValueNames throws. The catch below logs
                        // it and path stays null.
                        string[] valueNames = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(StringTable.StringTable.mA9PHmqYTe(26214), false).GetValueNames();
                        foreach (string valueName in valueNames)
                        {
                            // The value names themselves are treated as file paths. The first name
                            // that, in lower case, ends with one token and contains another is
                            // taken.
                            if (valueName.ToLower().EndsWith(StringTable.StringTable.mA9PHmqYTe(26364)) && valueName.ToLower().Contains(StringTable.StringTable.mA9PHmqYTe(26402)))
                            {
                                path = valueName;
                                break;
                            }
                        }
                    }
                    catch (Exception ex3)
                    {
                        BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(25696) + ex3.ToString());
                    }
                }
                if (!File.Exists(path))
                {
                    BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(26438));
                    BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(26616));
                    path = null;
                    try
                    {
                        Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(StringTable.StringTable.mA9PHmqYTe(26700), false);
                        if (registryKey != null)
                        {
                            // Reads an install-directory value from the key. A missing value makes
                            // ToString throw, which the catch logs.
                            string installDir = registryKey.GetValue(StringTable.StringTable.mA9PHmqYTe(26750)).ToString();
                            // A separator is added only when the directory does not already end
                            // with one, then the file name is appended.
                            path = installDir + (installDir.EndsWith(StringTable.StringTable.mA9PHmqYTe(2250)) ? string.Empty : StringTable.StringTable.mA9PHmqYTe(2250)) + StringTable.StringTable.mA9PHmqYTe(25388);
                        }
                    }
                    catch (Exception ex4)
                    {
                        BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(25696) + ex4.ToString());
                    }
                }
                if (!File.Exists(path))
                {
                    BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(26790));
                    BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(26868));
                    path = null;
                    try
                    {
                        // Last fallback: the same value name, read from a key under the current
                        // user.
                        Microsoft.Win32.RegistryKey registryKey2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(StringTable.StringTable.mA9PHmqYTe(27008), false);
                        if (registryKey2 != null)
                        {
                            string installDir2 = registryKey2.GetValue(StringTable.StringTable.mA9PHmqYTe(26750)).ToString();
                            path = installDir2 + (installDir2.EndsWith(StringTable.StringTable.mA9PHmqYTe(2250)) ? string.Empty : StringTable.StringTable.mA9PHmqYTe(2250)) + StringTable.StringTable.mA9PHmqYTe(25388);
                        }
                    }
                    catch (Exception ex5)
                    {
                        BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(25696) + ex5.ToString());
                    }
                    if (path != null && File.Exists(path))
                    {
                        BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(27058) + path);
                    }
                }
            }
            catch (Exception ex6)
            {
                // The outer catch covers anything the inner handlers miss, so the method never
                // throws.
                BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(27090) + ex6.ToString());
            }
            // Final check: a path that does not name an existing file becomes null. Callers get
            // either null or an existing file.
            if (!File.Exists(path))
            {
                path = null;
            }
            BovadaHandConverter.Logger.Log(path == null ? StringTable.StringTable.mA9PHmqYTe(27184) : StringTable.StringTable.mA9PHmqYTe(27132) + path);
            return path;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool VerifyFileSha1(string filePath, string expectedHash)
        {
            // A missing file or a blank expected hash gives false without reading anything.
            if (!File.Exists(filePath) || string.IsNullOrWhiteSpace(expectedHash))
            {
                return false;
            }
            var text = string.Empty;
            try
            {
                using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    var sHA1CryptoServiceProvider = new SHA1CryptoServiceProvider();
                    byte[] array = sHA1CryptoServiceProvider.ComputeHash(fileStream);
                    var stringBuilder = new StringBuilder();
                    for (var i = 0; i < array.Length; i++)
                    {
                        // Each of the hash bytes is formatted with the same format string and
                        // appended in order.
                        stringBuilder.Append(array[i].ToString(StringTable.StringTable.mA9PHmqYTe(27242)));
                    }
                    text = stringBuilder.ToString();
                }
            }
            catch
            {
                // Any failure to open or read the file counts as a mismatch.
                return false;
            }
            // string.Equals is ordinal and case-sensitive, so the expected hash must match the
            // letter case of the format used above.
            return text.Equals(expectedHash);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DeleteLegacyFiles()
        {
            try
            {
                BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(27250));
                // Base folder: two fixed names combined under the common application data folder.
                var text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), StringTable.StringTable.mA9PHmqYTe(27290), StringTable.StringTable.mA9PHmqYTe(27310));
                string[] array = new string[]
                {
                    StringTable.StringTable.mA9PHmqYTe(27342),
                    StringTable.StringTable.mA9PHmqYTe(27386),
                    StringTable.StringTable.mA9PHmqYTe(27436)
                };
                foreach (string text2 in array)
                {
                    string text3 = Path.Combine(text, text2);
                    if (File.Exists(text3))
                    {
                        // Attributes are reset first because File.Delete fails on read-only files.
                        File.SetAttributes(text3, FileAttributes.Normal);
                        File.Delete(text3);
                        // Each file is logged only after it is deleted. A missing file is skipped
                        // without logging.
                        BovadaHandConverter.Logger.Log(text3 + StringTable.StringTable.mA9PHmqYTe(27482));
                    }
                }
                var text4 = Path.Combine(text, StringTable.StringTable.mA9PHmqYTe(27520));
                if (Directory.Exists(text4))
                {
                    // Only files directly inside the folder have their attributes cleared before
                    // the recursive delete. Files in subfolders keep theirs.
                    string[] files = Directory.GetFiles(text4);
                    for (var j = 0; j < files.Length; j++)
                    {
                        var fileName = files[j];
                        File.SetAttributes(fileName, FileAttributes.Normal);
                    }
                    Directory.Delete(text4, true);
                    BovadaHandConverter.Logger.Log(StringTable.StringTable.mA9PHmqYTe(27536));
                }
                // true means no step threw, whether or not anything was there to delete.
                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged through a format string, and the method reports false.
                BovadaHandConverter.Logger.Log(string.Format(StringTable.StringTable.mA9PHmqYTe(27600), new object[]
                {
                    ex
                }));
            }
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static decimal ParseMoney(string text)
        {
            var amount = default(decimal);
            if (!TryParseMoney(text, out amount))
            {
                // The message is the input text followed by a fixed suffix.
                throw new FormatException(text + StringTable.StringTable.mA9PHmqYTe(27670));
            }
            return amount;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryParseMoney(string text, out decimal amount)
        {
            // amount is zero whenever false is returned.
            amount = default(decimal);
            // All whitespace is removed first, then one token is replaced with another. A null
            // text throws here, before any check.
            text = RemoveWhitespace(text).Replace(StringTable.StringTable.mA9PHmqYTe(12302), StringTable.StringTable.mA9PHmqYTe(8128));
            var num = text.LastIndexOf('.');
            if (num > 0)
            {
                // If a digit sits three places after the last '.', the last dot is not read as a
                // two-digit decimal point, and every occurrence of the replacement token is
                // removed. Example: "1.234" has its last '.' at index 1, and index 4 holds '4'.
                if (text.Length > num + 3 && char.IsNumber(text[num + 3]))
                {
                    text = text.Replace(StringTable.StringTable.mA9PHmqYTe(8128), string.Empty);
                }
                else
                {
                    // Otherwise each occurrence of the token before the last '.' is removed one at
                    // a time. num is decremented after each removal so it still points at that
                    // same '.'.
                    int num2 = text.IndexOf(StringTable.StringTable.mA9PHmqYTe(8128));
                    while (num2 < num)
                    {
                        text = text.Remove(num2, 1);
                        num2 = text.IndexOf(StringTable.StringTable.mA9PHmqYTe(8128), num2);
                        num--;
                    }
                }
            }
            var match = MoneyPattern.Match(text);
            if (!match.Success)
            {
                return false;
            }
            // Only the named group is parsed. Invariant culture fixes '.' as the decimal point and
            // ',' as the group separator, whatever the machine's locale.
            amount = decimal.Parse(match.Groups[StringTable.StringTable.mA9PHmqYTe(27732)].Value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol, CultureInfo.InvariantCulture);
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RemoveWhitespace(string text)
        {
            // Keeps every character for which char.IsWhiteSpace is false, so tabs and line breaks
            // are removed as well as spaces.
            return new string(text.Where(x => char.IsWhiteSpace(x) == false).ToArray());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Between(this string text, string start, string end, bool lastStart = false, bool lastEnd = false, StringComparison comparison = StringComparison.Ordinal, bool inclusive = false)
        {
            try
            {
                // An empty start means "from the beginning". lastStart picks the last occurrence
                // instead of the first.
                int num = (!string.IsNullOrEmpty(start)) ? (lastStart ? text.LastIndexOf(start, comparison) : text.IndexOf(start, comparison)) : 0;
                if (num < 0)
                {
                    return string.Empty;
                }
                // Exclusive mode skips past the start marker. Example: "a[b]c" with "[" and "]"
                // gives num 1, then 2.
                if (!inclusive)
                {
                    num += start.Length;
                }
                // A forward end search begins at num. lastEnd searches the whole string instead,
                // so an end marker found before num gives an empty result.
                int num2 = (!string.IsNullOrEmpty(end)) ? (lastEnd ? text.LastIndexOf(end, comparison) : text.IndexOf(end, num, comparison)) : text.Length;
                // An end at or before the start, such as "][" order, returns empty rather than a
                // negative length.
                if (num2 <= num)
                {
                    return string.Empty;
                }
                // Inclusive mode keeps both markers. For "a[b]c": num 1, num2 3, length 3-1+1 = 3,
                // giving "[b]". Exclusive mode gives length 3-2 = 1, "b".
                var length = (!inclusive) ? (num2 - num) : (num2 - num + ((!string.IsNullOrEmpty(end)) ? end.Length : 0));
                // The cut-out is trimmed, so surrounding whitespace inside the markers is dropped.
                return text.Substring(num, length).Trim();
            }
            catch
            {
                // Any exception, such as a null text, yields an empty string instead of
                // propagating.
                return string.Empty;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ContainsIgnoreCase(this string text, string value)
        {
            // Ordinal, case-insensitive search. Culture-specific casing rules do not apply.
            return text.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool StartsWithIgnoreCase(this string text, string value)
        {
            // Ordinal case-insensitive prefix test. An empty value returns true.
            return text.StartsWith(value, StringComparison.OrdinalIgnoreCase);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool EndsWithIgnoreCase(this string text, string value)
        {
            // Ordinal case-insensitive suffix test, matching StartsWithIgnoreCase.
            return text.EndsWith(value, StringComparison.OrdinalIgnoreCase);
        }
    }
}
