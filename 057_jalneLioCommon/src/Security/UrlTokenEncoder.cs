using System;

namespace jalneLio.Common.Security
{
    /// <summary>
    /// Полностью соответствует алгоритму UrlToken`a для асп.нет
    /// </summary>
    public static class UrlTokenEncoder
    {
        /// <summary>
        /// Base64 with '+' and '/' replaced by '-' and '_', the trailing '=' removed, and their
        /// count appended as a digit.
        /// </summary>
        public static string Encode(byte[] input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }
            // An empty input gives an empty string rather than "0", and Decode maps that back to
            // an empty array.
            if (input.Length < 1)
            {
                return string.Empty;
            }
            var str1 = Convert.ToBase64String(input);
            var srcLength = str1.Length;
            while (srcLength > 0)
            {
                if (str1[srcLength - 1] != '=')
                    break;
                srcLength--;
            }
            char[] chArray = new char[srcLength + 1];
            // The count is 0, 1 or 2, stored as '0', '1' or '2'. Example: "QQ==" becomes "QQ2".
            chArray[srcLength] = (char)(48 + str1.Length - srcLength);
            for (var index = 0; index < srcLength; ++index)
            {
                            var ch = str1[index];
                            switch (ch)
                            {
                                case '+':
                                    chArray[index] = '-';
                                    continue;
                                case '/':
                                    chArray[index] = '_';
                                    continue;
                                default:
                                    chArray[index] = ch;
                                    continue;
                            }
                        }
            return new string(chArray);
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

            // The last character holds the padding count. A value outside 0..10 returns null
            // instead of throwing. Other bad text fails inside FromBase64CharArray.
            var numPadChars = (int)input[length - 1] - 48;
            if (numPadChars < 0 || numPadChars > 10)
            {
                return null;
            }

            // The buffer is the body plus the restored '=' padding. Example: "QQ2" gives "QQ==".
            char[] chArray = new char[(length - 1) + numPadChars];
            for (var index = 0; index < (length - 1); ++index)
            {
                var ch = input[index];
                switch (ch)
                {
                    case '-':
                        chArray[index] = '+';
                        continue;
                    case '_':
                        chArray[index] = '/';
                        continue;
                    default:
                        chArray[index] = ch;
                        continue;
                }
            }
            for (var index = (length - 1); index < chArray.Length; ++index)
            {
                chArray[index] = '=';
            }
            return Convert.FromBase64CharArray(chArray, 0, chArray.Length);
        }
    }
}
