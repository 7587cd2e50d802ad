using System;
using System.Collections.Generic;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.DALV2;

public abstract class PartialConsistencyManager<TBase, TCached> : TransactionSubscribedManager<TBase, TCached>,
  IPartialConsistencyManager<TBase, TCached>
  where TBase : class, IEntity
  where TCached : CachedEntity<TBase>
{
  private readonly int daysToCache;

  public DateTimeOffset CachingStartDate { get; private set; }

  protected PartialConsistencyManager(int daysToCache, bool isVerificationEnabled) : base(isVerificationEnabled)
  {
    this.daysToCache = daysToCache;
    ResetDate();
  }

  /// <summary>
  /// The start date is recomputed on every write lock, so the cached window moves forward as days
  /// pass.
  /// </summary>
  public override CacheWriteLockScope<TBase, TCached> GetWriteLock(bool forReset = false)
  {
    IDisposable handle = null;
    try
    {
      handle = LockObj.WriterLock();
      ResetDate();
      // This means we have to forcibly reread the whole dataset.
      if (forReset)
      {
        NeedFullUpdate = true;
        // A null provider asks the scope for a full reload from CachingStartDate.
        return GetLockScope(handle, CachingStartDate, null);
      }

      // Reread full state from db if an update was requested or we have changed something in db.
      if (NeedFullUpdate)
      {
        NeedFullUpdate = false;
        return GetLockScope(handle, CachingStartDate, null);
      }

      // If an update wasn't requested, dependants just try to read the data from the existing cache.
      return GetLockScope(handle, CachingStartDate, ChangedEntitiesIdsProvider);
    }
    catch (Exception)
    {
      handle?.Dispose();
      throw;
    }
  }

  public void ResetDate()
  {
    // Example: with daysToCache 30, the window starts at midnight 30 days before today.
    var date = SystemTime.NowOffset.Date.AddDays(-daysToCache);
    if (date == CachingStartDate) return;
    CachingStartDate = date;
    NeedFullUpdate = true;
  }

  protected abstract CacheWriteLockScope<TBase, TCached> GetLockScope(IDisposable lockHandle,
    DateTimeOffset cachingStartDate, Func<ICollection<Guid>> changedEntitiesIdsProvider);
}
