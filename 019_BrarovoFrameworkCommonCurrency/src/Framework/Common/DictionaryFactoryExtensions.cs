using System;
using System.Collections.Generic;

namespace Brarovo.Framework.Common
{
    public static class DictionaryFactoryExtensions
    {
        /// <summary>
        /// The value under the key; when absent, the factory makes it and it is added first.
        /// </summary>
        public static TValue GetOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, Func<TValue> valueFactory)
        {
            if (!dictionary.TryGetValue(key, out var value))
            {
                value = valueFactory();
                dictionary.Add(key, value);
            }
            return value;
        }
    }
}
