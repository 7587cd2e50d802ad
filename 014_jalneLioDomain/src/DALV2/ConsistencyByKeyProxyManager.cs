/*
 * Presents one key of a keyed consistency manager as a single-cache ICacheConsistencyManager,
 * forwarding each call together with the fixed key. Locks, update checks, resets, verification and
 * refreshes all act on that key's context only.
 */
using System;
using System.Threading.Tasks;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Hibernate.DAL;

namespace jalneLio.Domain.DALV2;

public class ConsistencyByKeyProxyManager<TBase, TCached, TKey> : ICacheConsistencyManager<TBase, TCached>
  where TBase : class, IEntity where TCached : CachedEntity<TBase>
{
  private readonly TKey key;
  private readonly ICacheByKeyConsistencyManager<TBase, TCached, TKey> consistencyManager;

  public ConsistencyByKeyProxyManager(TKey key,
    ICacheByKeyConsistencyManager<TBase, TCached, TKey> consistencyManager)
  {
    this.key = key;
    this.consistencyManager = consistencyManager;
    // The key's text becomes CacheKey, which tells per-key caches apart, while CacheId stays
    // Guid.Empty for every instance.
    CacheKey = key.ToString();
  }

  public bool UpdateRequired => consistencyManager.IsUpdateRequired(key);
  public Guid CacheId => Guid.Empty;
  public string CacheKey { get; }

  public CacheReadLockScope GetReadLock()
  {
    return consistencyManager.GetReadLock(key);
  }

  public CacheReadLockScope GetUpgradableReadLock()
  {
    return consistencyManager.GetUpgradableReadLock(key);
  }

  public Task<CacheReadLockScope> GetReadLockAsync()
  {
    return consistencyManager.GetReadLockAsync(key);
  }

  public Task<CacheReadLockScope> GetUpgradableReadLockAsync()
  {
    return consistencyManager.GetUpgradableReadLockAsync(key);
  }

  public CacheWriteLockScope<TBase, TCached> GetWriteLock(bool forReset = false)
  {
    return consistencyManager.GetWriteLock(key, forReset);
  }

  public void Reset()
  {
    consistencyManager.Reset(key);
  }

  public bool IsVerified => consistencyManager.IsVerifiedByKey(key);

  public VerificationResult Verify(NHibernate.ISession session, long cacheSize)
  {
    return consistencyManager.Verify(session, key, cacheSize);
  }

  /// <summary>
  /// The stored key routes the id to that key's queue on the wrapped manager.
  /// </summary>
  public void RefreshValue(Guid entityId)
  {
    consistencyManager.RefreshValue(key, entityId);
  }
}
