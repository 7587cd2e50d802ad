/*
 * Read-through cache over WebCacheWrapper. On a miss the getter calls the subclass's Retrieve, and
 * it stores a non-null result that passes CacheCondition with sliding expiration and
 * CacheItemPriority. Null results are never stored, so Retrieve runs again on every get of such a
 * key.
 */
using System;
using System.Web.Caching;

namespace jalneLio.Common.Cache
{
  using Cache = System.Web.Caching.Cache;
  // ReSharper disable once InheritdocConsiderUsage
  public abstract class RememberOnGetCache<TKey, TValue> : WebCacheWrapper<TKey, TValue>
    where TValue : class
  {
    protected abstract TValue Retrieve(TKey key);

    protected virtual CacheItemPriority CacheItemPriority  { get { return CacheItemPriority.Normal; } }

    protected abstract TimeSpan SlidingExpiration { get; }

    protected virtual bool CacheCondition(TValue value)
    {
      return true;
    }

    public override TValue this[TKey key]
    {
      get
      {
        var result = base[key];
        if (Equals(result, null))
        {
          result = Retrieve(key);
          if (result != null && CacheCondition(result))
            Insert(key, result, Cache.NoAbsoluteExpiration, SlidingExpiration, CacheItemPriority);
        }
        return result;
      }
      set
      {
        Insert(key, value, Cache.NoAbsoluteExpiration, SlidingExpiration , CacheItemPriority);
      }
    }
  }
}
