using System;
using System.Collections.Generic;
using System.Linq;

namespace jalneLio.Common.Hibernate
{
	/// <summary>
	/// Collection helpers this library's code calls as extension methods.
	/// </summary>
	internal static class CollectionExtensions
	{
		public static void AddRange<T>(this ICollection<T> target, IEnumerable<T> items)
		{
			foreach (var item in items)
			{
				target.Add(item);
			}
		}

		public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> create)
		{
			if (!dictionary.TryGetValue(key, out var value))
			{
				value = create();
				dictionary.Add(key, value);
			}
			return value;
		}

		/// <summary>
		/// The collection itself when it already is an array.
		/// </summary>
		public static T[] ToArrayIfRequired<T>(this ICollection<T> source)
		{
			return source as T[] ?? source.ToArray();
		}

		/// <summary>
		/// The collection itself when it already is a set.
		/// </summary>
		public static ISet<T> ToHashSetIfRequired<T>(this ICollection<T> source)
		{
			return source as ISet<T> ?? new HashSet<T>(source);
		}

		public static TResult IfNotNull<T, TResult>(this T value, Func<T, TResult> func) where T : class
		{
			return value == null ? default : func(value);
		}
	}
}
