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
    }
}
