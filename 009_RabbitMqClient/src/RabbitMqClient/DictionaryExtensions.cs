using System.Collections.Generic;

namespace RabbitMqClient
{
    internal static class DictionaryExtensions
    {
        /// Message headers come as IDictionary, which the jalneLio.Common read-only overload does not take.
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default)
        {
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }
    }
}
