/*
 * Extension shortcut that wraps any sequence in a LazyHashSet.
 */
using System.Collections.Generic;

namespace jalneLio.Common
{
	public static class LazyHashSetExtensions
	{
		public static LazyHashSet<T> ToLazyHashSet<T>(this IEnumerable<T> source)
		{
			return new LazyHashSet<T>(source);
		}
	}
}
