#nullable enable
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
using Brarovo.Framework.Common;
using IDisposable = System.IDisposable;

namespace jalneLio.Domain.DALV2;

/// <summary>
/// Collects changed keys per transaction and moves them to the pending set on commit; a full reload
/// is requested on reset, on a failed verification, and initially.
/// </summary>
public abstract class BaseTransactionSubscribedManager<TBase, TCached, TStoredKey> : EmptySessionNotificationListener,
  ICacheConsistencyManager<TBase, TCached>, ITransactionNotificationListener
  where TBase : class, IEntity
  where TCached : CachedEntity<TBase>
{
  protected readonly string CachedTypeName = typeof(TCached).Name;
  protected readonly DalCacheLock LockObj = new(typeof(TCached).Name);
  /// <summary>
  /// Keyed by transaction name; entries are removed on commit, rollback, or when merged into the
  /// outer transaction.
  /// </summary>
  protected readonly ConcurrentDictionary<string, ConcurrentBag<TStoredKey>> ChangesByTransaction = new();

  // The source of truth for what needs to update next. Checked at write-lock scope entry.
  protected volatile ConcurrentBag<TStoredKey> EntitiesToUpdate = new();

  /// <summary>
  /// Starts true so the first write lock always performs a full load.
  /// </summary>
  private bool needFullUpdate = true;
  private bool isVerified;

  private readonly bool isVerificationEnabled;

  protected ILog? Logger;

  protected const string LogExecutionTimeTemplate = "{message} {executionTime}";

  protected bool NeedFullUpdate
  {
    get => needFullUpdate;
    set
    {
      // Every request for a full reload also issues a new CacheId, so readers holding the old id
      // can tell the cache was rebuilt.
      needFullUpdate = value;
      if (value)
      {
        ResetCacheId();
      }
    }
  }

  /// <summary>
  /// With verification disabled the cache always counts as verified.
  /// </summary>
  public bool IsVerified => !isVerificationEnabled || isVerified;
  public bool UpdateRequired => NeedFullUpdate || !EntitiesToUpdate.IsEmpty;
  public Guid CacheId { get; private set; } = Guid.NewGuid();

  public string? CacheKey => null;

  protected BaseTransactionSubscribedManager(bool verificationEnabled)
  {
    isVerificationEnabled = verificationEnabled;
  }

  protected abstract ICollection<Guid> ChangedEntitiesIdsProvider();

  protected void ResetCacheId()
  {
    CacheId = Guid.NewGuid();
  }

  public virtual CacheWriteLockScope<TBase, TCached> GetWriteLock(bool forReset = false)
  {
    IDisposable? handle = null;
    try
    {
      var logEnabled = RuntimeSettings.Instance.LogCacheLocksTime;
      var startTimeTicks = logEnabled ? SystemTime.UtcNow.Ticks : 0;
      Logger ??= logEnabled ? DaldeZaLogManager.GetLogger(GetType(), "DALsCache") : null;
      Logger?.Debug(CachedTypeName + " DAL: Start getting write lock.");
      // Anything that fails after the lock is taken falls into the catch, which releases the
      // handle before rethrowing.
      handle = LockObj.WriterLock();
      if (logEnabled)
      {
        var obtainedTime = TimeSpanUtils.GetTimePassedInMilliseconds(startTimeTicks, SystemTime.UtcNow.Ticks);
        Logger!.Debug(LogExecutionTimeTemplate, $"{CachedTypeName} DAL: Write lock obtained in {obtainedTime} ms.",
          obtainedTime);
      }

      if (forReset)
      {
        // The reset flag stays set, so the next non-reset write lock will still reload everything.
        NeedFullUpdate = true;
        return new CacheWriteLockScope<TBase, TCached>(handle, logEnabled, startTimeTicks);
      }

      // Reread full state from db if an update was requested or we have changed something in db.
      if (NeedFullUpdate)
      {
        NeedFullUpdate = false;
        // Don't care if not empty, need to reset anyway. Assume there are changes in queue that won't
        // be applied. They will be applied on the next full reload and discarded otherwise.
        // There is no way to rely on the order of notifications between listeners.
        EntitiesToUpdate = new ConcurrentBag<TStoredKey>();
        return new CacheWriteLockScope<TBase, TCached>(handle, logEnabled, startTimeTicks);
      }

      // Incremental path: the scope pulls changed ids through ChangedEntitiesIdsProvider instead
      // of reloading.
      return new IdBasedCacheWriteLockScope<TBase, TCached>(handle, ChangedEntitiesIdsProvider, logEnabled,
        startTimeTicks);
    }
    catch (Exception)
    {
      handle?.Dispose();
      throw;
    }
  }

  /// <summary>
  /// Non-upgradable reader lock returned from the scope. Note:
  /// dispose it explicitly without awaiting to create a fair lock.
  /// This ensures that the list of dependent caches won't be
  /// updated under inner scope currently executed by async call to GetCached.
  /// </summary>
  /// <returns>Non-upgradable reader lock.</returns>
  public CacheReadLockScope GetReadLock()
  {
    return new CacheReadLockScope(LockObj);
  }

  /// <summary>
  /// Upgradable reader lock returned from the scope. Note:
  /// dispose it explicitly without awaiting to create a fair lock.
  /// This ensures that the list of dependent caches won't be
  /// updated under inner scope currently executed by async call to GetCached.
  /// </summary>
  /// <returns>Upgradable reader lock.</returns>
  public CacheReadLockScope GetUpgradableReadLock()
  {
    return new CacheReadLockScope(LockObj, true, RuntimeSettings.Instance.LogCacheLocksTime, CachedTypeName);
  }

  /// <summary>
  /// Non-upgradable reader lock returned from the scope.
  /// This ensures that the list of dependent caches won't be
  /// updated under inner scope currently executed by async call to GetCached.
  /// </summary>
  /// <returns>Non-upgradable reader lock.</returns>
  public Task<CacheReadLockScope> GetReadLockAsync()
  {
    return CacheReadLockScope.CreateAsync(LockObj);
  }

  /// <summary>
  /// Upgradable reader lock returned from the scope.
  /// This ensures that the list of dependent caches won't be
  /// updated under inner scope currently executed by async call to GetCached.
  /// </summary>
  /// <returns>Upgradable reader lock.</returns>
  public Task<CacheReadLockScope> GetUpgradableReadLockAsync()
  {
    return CacheReadLockScope.CreateAsync(LockObj, true, RuntimeSettings.Instance.LogCacheLocksTime, CachedTypeName);
  }

  public void Reset()
  {
    NeedFullUpdate = true;
    isVerified = false;
  }

  protected virtual long GetEntitiesCountInDb(NHibernate.ISession session)
  {
    return session.QueryOver<TBase>().RowCount();
  }

  public VerificationResult Verify(NHibernate.ISession session, long cacheSize)
  {
    var entitiesCountInDb = GetEntitiesCountInDb(session);
    // Pending ids are added because those rows may already be in the database but not yet in the
    // cache.
    var allEntitiesInCacheCount = EntitiesToUpdate.Count;

    // Example: cache 98, pending 2, db 100 gives verified; cache 97, pending 2 gives a full
    // reload. A larger cache still passes.
    if (cacheSize + allEntitiesInCacheCount >= entitiesCountInDb)
    {
      isVerified = true;
      return new VerificationResult(true, entitiesCountInDb, allEntitiesInCacheCount);
    }
    else
    {
      NeedFullUpdate = true;
      return new VerificationResult(false, entitiesCountInDb, allEntitiesInCacheCount);
    }
  }

  public void AfterMainCommit(NHibernate.ISession session, TransactionContext context)
  {
    AfterCommit(session, context.MainTransactionName);
  }

  /// <summary>
  /// Changes of a rolled-back transaction are dropped without reaching the pending set.
  /// </summary>
  public void AfterMainRollback(NHibernate.ISession session, TransactionContext context)
  {
    ChangesByTransaction.TryRemove(context.MainTransactionName, out _);
  }

  void ITransactionNotificationListener.AfterCommit(NHibernate.ISession session, string transactionName) => AfterCommit(session, transactionName);

  void ITransactionNotificationListener.AfterRollback(NHibernate.ISession session, string transactionName) => ChangesByTransaction.TryRemove(transactionName, out _);

  public void AfterInternalCommit(NHibernate.ISession session, TransactionContext context)
  {
    // Merge the inner bag into the outer one. On remove failure events were likely cleared due to a full reset request.
    // In this case just skip the merge.
    if (!ChangesByTransaction.TryRemove(context.CurrentTransactionName, out var innerChanges) ||
        innerChanges.IsEmpty)
    {
      return;
    }

    // Inner changes join the outer transaction's bag and become visible only when the outer
    // transaction commits.
    ChangesByTransaction.AddOrUpdate(context.ExternalTransactionName, _ => innerChanges,
      (_, bag) =>
      {
        foreach (var change in innerChanges)
        {
          bag.Add(change);
        }

        return bag;
      });
  }

  public void AfterInternalRollback(NHibernate.ISession session, TransactionContext context)
  {
    ChangesByTransaction.TryRemove(context.CurrentTransactionName, out _);
  }

  public abstract void RefreshValue(Guid key);
  protected abstract void AfterCommit(NHibernate.ISession session, string transactionName);
}
