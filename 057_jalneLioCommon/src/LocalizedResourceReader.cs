/*
 * Exposes Util.GetString through the ILocalizedResourceReader interface, passing the resource
 * expression and the culture through unchanged.
 */
using System;
using System.Linq.Expressions;

namespace jalneLio.Common
{
	public class LocalizedResourceReader : ILocalizedResourceReader
	{
		public string GetString(Expression<Func<string>> resourceString, string culture)
		{
			return Util.GetString(resourceString, culture);
		}
	}
}
