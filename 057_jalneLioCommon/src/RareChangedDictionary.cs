/*
 * Copy-on-write map: readers use the current Dictionary snapshot without locking. GetOrAdd
 * publishes a new, larger copy under a lock instead of changing the one in use.
 */
using System;
using System.Collections.Generic;

namespace jalneLio.Common {
    /// <summary>
    /// Обертка над словарем, которая меняет значение словаря полностью при изменении.
    /// Используется в тех случаях, когда словарь заполняется редко, а отдается постоянно и порядок изменения данных несущественен.
    /// </summary>
    public class RareChangedDictionary<TKey, TValue>
    {
        public RareChangedDictionary()
        {
            Dictionary = new Dictionary<TKey, TValue>(0);
        }

        public RareChangedDictionary(IDictionary<TKey, TValue> dictionary)
        {
            Dictionary = new Dictionary<TKey, TValue>(dictionary);
        }

        public IReadOnlyDictionary<TKey, TValue> Dictionary { get; private set; }

        public TValue this[TKey key] => Dictionary[key];

        public TValue GetOrAdd(TKey key, Func<TValue> valueFactory)
        {
            if (Dictionary.TryGetValue(key, out var result))
            {
                return result;
            }

            lock (_syncLock)
            {
                // Checked again under the lock because another thread may have added the key after
                // the lock-free check. This keeps the factory from running twice for one key.
                if (Dictionary.TryGetValue(key, out result))
                {
                    return result;
                }

                result = valueFactory();
                var dictionary = new Dictionary<TKey, TValue>(Dictionary.Count + 1);
                dictionary.AddRange(Dictionary);
                dictionary.Add(key, result);
                // Replacing the reference is what publishes the new key. If the factory throws,
                // the old snapshot stays.
                Dictionary = dictionary;
            }

            return result;
        }

        private readonly object _syncLock = new object();
    }
}
