/*
 * Caches, per UI culture, a map from every value of enum T to its localized text, built once from
 * a caller-supplied lookup. Entries are keyed by the current thread's CurrentUICulture name. The
 * first delegate used for a culture fills that culture's map, and later delegates for the same
 * culture are ignored. Missing or null texts fall back to the enum's ToString.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace jalneLio.Common
{
	public static class LocalizedDictionaryContainer<T> where T : struct, Enum
	{
		/// <summary>
		/// This field is static per closed generic type, so each enum T has its own cache.
		/// </summary>
		private static readonly ConcurrentDictionary<string, IReadOnlyDictionary<T, string>> DescriptionsDictionary =
			new ConcurrentDictionary<string, IReadOnlyDictionary<T, string>>();

		/// <summary>
		/// Returns the enum values whose localized text satisfies the predicate, in the
		/// dictionary's enumeration order.
		/// </summary>
		public static IEnumerable<T> GetEnumValuesByText(
			Func<string, bool> predicate,
			Func<T, string> getLocalizedValue)
		{
			return GetLocalizedDictionary(getLocalizedValue).Where(x => predicate(x.Value)).Select(s => s.Key)
				.Distinct();
		}

		public static string GetLocalizedValue(T enumValue, Func<T, string> getLocalizedValue)
		{
			var dictionary = GetLocalizedDictionary(getLocalizedValue);
			if (!dictionary.TryGetValue(enumValue, out var localizedValue))
			{
				return enumValue.ToString();
			}

			return localizedValue;
		}

		public static IReadOnlyDictionary<T, string> GetLocalizedDictionary(Func<T, string> getLocalizedValue)
		{
			var cultureName = Thread.CurrentThread.CurrentUICulture.Name;
			// GetOrAdd may run the factory more than once when several threads first access a
			// culture at the same time, but only one result is stored.
			return DescriptionsDictionary.GetOrAdd(cultureName, _ => GetDescriptions(getLocalizedValue));
		}

		private static string RetrieveValue(T value, Func<T, string> getLocalizedValue)
		{
			// A null translation falls back to the enum name, so the map never holds null.
			return getLocalizedValue(value) ?? value.ToString();
		}

		private static IReadOnlyDictionary<T, string> GetDescriptions(Func<T, string> getLocalizedValue)
		{
			var values = EnumUtils<T>.GetValues();
			return values.ToDictionary(value => value, value => RetrieveValue(value, getLocalizedValue));
		}
	}
}
