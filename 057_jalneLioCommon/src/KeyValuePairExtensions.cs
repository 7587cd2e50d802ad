using System.Collections.Generic;

namespace jalneLio.Common
{
    public static class KeyValuePairExtensions
    {
        /// <summary>
        /// Lets a pair be taken apart as (key, value), which .NET Framework's KeyValuePair does not.
        /// </summary>
        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }
    }
}
