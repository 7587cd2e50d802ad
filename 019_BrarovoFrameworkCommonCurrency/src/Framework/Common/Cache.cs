using System;
using System.Collections.Generic;

namespace Brarovo.Framework.Common
{
    /// <summary>
    /// Values computed by a factory on first request of their key and kept afterwards.
    /// </summary>
    public sealed class Cache<TKey, TValue>
    {
        private readonly Func<TKey, TValue> factory;
        private readonly Dictionary<TKey, TValue> values = new Dictionary<TKey, TValue>();

        public Cache(Func<TKey, TValue> factory)
        {
            this.factory = factory ?? throw new ArgumentNullException(nameof(factory));
        }

        public TValue this[TKey key]
        {
            get
            {
                // One lock covers both lookup and factory call. The factory therefore runs once
                // per key, but other keys wait meanwhile. If it throws, nothing is stored and the
                // next read retries.
                lock (values)
                {
                    if (!values.TryGetValue(key, out var value))
                    {
                        value = factory(key);
                        values.Add(key, value);
                    }
                    return value;
                }
            }
        }
    }
}
