using System;
using System.Collections.Generic;

namespace Brarovo.Framework.Common
{
	public static class EnumerableExtensions
	{
		/// <summary>
		/// Runs the action on each item in order.
		/// </summary>
		public static void Foreach<T>(this IEnumerable<T> source, Action<T> action)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			if (action == null) throw new ArgumentNullException(nameof(action));
			foreach (var item in source)
			{
				action(item);
			}
		}

		/// <summary>
		/// A set of the items; a null source gives an empty set.
		/// </summary>
		public static HashSet<T> ToHashSetOrEmpty<T>(this IEnumerable<T> source)
		{
			return source == null ? new HashSet<T>() : new HashSet<T>(source);
		}

		/// <summary>
		/// The items as text for logs, comma separated: "a, b, c"; a null sequence gives "null".
		/// </summary>
		public static string AsString<T>(this IEnumerable<T> source)
		{
			return source == null ? "null" : string.Join(", ", source);
		}

		/// <summary>
		/// True for a null or empty sequence.
		/// </summary>
		public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
		{
			if (source == null) return true;
			if (source is ICollection<T> collection) return collection.Count == 0;
			using (var enumerator = source.GetEnumerator())
			{
				return !enumerator.MoveNext();
			}
		}

		/// <summary>
		/// Sorts the items in order into two collections: those the predicate rejects into
		/// notMatched, those it accepts into matched.
		/// </summary>
		public static void Split<T>(this IEnumerable<T> source, Func<T, bool> predicate, ICollection<T> notMatched, ICollection<T> matched)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			if (predicate == null) throw new ArgumentNullException(nameof(predicate));
			foreach (var item in source)
			{
				(predicate(item) ? matched : notMatched).Add(item);
			}
		}

		/// <summary>
		/// Cuts the sequence into arrays of chunkSize items in order; the last may be shorter.
		/// An empty source gives no chunks.
		/// </summary>
		public static IEnumerable<T[]> Chunkify<T>(this IEnumerable<T> source, int chunkSize)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			if (chunkSize <= 0) throw new ArgumentOutOfRangeException(nameof(chunkSize), chunkSize, "Chunk size must be positive.");
			return ChunkifyIterator(source, chunkSize);
		}

		private static IEnumerable<T[]> ChunkifyIterator<T>(IEnumerable<T> source, int chunkSize)
		{
			var chunk = new List<T>(chunkSize);
			foreach (var item in source)
			{
				chunk.Add(item);
				if (chunk.Count == chunkSize)
				{
					yield return chunk.ToArray();
					chunk.Clear();
				}
			}
			if (chunk.Count > 0)
				yield return chunk.ToArray();
		}

		/// <summary>
		/// Like ToDictionary, but a repeated key does not throw: the later item's value replaces
		/// the earlier one.
		/// </summary>
		public static Dictionary<TKey, TValue> ToDictionarySafe<TSource, TKey, TValue>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, TValue> valueSelector)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			var result = new Dictionary<TKey, TValue>();
			foreach (var item in source)
			{
				result[keySelector(item)] = valueSelector(item);
			}
			return result;
		}
	}
}
