namespace Brarovo.Framework.Common
{
    /// <summary>
    /// Fallbacks for empty strings.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// Only null and "" fall back. Whitespace such as " " is kept, unlike in
        /// IfNullOrWhiteSpace.
        /// </summary>
        public static string IfNullOrEmpty(this string value, string fallback)
        {
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public static string IfNullOrWhiteSpace(this string value, string fallback)
        {
            return string.IsNullOrWhiteSpace(value) ? fallback : value;
        }
    }
}
