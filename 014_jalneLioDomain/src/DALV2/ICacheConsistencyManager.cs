using System;
using System.Threading.Tasks;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.DALV2
{
	/// <summary>
	/// Keeps one DAL cache in step with the database: hands out its read and write locks, tells
	/// whether a reload is pending and checks the cache size against the table.
	/// </summary>
	public interface ICacheConsistencyManager<TBase, TCached>
		where TBase : class, IEntity
		where TCached : CachedEntity<TBase>
	{
		bool UpdateRequired { get; }

		Guid CacheId { get; }

		string CacheKey { get; }

		bool IsVerified { get; }

		CacheReadLockScope GetReadLock();

		CacheReadLockScope GetUpgradableReadLock();

		Task<CacheReadLockScope> GetReadLockAsync();

		Task<CacheReadLockScope> GetUpgradableReadLockAsync();

		CacheWriteLockScope<TBase, TCached> GetWriteLock(bool forReset = false);

		void Reset();

		VerificationResult Verify(NHibernate.ISession session, long cacheSize);

		void RefreshValue(Guid entityId);
	}
}
