/*
 * Tracks cache staleness separately for each company id. Entity saves and deletes are collected
 * per transaction name as (company id, entity id) pairs. On commit they are grouped by company and
 * pushed into that company's UpdatesContext queue, while the base rollback handlers drop them.
 * Each company gets its own context with its own lock, full-update flag and verification flag,
 * created lazily under the shared LockObj. A keyed write lock yields a full-reload scope when a
 * reset is asked or the context needs a full update, and otherwise an id-based scope that drains
 * the queued ids through Read.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Logging;
using jalneLio.Domain.DAL;
using NHibernate;
using NHibernate.Type;
using Brarovo.Framework.Common;

namespace jalneLio.Domain.DALV2;

public class ConsistencyByCompanyIdManager<TBase, TCached>
  : BaseTransactionSubscribedManager<TBase, TCached, (short companyId, Guid entityId)>,
    ICacheByKeyConsistencyManager<TBase, TCached, short>
  where TBase : class, IEntity, ICompanyIdLinkedEntity
  where TCached : CachedEntity<TBase>, ICompanyIdLinkedEntity
{
  /// <summary>
  /// Per-company state: a queue of entity ids to refresh, the flags for full reload and
  /// verification, and a lock of its own named after the cached type and the key.
  /// </summary>
  private class UpdatesContext
  {
    private readonly ConcurrentQueue<Guid> entitiesToUpdate = new();
    /// <summary>
    /// Starts true, so the first write lock taken for a newly seen company rebuilds that company's
    /// slice from scratch.
    /// </summary>
    private volatile bool needFullUpdate = true;
    private volatile bool isVerified;
    public DalCacheLock InnerLock { get; }
    private short Key { get; }

    public bool NeedFullUpdate
    {
      get => needFullUpdate;
      set => needFullUpdate = value;
    }

    public bool UpdateRequired => NeedFullUpdate || !entitiesToUpdate.IsEmpty;
    public int PendingCount => entitiesToUpdate.Count;

    public bool IsVerified
    {
      get => isVerified;
      set => isVerified = value;
    }

    public UpdatesContext(short key)
    {
      Key = key;
      InnerLock = new DalCacheLock($"{typeof(TCached).Name}[{key}]");
    }

    public void Reset()
    {
      // Don't care if not empty, need to reset anyway. Assume there are changes in queue that won't
      // be applied. They will be applied on the next full reload and discarded otherwise.
      // There is no way to rely on the order of notifications between listeners.
      Drain();
      NeedFullUpdate = true;
      IsVerified = false;
    }

    public void Add(IEnumerable<Guid> ids)
    {
      foreach (var id in ids)
      {
        entitiesToUpdate.Enqueue(id);
      }
    }

    /// <summary>
    /// Reading empties the queue, so ids handed to one id-based scope are not handed to the next
    /// one.
    /// </summary>
    public List<Guid> Read()
    {
      return Drain();
    }

    public override string ToString()
    {
      return $"Key:{Key}, Count:{entitiesToUpdate.Count}.";
    }

    /// <summary>
    /// Dequeues until the queue is empty; an id enqueued while draining either lands in this list
    /// or stays for the next read.
    /// </summary>
    private List<Guid> Drain()
    {
      var values = new List<Guid>();
      while (entitiesToUpdate.TryDequeue(out var id))
      {
        values.Add(id);
      }

      return values;
    }
  }

  /// <summary>
  /// Guarded by LockObj: lookups run under its reader lock and inserts under its writer lock, both
  /// in GetContextByKey.
  /// </summary>
  private readonly Dictionary<short, UpdatesContext> contexts = new();

  public ConsistencyByCompanyIdManager(bool verificationEnabled) : base(verificationEnabled)
  {
  }

  /// <summary>
  /// Keyed scopes get their ids from the context's Read delegate instead, so this provider is not
  /// passed to any scope here.
  /// </summary>
  protected override ICollection<Guid> ChangedEntitiesIdsProvider()
  {
    throw new NotImplementedException("This method shouldn't be used with current consistency manager.");
  }

  /// <summary>
  /// Only TBase entities changed inside a named transaction are recorded; the company id travels
  /// with the id so the commit can route it to the right context.
  /// </summary>
  public override void OnSaveOrUpdate(ISession session, object entity, Guid id, object[] currentState,
    object[] previousState, string[] propertyNames, IType[] types)
  {
    if (entity is not TBase subtype)
    {
      return;
    }

    var transactionName = HibernateSessionManager.GetTransactionName();
    if (string.IsNullOrEmpty(transactionName))
    {
      return;
    }

    ChangesByTransaction.AddOrUpdate(transactionName,
      _ => new ConcurrentBag<(short companyId, Guid entityId)> { (subtype.CompanyId, id) },
      (_, bag) =>
      {
        bag.Add((subtype.CompanyId, id));
        return bag;
      });
  }

  /// <summary>
  /// A delete is recorded exactly like a save, as a pair for the company's next id-based refresh.
  /// </summary>
  public override void OnDelete(ISession session, object entity, Guid id)
  {
    if (entity is not TBase subtype)
    {
      return;
    }

    var transactionName = HibernateSessionManager.GetTransactionName();
    if (string.IsNullOrEmpty(transactionName))
    {
      return;
    }

    ChangesByTransaction.AddOrUpdate(transactionName,
      _ => new ConcurrentBag<(short companyId, Guid entityId)> { (subtype.CompanyId, id) },
      (_, bag) =>
      {
        bag.Add((subtype.CompanyId, id));
        return bag;
      });
  }

  /// <summary>
  /// Queues one id for the company, creating its context if this key was not seen before.
  /// </summary>
  public void RefreshValue(short key, Guid id)
  {
    GetContextByKey(key).Add(new[] { id });
  }

  /// <summary>
  /// Left empty: an id without a company id can't be routed to a context, so refreshes go through
  /// RefreshValue(short, Guid).
  /// </summary>
  public override void RefreshValue(Guid key)
  {
  }

  protected override void AfterCommit(ISession session, string transactionName)
  {
    // Note: safe to remove here because of inner ensure that sibling changes are isolated
    // with this concurrent dictionary key (it can't garbage collect a value that is added after getting a key).
    if (!ChangesByTransaction.TryGetValue(transactionName, out var changes) || changes.IsEmpty)
    {
      // An empty bag still has its key removed, so finished transaction names don't linger in the
      // dictionary.
      ChangesByTransaction.TryRemove(transactionName, out _);
      return;
    }

    // Groups the pairs by company, e.g. (5,a),(5,b),(7,c) become {5:[a,b], 7:[c]}, so each context
    // receives one Add call.
    var dictionary = new Dictionary<short, List<Guid>>();

    // Group by list (same key) to just iterate changes list once (nice for convoy effect)
    foreach (var (key, id) in changes)
    {
      dictionary.AddOrModify(key,
        () => new List<Guid>(1) { id },
        list =>
        {
          list.Add(id);
        });
    }

    // Add grouped changes to each entity's update list
    foreach (var pair in dictionary)
    {
      GetContextByKey(pair.Key).Add(pair.Value);
    }

    // Remove the grouped values. From this moment subsequent reads should perform an update
    ChangesByTransaction.TryRemove(transactionName, out _);
  }

  public bool IsUpdateRequired(short key)
  {
    return GetContextByKey(key).UpdateRequired;
  }

  public CacheReadLockScope GetReadLock(short key)
  {
    return new CacheReadLockScope(GetInnerLockByKey(key));
  }

  public CacheReadLockScope GetUpgradableReadLock(short key)
  {
    return new CacheReadLockScope(GetInnerLockByKey(key), true, RuntimeSettings.Instance.LogCacheLocksTime,
      CachedTypeName);
  }

  public Task<CacheReadLockScope> GetReadLockAsync(short key)
  {
    return CacheReadLockScope.CreateAsync(GetInnerLockByKey(key));
  }

  public Task<CacheReadLockScope> GetUpgradableReadLockAsync(short key)
  {
    return CacheReadLockScope.CreateAsync(GetInnerLockByKey(key), true, RuntimeSettings.Instance.LogCacheLocksTime,
      CachedTypeName);
  }

  /// <summary>
  /// Takes only this company's InnerLock, so writers for different companies don't block each
  /// other.
  /// </summary>
  public CacheWriteLockScope<TBase, TCached> GetWriteLock(short key, bool forReset = false)
  {
    var context = GetContextByKey(key);

    var innerCacheLock = context.InnerLock;
    // Disposed in the catch, so a throw after the lock is taken, such as during logging, still
    // releases it.
    IDisposable handle = null;
    try
    {
      var logEnabled = RuntimeSettings.Instance.LogCacheLocksTime;
      var startTimeTicks = logEnabled ? SystemTime.UtcNow.Ticks : 0;
      Logger ??= logEnabled ? DaldeZaLogManager.GetLogger(GetType(), "DALsCache") : null;
      Logger?.Debug($"{CachedTypeName} DAL: Start getting write lock by key {key}.");
      handle = innerCacheLock.WriterLock();
      if (logEnabled)
      {
        var obtainedTime = TimeSpanUtils.GetTimePassedInMilliseconds(startTimeTicks, SystemTime.UtcNow.Ticks);
        Logger.Debug(LogExecutionTimeTemplate, $"{CachedTypeName} DAL: Write lock obtained in {obtainedTime} ms.",
          obtainedTime);
      }

      if (forReset)
      {
        // The flag stays true after the reset scope, so the next write lock also takes the
        // full-reload branch and only then clears it.
        context.NeedFullUpdate = true;
        return new CacheWriteLockScopeByCompanyId<TBase, TCached>(key, handle, logEnabled, startTimeTicks);
      }

      if (context.NeedFullUpdate)
      {
        context.NeedFullUpdate = false;
        return new CacheWriteLockScopeByCompanyId<TBase, TCached>(key, handle, logEnabled, startTimeTicks);
      }

      // context.Read is passed as a delegate, so the queue is drained when the scope calls it, not
      // when the lock is taken.
      return new IdBasedCacheWriteLockScopeByCompanyId<TBase, TCached>(key, handle, context.Read, logEnabled,
        startTimeTicks);
    }
    catch (Exception)
    {
      handle?.Dispose();
      throw;
    }
  }

  /// <summary>
  /// Copies the contexts under the shared reader lock, then resets each under its own writer lock,
  /// so the shared lock isn't held while waiting on per-company writers. Contexts created after the
  /// copy already start with NeedFullUpdate set.
  /// </summary>
  public void ResetAll()
  {
    List<UpdatesContext> allContexts;
    using (LockObj.ReaderLock())
    {
      allContexts = contexts.Values.ToList();
    }

    foreach (var context in allContexts)
    {
      using (context.InnerLock.WriterLock())
      {
        context.Reset();
      }
    }
  }

  public void Reset(short key)
  {
    GetContextByKey(key).Reset();
  }

  public bool IsVerifiedByKey(short key)
  {
    return GetContextByKey(key).IsVerified;
  }

  /// <summary>
  /// Example: 100 rows in the database for the company, 95 cached, 3 ids in open transaction bags
  /// and 2 queued: 95 + 5 &gt;= 100, so the context is verified; with 94 cached the sum is 99 &lt;
  /// 100 and a full update is flagged.
  /// </summary>
  public VerificationResult Verify(NHibernate.ISession session, short key, long cacheSize)
  {
    var entitiesCountInDb = GetEntitiesCountInDb(session, key);

    var inFlightEntityIdsCount = CountInFlightChanges(key);
    var allEntitiesInCacheCount = inFlightEntityIdsCount + GetContextByKey(key).PendingCount;

    if (cacheSize + allEntitiesInCacheCount >= entitiesCountInDb)
    {
      GetContextByKey(key).IsVerified = true;
      return new VerificationResult(true, entitiesCountInDb, allEntitiesInCacheCount);
    }

    GetContextByKey(key).NeedFullUpdate = true;
    return new VerificationResult(false, entitiesCountInDb, allEntitiesInCacheCount);
  }

  /// <summary>
  /// Walks the bags of every open transaction; an entity changed twice counts twice.
  /// </summary>
  private int CountInFlightChanges(short key)
  {
    var count = 0;
    foreach (var bag in ChangesByTransaction.Values)
    {
      foreach (var change in bag)
      {
        if (change.companyId == key)
        {
          count++;
        }
      }
    }

    return count;
  }

  /// <summary>
  /// Counts only rows linked to this company, unlike the base count over the whole table.
  /// </summary>
  private static long GetEntitiesCountInDb(NHibernate.ISession session, short key)
  {
    return session.QueryOver<TBase>().FilterByLinkedCompanyId<TBase, TBase>(key).RowCount();
  }

  private DalCacheLock GetInnerLockByKey(short key)
  {
    return GetContextByKey(key).InnerLock;
  }

  /// <summary>
  /// Fast path under the reader lock; on a miss the writer lock is taken and the key rechecked,
  /// since another thread may have added it between the two locks.
  /// </summary>
  private UpdatesContext GetContextByKey(short key)
  {
    using (LockObj.ReaderLock())
    {
      if (contexts.TryGetValue(key, out var context))
      {
        return context;
      }
    }

    using (LockObj.WriterLock())
    {
      if (contexts.TryGetValue(key, out var context))
      {
        return context;
      }

      context = new UpdatesContext(key);
      contexts[key] = context;
      return context;
    }
  }
}
