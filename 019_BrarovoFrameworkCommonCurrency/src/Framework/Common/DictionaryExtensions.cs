using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Brarovo.Framework.Common
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// The value under the key, added from the factory when missing. Not thread-safe by itself:
        /// callers of a shared dictionary hold a lock.
        /// </summary>
        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TKey, TValue> valueFactory)
        {
            if (!dictionary.TryGetValue(key, out var value))
            {
                value = valueFactory(key);
                dictionary.Add(key, value);
            }
            return value;
        }

        /// <summary>ConcurrentDictionary.GetOrAdd with a factory that needs no key.</summary>
        public static TValue GetOrAdd<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> valueFactory)
        {
            return dictionary.GetOrAdd(key, _ => valueFactory());
        }

        /// <summary>
        /// Adds the value under a new key, or replaces the value under an existing key with what
        /// update makes of it.
        /// </summary>
        public static void AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue addValue, Func<TValue, TValue> update)
        {
            dictionary[key] = dictionary.TryGetValue(key, out var value) ? update(value) : addValue;
        }

        /// <summary>
        /// Adds the value made by create under a new key, or changes the value under an existing key
        /// in place.
        /// </summary>
        public static void AddOrModify<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> create, Action<TValue> modify)
        {
            if (dictionary.TryGetValue(key, out var value))
            {
                modify(value);
            }
            else
            {
                dictionary.Add(key, create());
            }
        }
    }
}
