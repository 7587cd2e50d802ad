/*
 * Holds the recipient separators and the comment marker used by EmailHelper.SplitRecipients, plus
 * general text helpers: a trim that also strips control characters and a fixed set of extra
 * Unicode characters, ASCII and control-character tests, and UTF-8 encoding with the byte-order
 * mark. The UTF-8 encoder and its preamble are created once and shared by every call.
 */
namespace jalneLio.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public static class EncodingHelper
    {
        /// <summary>
        /// String.Split tries these separators in array order at each position, so a Windows "\r\n"
        /// is taken whole by Environment.NewLine before the lone "\n" can match.
        /// </summary>
        public static readonly string[] SplitDelimiters = { Environment.NewLine, "\n", ",", ";" };

        public const string CommentDelimiter = "//";

        private static readonly UTF8Encoding Utf8WithBom = new UTF8Encoding(true);

        private static readonly byte[] Utf8Preamble = Utf8WithBom.GetPreamble();
        private static readonly char[] UnicodeWhiteSpaces = { '\u200B', '\u200C', '\u200D', '\u200E', '\u200F', '\u202A', '\u202B', '\u202C', '\u202D', '\u202E', '\u2060', '\u2061', '\u2062', '\u2063', '\u2064', '\u2065', '\u2066', '\u2067', '\u2068', '\u2069' };

        /// <summary>
        /// Removes leading and trailing characters that IsWhiteSpace accepts. For "  ab " the start
        /// moves to 2 and the end to 4, giving Substring(2, 2) = "ab". Null and empty input come
        /// back as they are, and all-whitespace input gives string.Empty.
        /// </summary>
        public static string Trim(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            var firstNonWhiteSpaceCharIndex = 0;
            for (var i = 0; i < text.Length; i++)
            {
                if (!IsWhiteSpace(text[i], UnicodeWhiteSpaces))
                    break;

                firstNonWhiteSpaceCharIndex = i + 1;
            }

            if (firstNonWhiteSpaceCharIndex == text.Length)
                return string.Empty;

            var lastNonWhiteSpaceCharIndex = text.Length;
            // The backward scan stops above the start index, which the first loop left on a
            // non-whitespace character, so the result here is never empty.
            for (var i = lastNonWhiteSpaceCharIndex - 1; i > firstNonWhiteSpaceCharIndex; i--)
            {
                if (!IsWhiteSpace(text[i], UnicodeWhiteSpaces))
                    break;

                lastNonWhiteSpaceCharIndex = i;
            }

            return text.Substring(firstNonWhiteSpaceCharIndex, lastNonWhiteSpaceCharIndex - firstNonWhiteSpaceCharIndex);
        }

        public static bool CheckASCIIEncoding(string text)
        {
            return string.IsNullOrEmpty(text) || text.ToCharArray().All(x => x < 128);
        }

        public static bool IsLatinLetter(this char symbol)
        {
            return symbol >= 'A' && symbol <= 'Z' || (symbol >= 'a' && symbol <= 'z');
        }
        public static bool TryGetControlChar(this string line, out char controlChar)
        {
            if (line.Any(char.IsControl))
            {
                controlChar = line.FirstOrDefault(char.IsControl);
                return true;
            }

            controlChar = '\0';
            return false;
        }

        /// <summary>
        /// Метод кодирует строку в массив байт, используя UTF8 кодировку с BOM.
        /// </summary>
        public static byte[] GetBytesUtf8WithBomEncoding(this string text)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text));

            // GetByteCount counts only the text, so the array gets room for the preamble plus the
            // encoded text, and the text is written right after the preamble.
            var size = Utf8WithBom.GetByteCount(text);
            var result = new byte[Utf8Preamble.Length + size];
            Buffer.BlockCopy(Utf8Preamble, 0, result, 0, Utf8Preamble.Length);
            Utf8WithBom.GetBytes(text, 0, text.Length, result, Utf8Preamble.Length);
            return result;
        }

        private static bool IsWhiteSpace(char chr, ICollection<char> additionalWhiteSpaceChars)
        {
            return char.IsWhiteSpace(chr) || char.IsControl(chr) || additionalWhiteSpaceChars.Contains(chr);
        }
    }
}
