using System.Collections.Generic;
using System.Text;

namespace Brarovo.Framework.Common.Phone
{
    /// <summary>
    /// Writes Russian letters in Latin ones (for SMS sent in the GSM alphabet).
    /// </summary>
    public static class Transliter
    {
        /// <summary>
        /// Keys are lowercase only. The hard and soft signs map to empty strings and are dropped.
        /// </summary>
        private static readonly Dictionary<char, string> Letters = new Dictionary<char, string>
        {
            {'а', "a"}, {'б', "b"}, {'в', "v"}, {'г', "g"}, {'д', "d"}, {'е', "e"}, {'ё', "e"}, {'ж', "zh"},
            {'з', "z"}, {'и', "i"}, {'й', "y"}, {'к', "k"}, {'л', "l"}, {'м', "m"}, {'н', "n"}, {'о', "o"},
            {'п', "p"}, {'р', "r"}, {'с', "s"}, {'т', "t"}, {'у', "u"}, {'ф', "f"}, {'х', "kh"}, {'ц', "ts"},
            {'ч', "ch"}, {'ш', "sh"}, {'щ', "sch"}, {'ъ', ""}, {'ы', "y"}, {'ь', ""}, {'э', "e"}, {'ю', "yu"},
            {'я', "ya"}
        };

        public static string Translate(string text)
        {
            // Null and empty input are returned as given.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            var sb = new StringBuilder(text.Length);
            foreach (var c in text)
            {
                // Lookup is by lowercase. An uppercase letter gets its first Latin letter
                // capitalized, e.g. "Щ" gives "Sch". Characters outside the table, Latin ones
                // included, pass unchanged.
                var lower = char.ToLowerInvariant(c);
                if (Letters.TryGetValue(lower, out var latin))
                {
                    sb.Append(c != lower && latin.Length > 0 ? char.ToUpperInvariant(latin[0]) + latin.Substring(1) : latin);
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }
    }
}
