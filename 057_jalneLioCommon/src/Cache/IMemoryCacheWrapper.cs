/*
 * Contract for a typed cache keyed by strings: single and bulk reads, snapshot to dictionary,
 * overwrite, insert-if-absent, lazy fill, removal and clearing.
 */
using System.Collections.Generic;

namespace jalneLio.Common.Cache
{
    public interface IMemoryCacheWrapper<T>
    {
        T Get(string key);
        IDictionary<string, object> GetValues(IEnumerable<string> keys);
        Dictionary<string, T> ToDictionary();
        void Set(string key, T value);
        bool Add(string key, T value);
        T GetOrAdd(string key, System.Func<T> valueFunc);
        void Remove(string key);
        void Clear();
    }
}
