/*
 * Keeps cached transactions created on or after the caching start date in step with the database.
 * GetLockScope creates a scope that reads the changed ids once. GetUpdatedEntities then either
 * projects every transaction in the window, as a full update, or fetches only the changed ids,
 * adding null for any id that was not found, as a partial update. GetEntitiesCountInDb counts the
 * same CreatedOn window.
 */
namespace jalneLio.Domain.DALV2
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using JetBrains.Annotations;
	using NHibernate;

	using jalneLio.Common.Domain.DAL;
	using jalneLio.Common.Hibernate;
	using jalneLio.Domain.BO.Transaction;
	using jalneLio.Domain.DAL;

	public class TransactionsCacheConsistencyManager : PartialConsistencyManager<Transaction, CachedTransaction>
	{
		public TransactionsCacheConsistencyManager(int daysToCache, bool verificationEnabled) : base(daysToCache, verificationEnabled)
		{
		}

		protected override CacheWriteLockScope<Transaction, CachedTransaction> GetLockScope(IDisposable lockHandle, DateTimeOffset cachingStartDate, Func<ICollection<Guid>> changedEntitiesIdsProvider) =>
			new TransactionsCacheWriteLockScope(lockHandle, cachingStartDate, changedEntitiesIdsProvider);

		protected override long GetEntitiesCountInDb(ISession session)
		{
			// Filters on the same CreatedOn bound the scope uses, so the count matches a full
			// reload.
			return session.QueryOver<Transaction>().Where(t => t.CreatedOn >= CachingStartDate).RowCount();
		}

		public class TransactionsCacheWriteLockScope : CacheWriteLockScope<Transaction, CachedTransaction>
		{
			/// <summary>
			/// True for a full reload (null ids) or for at least one changed id; false for an empty
			/// set.
			/// </summary>
			public override bool? UpdateRequired => changedEntitiesIds is null || changedEntitiesIds.Count > 0;

			private readonly DateTimeOffset cachingStartDate;
			private readonly ICollection<Guid> changedEntitiesIds;

			private static readonly NHibernate.Criterion.IProjection Projection = DALs.GetCachedEntityProjection(typeof(CachedTransaction));

			public TransactionsCacheWriteLockScope(IDisposable lockHandle, DateTimeOffset cachingStartDate, Func<ICollection<Guid>> changedEntitiesIdsProvider) : base(lockHandle)
			{
				this.cachingStartDate = cachingStartDate;
				// The snapshot is taken here, and later changes to the provider's source are not
				// reflected.
				changedEntitiesIds = changedEntitiesIdsProvider?.Invoke();
			}

			public override (IDictionary<Guid, CachedTransaction> entities, bool updateIsFull) GetUpdatedEntities(IReadonlyRepository<Transaction> repository, ISession session)
			{
				// The window filter also limits the by-id path, so old transactions come back as
				// null entries.
				var query = session.QueryOver<Transaction>().Where(t => t.CreatedOn >= cachingStartDate);

				if (changedEntitiesIds is null)
				{
					// With no id list, the whole window is loaded and keyed by Id.
					return (query.Select(Projection).ListTransformed<Transaction, CachedTransaction>().ToDictionary(t => t.Id), updateIsFull: true);
				}

				var entities = HibernateUtil
				               .GetEntitiesByIds<Transaction, CachedTransaction>(query, session, changedEntitiesIds, t => t.Id, "Id", false, Projection)
				               .ToDictionary(t => t.Id);

				// This guarantees one key per requested id. For example, ids {P, Q} with only P
				// found give {P: row, Q: null}.
				foreach (var id in changedEntitiesIds.Where(i => !entities.ContainsKey(i)))
				{
					entities.Add(id, null);
				}

				return (entities, updateIsFull: false);
			}
		}
	}
}
