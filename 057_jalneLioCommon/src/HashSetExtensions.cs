/*
 * Projects every element of a set through a converter into a new array, in the set's enumeration
 * order.
 */
using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace jalneLio.Common
{
	public static class HashSetExtensions
	{
		public static TResult[] ToArray<T, TResult>(this ISet<T> source, Func<T, TResult> convert)
		{
			// An empty set returns the shared Array.Empty instance instead of allocating a new
			// array.
			if (source.Count == 0)
			{
				return Array.Empty<TResult>();
			}

			var result = new TResult[source.Count];
			var i = 0;
			foreach (var item in source)
			{
				result[i++] = convert(item);
			}

			return result;
		}
	}
}
