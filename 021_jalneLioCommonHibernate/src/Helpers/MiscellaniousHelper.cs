/*
 * String extensions for database object names: one strips square brackets, the other rejects any
 * character other than a letter, digit or underscore.
 */
using System;
using System.Linq;

namespace jalneLio.Common.Hibernate.Helpers
{
    public static class MiscellaniousHelper
    {
        public static string RemoveSquareBrackets(this string name)
        {
            return name?.Replace("[", string.Empty).Replace("]", string.Empty);
        }

        public static void ValidateName(this string name)
        {
            // An empty name passes because All is true on an empty sequence. Unicode letters count
            // as letters.
            if (!name.All(ch => char.IsLetterOrDigit(ch) || ch == '_'))
            {
                throw new ArgumentException("Database object name can contain only alphanumeric and undescore symbols.");
            }
        }
    }
}
