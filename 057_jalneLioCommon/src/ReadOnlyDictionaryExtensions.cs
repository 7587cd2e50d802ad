using System.Collections.Generic;

namespace jalneLio.Common
{
    public static class ReadOnlyDictionaryExtensions
    {
        /// <summary>
        /// The value under the key, or default(TValue) when the key is absent.
        /// </summary>
        public static TValue GetOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out var value) ? value : default;
        }
    }
}
