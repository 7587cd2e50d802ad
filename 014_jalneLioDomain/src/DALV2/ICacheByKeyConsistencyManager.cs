using System;
using System.Threading.Tasks;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.DALV2
{
	/// <summary>
	/// A consistency manager that keeps a separate state (locks, pending changes, verification) per
	/// key, such as a company id.
	/// </summary>
	public interface ICacheByKeyConsistencyManager<TBase, TCached, TKey>
		where TBase : class, IEntity
		where TCached : CachedEntity<TBase>
	{
		bool IsUpdateRequired(TKey key);

		CacheReadLockScope GetReadLock(TKey key);

		CacheReadLockScope GetUpgradableReadLock(TKey key);

		Task<CacheReadLockScope> GetReadLockAsync(TKey key);

		Task<CacheReadLockScope> GetUpgradableReadLockAsync(TKey key);

		CacheWriteLockScope<TBase, TCached> GetWriteLock(TKey key, bool forReset = false);

		void Reset(TKey key);

		void ResetAll();

		bool IsVerifiedByKey(TKey key);

		VerificationResult Verify(NHibernate.ISession session, TKey key, long cacheSize);

		void RefreshValue(TKey key, Guid entityId);
	}
}
