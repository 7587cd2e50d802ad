/*
 * Typed view over the process-wide HttpRuntime.Cache. Each instance namespaces its entries as
 * prefix + key text + "_" + a per-instance GUID revision. Reset swaps the GUID, so earlier entries
 * become unreachable and are left to expire or be evicted. Two instances never see each other's
 * entries, even with the same prefix.
 */
using System;
using System.Web;
using System.Web.Caching;

namespace jalneLio.Common.Cache
{
  using Cache = System.Web.Caching.Cache;
  public class WebCacheWrapper<TKey, TValue> : IKeyValue<TKey, TValue> where TValue : class
  {
    private readonly string keyPrefix;
    private string revisionKey;
    /// <summary>
    /// The default adapter maps a null key to the empty string and uses ToString otherwise, so key
    /// 5 with prefix "P_" gives "P_5_" followed by the GUID.
    /// </summary>
    private readonly Func<TKey, string> keyAdapter = dataKey => !Equals(dataKey, null) ? dataKey.ToString() : "";

    string GetKey(TKey key)
    {
      return keyPrefix + keyAdapter(key) + "_" + revisionKey;
    }

    public WebCacheWrapper(string prefixKey)
      :this(prefixKey, null)
    {
    }

    protected WebCacheWrapper()
    {
      keyPrefix = GetType() + "_";
      Reset();
    }

    WebCacheWrapper(string prefixKey, Func<TKey, string> keyAdapter)
    {
      keyPrefix = prefixKey ?? string.Empty;
      this.keyAdapter = keyAdapter ?? this.keyAdapter;
      Reset();
    }

    public virtual TValue this[TKey key]
    {
      // The "as" cast yields null both for a missing entry and for an entry of another type.
      get { return HttpRuntime.Cache[GetKey(key)] as TValue; }
      set { Insert(key, value); }
    }
    public virtual void Insert(TKey key, TValue data)
    {
      // With no expiration, the entry stays until it is removed, replaced or evicted by the
      // runtime.
      Insert(key, data, null, null);
    }

    public virtual void Insert(TKey key, TValue data, DateTime? absoluteExpiration, TimeSpan? slidingExpiration, CacheItemPriority cacheItemPriority = CacheItemPriority.Normal)
    {
      var fullKey = GetKey(key);
      HttpRuntime.Cache.Insert(fullKey, data, null, absoluteExpiration ?? Cache.NoAbsoluteExpiration, slidingExpiration ?? Cache.NoSlidingExpiration, cacheItemPriority, null);
    }

    public void Remove(TKey key)
    {
      var fullKey = GetKey(key);
      HttpRuntime.Cache.Remove(fullKey);
    }

    public void Reset()
    {
      revisionKey = Guid.NewGuid().ToString();
    }
  }
}
