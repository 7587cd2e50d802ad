/*
 * String extensions for database object names: one strips square brackets and keeps null as null,
 * the other rejects any character that is not a letter, digit or underscore.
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
			// An empty name passes, since All is true when there are no characters.
			if( !name.All(ch => char.IsLetterOrDigit(ch) || ch == '_') )
			{
				throw new ArgumentException("Database object name can contain only alphanumeric and underscore symbols."); 
			}
		}
	}
}
