/*
 * Converts bytes to a URL-friendly Base64 token and back. Encode drops trailing '=' padding, maps
 * '+' and '/' to '-' and '_', and appends one digit for the number of removed pad characters.
 * Decode reads that digit, reverses the mapping and restores the padding before Base64 decoding.
 */
using System;

namespace jalneLio.Common.Security
{
    /// <summary>
    /// Полностью соответствует алгоритму UrlToken`a для асп.нет
    /// </summary>
    public static class UrlTokenEncoder
    {
        public static string Encode(byte[] input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }
            // Empty input gives an empty token with no trailing digit; Decode maps an empty string
            // back to an empty array.
            if (input.Length < 1)
            {
                return string.Empty;
            }
            var base64 = Convert.ToBase64String(input);
            var srcLength = base64.Length;
            // Counts the trailing '=' characters from the end; Base64 output has at most two.
            while (srcLength > 0)
            {
                if (base64[srcLength - 1] != '=')
                    break;
                srcLength--;
            }
            char[] tokenChars = new char[srcLength + 1];
            // The last char is the pad count as a digit, 0 to 2. For example, bytes {1,2,3,4} give
            // "AQIDBA==", which becomes the token "AQIDBA2".
            tokenChars[srcLength] = (char)('0' + base64.Length - srcLength);
            for (var index = 0; index < srcLength; ++index)
            {
                            var ch = base64[index];
                            switch (ch)
                            {
                                case '+':
                                    tokenChars[index] = '-';
                                    continue;
                                case '/':
                                    tokenChars[index] = '_';
                                    continue;
                                default:
                                    tokenChars[index] = ch;
                                    continue;
                            }
                        }
            return new string(tokenChars);
        }

        public static byte[] Decode(string input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            var length = input.Length;

            if (length < 1)
            {
                return Array.Empty<byte>();
            }

            // A last char whose value relative to '0' lies outside 0 to 10 makes the method return
            // null instead of throwing.
            var numPadChars = input[length - 1] - '0';
            if (numPadChars < 0 || numPadChars > 10)
            {
                return null;
            }

            // Sizes the buffer as the token body plus the stated pad count; for "AQIDBA2" that is
            // 6 + 2 = 8 chars, giving "AQIDBA==" after mapping and padding.
            char[] base64Chars = new char[(length - 1) + numPadChars];
            for (var index = 0; index < (length - 1); ++index)
            {
                var ch = input[index];
                switch (ch)
                {
                    case '-':
                        base64Chars[index] = '+';
                        continue;
                    case '_':
                        base64Chars[index] = '/';
                        continue;
                    default:
                        base64Chars[index] = ch;
                        continue;
                }
            }
            for (var index = (length - 1); index < base64Chars.Length; ++index)
            {
                base64Chars[index] = '=';
            }
            // A malformed body or a wrong pad digit makes Convert.FromBase64CharArray throw
            // FormatException, unlike the null return above.
            return Convert.FromBase64CharArray(base64Chars, 0, base64Chars.Length);
        }
    }
}
