using System.Collections.Generic;

namespace jalneLio.Base.Configuration.Quartz
{
	internal static class DictionaryExtensions
	{
		/// <summary>
		/// A missing key gives defaultValue. The dictionary itself is never changed.
		/// </summary>
		public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default)
		{
			return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
		}
	}
}
