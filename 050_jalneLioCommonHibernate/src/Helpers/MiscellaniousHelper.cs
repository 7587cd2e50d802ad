/*
 * String extensions for database object names: one strips square brackets, the other rejects any
 * character that is not a letter, digit or underscore.
 */
using System;
using System.Linq;

namespace jalneLio.Common.Hibernate.Helpers
{
	public static class MiscellaniousHelper
	{
		public static string RemoveSquareBrackets(this string table)
		{
			// A null input returns null.
			return table?.Replace("[", string.Empty).Replace("]", string.Empty);
		}

		public static void ValidateName(this string name)
		{
			if (!name.All(ch => char.IsLetterOrDigit(ch) || ch == '_'))
			{
				throw new ArgumentException("Database object name can contain only alphanumeric and undescore symbols.");
			}
		}
	}
}
