using System.Collections.Generic;

namespace jalneLio.Common
{
    public static class DictionaryExtensions
    {
        /// <summary>A new dictionary with the same pairs, so changes to it leave the source alone.</summary>
        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IDictionary<TKey, TValue> source)
        {
            return new Dictionary<TKey, TValue>(source);
        }

        public static TValue GetValueOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default)
        {
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }

        /// <summary>Adds every pair; a key already present throws, as Add does.</summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> target, IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            foreach (var item in items)
                target.Add(item.Key, item.Value);
        }
    }
}
