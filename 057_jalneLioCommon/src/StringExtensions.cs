/*
 * Stateless string helpers for several jobs: splitting text into values and parsing them to GUIDs,
 * shorts or any type through a parse callback; joining with optional length limits; trimming,
 * cutting and padding; extracting substrings around markers; case-insensitive search for
 * whitespace-separated word sequences; Base64, date parsing and object-to-text conversion. The
 * split helpers feed the parsers. SplitSafe with one char keeps empty entries, while the array
 * overload drops them and falls back to the shared default separators. GetSequencePosition is the
 * core of ContainsSequence and GetValueBetweenSequences, which chains two of its searches. The
 * static fields are readonly lookup data reused by several methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace jalneLio.Common
{
    /// <summary>
    /// Вспомогательные методы для работы со строками
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Символы, по которым происходит split строк
        /// </summary>
        public static readonly char[] SemicolonSeparatorArray = { ';' };

        /// <summary>
        /// Разделители значений в строке
        /// </summary>
        public static readonly char[] StringValuesSeparators = { ';', ',', ' ' };

        /// <summary>
        /// The fields are readonly but the arrays they hold are not, so every caller splitting with
        /// them shares the same instances and writing to an element changes splitting everywhere.
        /// </summary>
        public static readonly char[] SeparatorsSemicolonAndComma = { ';', ',' };
        public static readonly char[] SeparatorsComma     = { ',' };
        /// <summary>
        /// This is the same array instance as SemicolonSeparatorArray, not a copy.
        /// </summary>
        public static readonly char[] SeparatorsSemicolon = SemicolonSeparatorArray;
        public static readonly char[] HyphenSeparatorArray = { '-'};

        /// <summary>
        /// TrimGarbage removes these characters: the usual whitespace and line separators plus the
        /// zero-width space, zero-width non-joiner, zero-width joiner and byte-order mark, which a
        /// plain Trim() leaves in place.
        /// </summary>
        private static readonly char[] GarbageChars =
            {
                '\u0009', '\u000A', '\u000B', '\u000C', '\u000D', '\u0020', '\u0085', '\u00A0', '\u1680', '\u2000',
                '\u2001',
                '\u2002', '\u2003', '\u2004', '\u2005', '\u2006', '\u2007', '\u2008', '\u2009', '\u200A', '\u200B',
                '\u200C',
                '\u200D', '\u2028', '\u2029', '\u202F', '\u205F', '\u3000', '\uFEFF'
            };


        /// <summary>
        /// ToStringOrJson uses this parameter list to look up the parameterless ToString overload.
        /// </summary>
        private static readonly Type[] NoArgumentsArrayType = Type.EmptyTypes;

        /// <summary>
        /// This regex captures each run of word characters for CapitalizeWords and is compiled once
        /// so it can be reused across calls.
        /// </summary>
        private static readonly Regex WordMatcher = new Regex(@"(\w+)", RegexOptions.Compiled);

        public static string StripSuffix(this string someString, string someSuffix)
        {
            // EndsWith with a string argument compares using the current culture, then exactly
            // someSuffix.Length characters are removed. "report.txt" with ".txt" gives "report",
            // and input without the suffix comes back unchanged.
            return someString.EndsWith(someSuffix) ? someString.Substring(0, someString.Length - someSuffix.Length) : someString;
        }

        /// <returns>Размер массива байт, без нуль-терминатора</returns>
        public static int GetByteCount(this string str)
        {
            if (str == null)
                return 0;

            // This counts UTF-8 bytes, not characters: "é" is one char but 2 bytes. Null counts as
            // 0 instead of throwing.
            return Encoding.UTF8.GetByteCount(str);
        }

        public static bool IsNullOrEmpty(this string str) => string.IsNullOrEmpty(str);

        public static string TrimGarbage(this string value)
        {
            // Null passes through as null, and only leading and trailing GarbageChars are removed
            // while inner ones stay.
            return value?.Trim(GarbageChars);
        }

        #region Match/Capitalize

        public static bool Match(this string str, string pattern)
        {
            if (pattern == null)
                throw new ArgumentNullException(nameof(pattern));

            // A new Regex is built on every call, so repeated checks against one pattern cost less
            // through the Regex overload.
            return Match(str, new Regex(pattern));
        }

        public static bool Match(this string str, Regex regex)
        {
            if (str == null)
                throw new ArgumentNullException(nameof(str));

            if (regex == null)
                throw new ArgumentNullException(nameof(regex));

            var m = regex.Match(str);
            // The first match found must start at 0 and cover the whole string. Only that first
            // match is examined: pattern "a|ab" on "ab" matches "a" first with length 1, so the
            // result is false.
            return m.Success && m.Index == 0 && m.Length == str.Length;
        }

        public static string Capitalize(this string str)
        {
            if (str == null)
                throw new ArgumentNullException(nameof(str));

            if (str.Length == 0)
                return string.Empty;
            // Only the first character is upper-cased, using the current culture, and the rest is
            // kept as is, so "aBC" becomes "ABC".
            return char.ToUpper(str[0]) + str.Substring(1);
        }

        public static string CapitalizeWords(this string str)
        {
            if (str == null)
                throw new ArgumentNullException(nameof(str));

            // Each \w+ run gets its first character raised, and non-word characters split runs, so
            // "hello world-x" becomes "Hello World-X".
            return WordMatcher.Replace(str, m => m.Groups[1].Value.Capitalize());
        }
        #endregion

        public static string FitEnd(this string str, int length)
        {
            return FitEnd(str, length, ' ');
        }

        public static string FitEnd(this string str, int length, char symbol)
        {
            // When the string is long enough, its last length characters are kept; otherwise it is
            // padded on the left. "12345" with 3 gives "345", and "7" with 3 gives "  7".
            if (str.Length >= length)
                return str.Substring(str.Length - length, length);
            return str.PadLeft(length, symbol);
        }

        /// <summary>
        /// Обрезать строку, если она длиннее заданной длины. Обрезает справа
        /// </summary>
        /// <param name="str"></param>
        /// <param name="length">Максимальная длина результата</param>
        /// <returns></returns>
        public static string Cut(this string str, int length)
        {
            // Strings no longer than length come back as the same instance. A null str throws
            // NullReferenceException because it is dereferenced.
            if (str.Length <= length)
                return str;

            return str.Substring(0, length);
        }

        public static string TrimSafe(this string str, params char[] trimChars)
        {
            return str?.Trim(trimChars);
        }

        /// <summary>
        /// Splits the source <see cref="string"/> by separator.
        /// Returns empty array, if source is null or empty.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="separator"></param>
        /// <returns></returns>
        public static string[] SplitSafe(this string str, char separator)
        {
            // Unlike the array overload, this split keeps empty entries: "a;;b" gives three items,
            // the middle one empty.
            return string.IsNullOrEmpty(str) ? Array.Empty<string>() : str.Split(separator);
        }

        /// <summary>
        /// <see cref="string.Split(char[],System.StringSplitOptions)"/> with <see cref="StringSplitOptions.RemoveEmptyEntries"/>        
        /// <para>
        /// Returns empty array if source is null.
        /// </para>
        /// <para>
        /// If separators is null, uses <see cref="StringValuesSeparators"/> as default separators.        
        /// </para>
        /// </summary>
        /// <param name="source"><see cref="string"/> to split</param>
        /// <param name="separators">Optional</param>
        public static string[] SplitSafe(this string source, char[] separators = null) =>
                source?.Split(separators ?? StringValuesSeparators,
                        StringSplitOptions.RemoveEmptyEntries
                ) ?? Array.Empty<string>();

        /// <summary>
        /// Преобразует строку вида "guid1;guid2" в массив "guid1, guid2"
        /// </summary>
        /// <param name="source"></param>
        /// <param name="separator"></param>
        /// <returns></returns>
        public static Guid[] ToGuidArray(this string source, char separator = ';')
        {
            // Guid.Parse throws FormatException on any malformed item. Because this split keeps
            // empty entries, "g1;;g2" or a trailing separator also throws, while null or empty
            // input gives an empty array.
            return source.SplitSafe(separator).Select(x => Guid.Parse(x)).ToArray();
        }

        /// <summary>
        /// Преобразует строку вида "1;2" в массив "1, 2". Если невозможно преобразовать подстроку, то Exception
        /// </summary>
        public static short[] ToInt16Array(this string source, char separator = ';')
        {
            // Materialising the lazy enumeration means a bad value throws here rather than later.
            return source.ToInt16Enumeration(separator).ToArray();
        }
        
        /// <summary>
        /// Преобразует строку вида "1;2" в массив "1, 2".
        /// Если невозможно преобразовать подстроку, то результатом будет массив преобразованных, без неудачных
        /// </summary>
        /// <param name="source"></param>
        /// <param name="separator"></param>
        /// <returns></returns>
        public static short[] ToInt16ArraySafe(this string source, char separator = ';')
        {
            return source.ToInt16EnumerationSafe(separator).ToArray();
        }

        /// <summary>
        /// Преобразует строку вида "1;2" в перечисление "1, 2"
        /// </summary>
        /// <param name="source"></param>
        /// <param name="separator"></param>
        public static IEnumerable<short> ToInt16Enumeration(this string source, char separator = ';')
        {
            // Nothing is parsed until the result is enumerated. short.Parse then throws on text
            // such as "x", on empty entries kept by this split, and on values outside
            // -32768..32767 such as "40000".
            var splittedSource = source.SplitSafe(separator);

            return
                from x in splittedSource
                select short.Parse(x);
        }

        /// <summary>
        /// Преобразует строку вида "1;2" в перечисление "1, 2".
        /// </summary>
        /// <param name="source"></param>
        /// <param name="separator"></param>
        /// <param name="onFailParse"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEnumerable<short> ToInt16EnumerationSafe(
                this string source,
                char          separator   = ';',
                Action<string> onFailParse = null)
        {
            // The single separator is wrapped in an array so the array overload's
            // RemoveEmptyEntries split applies. "1;;2" therefore yields 1 and 2 without calling
            // onFailParse for the empty gap.
            return ToInt16EnumerationSafe(source, new[] { separator }, onFailParse);
        }

        /// <summary>
        /// Преобразует строку вида "1;2" в перечисление "1, 2".
        /// </summary>
        /// <param name="source"></param>
        /// <param name="onFailParse"></param>
        /// <param name="separators"></param>
        public static IEnumerable<short> ToInt16EnumerationSafe(
                this string      source,
                char[]           separators,
                Action<string> onFailParse = null)
        {
            // This is an iterator, so this null check and all parsing run only when the sequence
            // is enumerated, and onFailParse fires at that time.
            if (source == null)
                yield break;

            var splittedSource = source.SplitSafe(separators);
            foreach (var s in splittedSource)
            {
                // Failures are skipped rather than thrown: "1;x;40000" yields only 1 and passes
                // "x" and then "40000" to onFailParse.
                if (!s.IsNullOrEmpty() && short.TryParse(s, out var result))
                    yield return result;
                else
                    onFailParse?.Invoke(s);
            }
        }

        public static string Join(this IEnumerable<string> items, string separator)
        {
            // Null items is not checked here, and string.Join throws ArgumentNullException for it.
            if (separator == null)
                throw new ArgumentNullException(nameof(separator));

            return string.Join(separator, items);
        }

        public static string Join(this IEnumerable<string> items, string prefix, string separator)
        {
            if (separator == null)
                throw new ArgumentNullException(nameof(separator));

            if (prefix == null)
                throw new ArgumentNullException(nameof(prefix));

            // The builder starts with the prefix, and sb.Join appends the items after it using
            // separator.
            var sb = new StringBuilder(prefix);
            sb.Join(separator, items);
            return sb.ToString();
        }

        public static string JoinWithComma(this IEnumerable<string> items) => items.Join(", ");

        public static string JoinWithComma<T>(this IEnumerable<T> items)
        {
            // Each item is turned to text by its own ToString, so a null reference-type item
            // throws NullReferenceException.
            return items.Select(x => x.ToString()).Join(", ");
        }

        public static string Join<T>(this string prefix, IEnumerable<T> source, string separator, int maxLength) where T : struct
        {
            if (prefix == null)
            {
                prefix = string.Empty;
            }
            // With nothing to append, because the prefix alone fills maxLength or the collection
            // is empty, only the prefix cut to maxLength is returned. An empty sequence that is
            // not a collection passes this check, and the loop then returns the same prefix.
            if (prefix.Length >= maxLength || source == null || source is ICollection<T> col && col.Count == 0)
            {
                return prefix.Cut(maxLength);
            }

            // first stays true only when the loop appended nothing, which tells the final step
            // whether a trailing separator can exist.
            var first = true;
            if (separator == null)
            {
                separator = string.Empty;
            }

            var sb = new StringBuilder(prefix);
            // For prefix "ids:", items 1, 22, 3, separator "," and maxLength 8, the text is
            // "ids:1," after 1 and "ids:1,22" after 22; the separator then gets 0 characters and
            // the length check ends the loop. With maxLength 6 the loop stops at "ids:1," and the
            // trailing comma is removed, giving "ids:1".
            foreach (var item in source)
            {
                if (sb.Length >= maxLength)
                    break;

                first = false;
                // Item text and separator are appended as two pieces, each clipped to the space
                // left, so an item can be cut mid-value when the limit falls inside it.
                foreach (string str in new[] { item.ToString(), separator })
                {
                    if (str.Length == 0)
                        continue;

                    var left = maxLength - sb.Length;

                    if (sb.Length + str.Length <= maxLength)
                        sb.Append(str);
                    else
                        sb.Append(str, 0, left);
                }
            }

            var result = sb.ToString();
            // Only a whole separator at the very end is removed, so a separator partly appended
            // before maxLength was hit stays in the result.
            return !first && separator.Length != 0 && result.EndsWith(separator)
                           ? result.Substring(0, result.Length - separator.Length)
                           : result;
        }

        public static void Clear(this StringBuilder stringBuilder)
        {
            // Each character is overwritten with '\0' first, and then Remove drops them all,
            // leaving the builder empty.
            for (var i = 0; i < stringBuilder.Length; i++)
                stringBuilder[i] = '\x0';
            stringBuilder.Remove(0, stringBuilder.Length);
        }

        public static bool IsNullOrWhiteSpace(this string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }

        public static bool IsWhiteSpace(this string str)
        {
            // Null and empty return false, unlike IsNullOrWhiteSpace, which returns true for both.
            // Only a non-empty string made entirely of whitespace gives true.
            if (string.IsNullOrEmpty(str))
                return false;

            var result = true;
            // The loop ends at the first non-whitespace character, because result turns false
            // there.
            for (var i = 0; i < str.Length && result; ++i)
                result &= char.IsWhiteSpace(str, i);
            return result;
        }

        public static int NullSafeLength(this string str)
        {
            // Returning -1 for null keeps it apart from the 0 of an empty string.
            return str?.Length ?? -1;
        }

        public static string NormalizeNewLines(this string str)
        {
            // CRLF is first collapsed to LF so existing pairs are not doubled, and then every LF
            // becomes CRLF: "a\r\nb\nc" becomes "a\r\nb\r\nc". A lone CR is left as it is.
            if (!string.IsNullOrEmpty(str))
                return str.Replace("\r\n", "\n").Replace("\n", "\r\n");
            return str;
        }

        /// <summary>
        /// Trims the string to a specified length and appends an ellipsis, if needed
        /// </summary>
        /// <param name="str">The string to trim</param>
        /// <param name="length">The expected length of resulting string</param>
        public static string TrimWithEllipsis(this string str, int length)
        {
            if (length < 0)
                throw new ArgumentOutOfRangeException(nameof(length), length, "length should be greater or equal to zero");

            if (str == null)
                return null;

            if (str.Length <= length)
                return str;

            // When length is too short for the three dots, the result is length dots, so length 2
            // gives "..".
            if (length < "...".Length)
                return new string('.', length);

            // The result is exactly length characters long: "abcdefgh" with 5 gives "ab...".
            return str.Substring(0, length - "...".Length) + "...";
        }

        static string FormatValue(string format, string value, string separator)
        {
            if (string.IsNullOrWhiteSpace(value))
                return string.Empty;

            // A blank value gives an empty string with no separator. Otherwise format, if given,
            // is applied and the separator appended: format "[{0}]", value "x" and separator ";"
            // give "[x];".
            return (format == null ? value : string.Format(format, value)) + separator;
        }

        public static string Between(this string value, string a, string b)
        {
            var posA = value.IndexOf(a, StringComparison.Ordinal);
            // a is searched from the start and b from the end, so the result spans from the first
            // a to the last b: "x[a][b]y" with "[" and "]" gives "a][b".
            var posB = value.LastIndexOf(b, StringComparison.Ordinal);
            if (posA == -1)
            {
                return string.Empty;
            }
            if (posB == -1)
            {
                return string.Empty;
            }
            var adjustedPosA = posA + a.Length;
            // The result is empty when a's end reaches or passes the last b, which includes the
            // two touching or overlapping.
            if (adjustedPosA >= posB)
            {
                return string.Empty;
            }
            return value.Substring(adjustedPosA, posB - adjustedPosA);
        }

        public static string Before(this string value, string a)
        {
            var posA = value.IndexOf(a, StringComparison.Ordinal);
            // The first occurrence is used. When the marker is not found, the result is an empty
            // string, not the whole input.
            return posA == -1 ? string.Empty : value.Substring(0, posA);
        }

        public static string After(this string value, string a)
        {
            // The last occurrence is used: "a.b.c" after "." gives "c", and a marker at the very
            // end gives an empty string.
            var posA = value.LastIndexOf(a, StringComparison.Ordinal);
            if (posA == -1)
            {
                return string.Empty;
            }

            var adjustedPosA = posA + a.Length;

            return adjustedPosA >= value.Length
                           ? string.Empty
                           : value.Substring(adjustedPosA);
        }

        /// <summary>
        /// AppendFormat +  AppendLine
        /// </summary>
        /// <param name="stringBuilder"></param>
        /// <param name="format"></param>
        public static StringBuilder AppendFormatLine(this StringBuilder stringBuilder, string format, params object[] args)
            => stringBuilder
                .AppendFormat(format, args)
                .AppendLine();

        /// <summary>
        /// Append lines with <see cref="Environment.NewLine"/> alternative for <see cref="IEnumerable{T}"/>
        /// </summary>        
        /// <param name="offset">Add offset contains spaces</param>
        /// <param name="separator"><see cref="Environment.NewLine"/></param>
        public static StringBuilder AppendLines(this StringBuilder stringBuilder, IEnumerable<string> lines, bool offset=false, string separator = null) =>
            stringBuilder.Append((offset ? lines.Select(line => "    " + line) : lines).Join(separator + Environment.NewLine));

        public static string Wrap(this string value, string wrapperStart, string wrapperEnd = null)
        {
            // When wrapperEnd is null the start wrapper is reused as the end, so "x".Wrap("'")
            // gives "'x'".
            return wrapperStart + value + (wrapperEnd ?? wrapperStart);
        }

        public static string Wrap(this string value, char wrapperStart, char? wrapperEnd = null)
        {
            // As in the string overload, a missing end character repeats the start, so "x" with
            // '*' gives "*x*".
            return $"{wrapperStart}{value}{wrapperEnd ?? wrapperStart}";
        }

        public static string ToStringOrJson(this object value)
        {
            if (value == null)
                return "null";

            var type = value.GetType();
            var method = type.GetMethod("ToString", NoArgumentsArrayType);

            // ToString is used only when the runtime type itself declares the parameterless
            // overload. An override inherited from a base type has a different DeclaringType, so
            // such objects, like ones relying on object.ToString, are serialized to indented JSON
            // with reference loops skipped.
            return method?.DeclaringType == type
                           ? value.ToString()
                           : JsonConvert.SerializeObject(value, Formatting.Indented, new JsonSerializerSettings
                               {
                                   ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                               });
        }

        public static string ToStringOrJson(this object value, Newtonsoft.Json.Serialization.IContractResolver contractResolver)
        {
            if (value == null)
                return "null";

            var type = value.GetType();
            var method = type.GetMethod("ToString", NoArgumentsArrayType);

            // The rule matches the overload above; the only difference is that the caller's
            // contract resolver decides how members appear in the JSON.
            return method?.DeclaringType == type
                           ? value.ToString()
                           : JsonConvert.SerializeObject(value, Formatting.Indented, new JsonSerializerSettings
                               {
                                   ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                                   ContractResolver = contractResolver

                               });
        }


        public static string AsBase64(this string plainText)
        {
            if (plainText == null)
                return null;

            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            // The UTF-8 bytes are encoded, so "hi" gives "aGk=".
            return Convert.ToBase64String(plainTextBytes);
        }

        public static string FromBase64(this string base64EncodedData)
        {
            if (base64EncodedData == null)
                return null;

            // Convert.FromBase64String throws FormatException on invalid Base64. The bytes are
            // read back as UTF-8, matching AsBase64.
            var base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
            return Encoding.UTF8.GetString(base64EncodedBytes);
        }
        
        /// <summary>
        /// Use this method only in safe cases (if parsing error impossible)
        /// </summary>
        /// <param name="strDateTime"></param>
        /// <param name="dateTimeFormat"></param>
        /// <returns></returns>
        public static DateTime ToDateTimeUnsafe(this string strDateTime, string dateTimeFormat)
            => DateTime.ParseExact(strDateTime, dateTimeFormat, new DateTimeFormatInfo { FullDateTimePattern = dateTimeFormat });

        /// <summary>
        /// Only null or empty input returns defaultValue; non-empty text that does not fit
        /// dateTimeFormat still throws FormatException. The new DateTimeFormatInfo carries
        /// invariant conventions, so the parse does not depend on the current culture.
        /// </summary>
        public static DateTime ToDateTimeSafe(this string strDateTime, string dateTimeFormat, DateTime defaultValue)
            => strDateTime.IsNullOrEmpty() ? defaultValue : DateTime.ParseExact(strDateTime, dateTimeFormat, new DateTimeFormatInfo { FullDateTimePattern = dateTimeFormat });

        /// <summary>
        /// This follows the same pattern for DateTimeOffset, and ParseExact reads text without an
        /// offset against the local time zone.
        /// </summary>
        public static DateTimeOffset ToDateTimeOffsetSafe(this string strDateTime, string dateTimeFormat, DateTimeOffset defaultValue)
            => strDateTime.IsNullOrEmpty()
                    ? defaultValue
                    : DateTimeOffset.ParseExact(strDateTime, dateTimeFormat, new DateTimeFormatInfo { FullDateTimePattern = dateTimeFormat });

        /// <summary>
        /// Case insensitive
        /// </summary>
        /// <param name="source"></param>
        /// <param name="sequence">Checks that these words are in the source string in the order provided</param>
        /// <returns></returns>
        public static bool ContainsSequence(this string source, params string[] sequence)
        {
            // The found positions are discarded, and only whether the words occur in order counts.
            return GetSequencePosition(source, 0, out var _, out var _, sequence);
        }

        /// <summary>
        /// Gets sequential position of words in a string
        /// </summary>
        /// <param name="source"></param>
        /// <param name="startAt">Position to start processing from</param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="sequence"></param>
        /// <returns></returns>
        public static bool GetSequencePosition(this string source, int startAt, out int start, out int end, params string[] sequence)
        {
            // endAt is the string length, so the search may run to the end of the text.
            return GetSequencePosition(source, startAt, source.Length, out start, out end, sequence);
        }

        /// <summary>
        /// Gets sequential position of words in a string
        /// </summary>
        /// <param name="source"></param>
        /// <param name="startAt">Position to start processing from</param>
        /// <param name="endAt">Position to stop processing at</param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="sequence"></param>
        /// <returns></returns>
        public static bool GetSequencePosition(this string source, int startAt, int endAt, out int start, out int end, params string[] sequence)
        {
            start = end = -1;
            // A blank source, no words, startAt past the text or startAt not before endAt all
            // return false with start and end left at -1. An endAt beyond the text is clamped to
            // its length.
            if (string.IsNullOrWhiteSpace(source))
                return false;
            if (sequence.Length == 0)
                return false;
            if (startAt >= source.Length)
                return false;
            if (startAt >= endAt)
                return false;
            if (endAt > source.Length)
                endAt = source.Length;

            // Source and words are upper-cased with the current culture so the ordinal comparisons
            // that follow ignore case.
            source = source.ToUpper();
            string startingValue = sequence[0].ToUpper();
            int expectedStart = source.IndexOf(startingValue, startAt, StringComparison.Ordinal);

            // Each occurrence of the first word is tried in turn, and the later words must follow
            // it separated only by whitespace, possibly none. Words match as substrings, so
            // "subtotal amount" also matches "total", "amount". For "Total  amount: 5" with
            // "total", "amount", the first word is found at 0, two spaces are skipped to 7 and
            // "AMOUNT" matches, giving start 0 and end 13.
            while (expectedStart >= 0)
            {
                var expectedEnd = expectedStart + startingValue.Length;
                for (var i = 1; i < sequence.Length && expectedEnd != -1; i++)
                {
                    // Whitespace between words is skipped. Reaching endAt here means the next word
                    // cannot start, so this occurrence fails.
                    for (; expectedEnd < endAt && char.IsWhiteSpace(source[expectedEnd]); expectedEnd++)
                        ;

                    if (expectedEnd >= endAt)
                    {
                        expectedEnd = -1;
                        break;
                    }

                    var seq = sequence[i].ToUpper();

                    // A word running past the end of the string doesn't match. It is not clipped
                    // to endAt, so a word may extend beyond endAt as long as it starts before it.
                    if (string.CompareOrdinal(source, expectedEnd, seq, 0, seq.Length) == 0)
                        expectedEnd += sequence[i].Length;
                    else
                        expectedEnd = -1;
                }

                // -1 marks a failed chain, and a failure retries from the next occurrence of the
                // first word. On success, end points just past the last matched word.
                if (expectedEnd > 0)
                {
                    start = expectedStart;
                    end = expectedEnd;
                    return true;
                }
                else
                    expectedStart = source.IndexOf(startingValue, expectedStart + 1, StringComparison.Ordinal);
            }

            return false;
        }


        /// <summary>
        /// Simple extraction which allows to use enumerable seek sequence
        /// </summary>
        /// <remarks>
        /// Processes values with higher priority than keywords
        /// </remarks>         
        public static string GetValueBetweenSequences(this string source, int startAt, string[] startingSequence, string[] endingSequence)
        {
            // Null or empty input returns null rather than an empty string.
            if (string.IsNullOrEmpty(source))
                return null;

            var valueStart = 0;
            var valueEnd = source.Length;


            // The value starts where the starting words end. With no starting words it starts at 0
            // and startAt is not used.
            if (startingSequence != null && startingSequence.Length != 0)
            {
                if (!source.GetSequencePosition(startAt, out _, out valueStart, startingSequence))
                    return null;
            }
            if (endingSequence != null && endingSequence.Length != 0)
            {
                // The ending words are searched from valueStart, and where they begin becomes the
                // value's end. "Name: John Age: 5" with starting {"name:"} and ending {"age:"}
                // gives " John ", positions 5 to 11, with the surrounding spaces kept.
                if (!source.GetSequencePosition(valueStart, out valueEnd, out _, endingSequence))
                    return null;
            }

            return source.Substring(valueStart, valueEnd - valueStart);
        }

        /// <summary>
        /// Converts string to list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="input">Input value</param>
        /// <param name="result">Parsed result in failure case returns an empty <see cref="List{T}"/></param>
        /// <param name="invalidValue">Failed value</param>
        /// <param name="parseFunc">Using function for parsing</param>
        /// <param name="separators">Array of the separators</param>
        /// <returns></returns>
        /// <remarks>
        /// If separators are not passed uses <see cref="StringValuesSeparators"/> as separators
        /// </remarks>        
        public static bool TryGetList<T>(this string input, TryParse<T> parseFunc, out List<T> result, out string invalidValue, params char[] separators)
        {
            // invalidValue stays null when every entry parses.
            invalidValue = null;

            // An empty separators array, as when none are passed, switches to
            // StringValuesSeparators. A null array goes to SplitSafe, which falls back to the same
            // defaults. Null input splits to nothing and returns true with an empty list.
            var splittedSource = input.SplitSafe(separators?.Length != 0 ? separators : StringValuesSeparators);
            result = new List<T>(splittedSource.Length);
            foreach (var s in splittedSource)
            {
                if (parseFunc(s, out var parseValue))
                    result.Add(parseValue);
                else
                {
                    // Parsing stops at the first failure: the partly filled list is replaced by an
                    // empty one and the failing entry is reported. "1, 2;x" with an int parser
                    // gives false, invalidValue "x" and an empty result.
                    invalidValue = s;
                    result = new List<T>();
                    return false;
                }
            }
            return true;
        }

        public static string GetInvertCasedString(this string source)
        {
            // Only letters change case, using the current culture, so "aB1" gives "Ab1".
            return new string(source
                              .Select(c => char.IsLetter(c) ? char.IsUpper(c) ? char.ToLower(c) : char.ToUpper(c) : c)
                              .ToArray());
        }

        /// <summary>
        /// The compare uses the invariant culture and ignores case. Two nulls are equal, and null
        /// against any string is not.
        /// </summary>
        public static bool EqualsIgnoringCase(this string str1, string str2) => string.Equals(str1, str2, StringComparison.InvariantCultureIgnoreCase);
    }
}
