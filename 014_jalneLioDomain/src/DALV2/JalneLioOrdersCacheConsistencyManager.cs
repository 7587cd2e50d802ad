/*
 * Maintains a cache of orders whose CloseTime is on or after the caching start date. The order's
 * window is based on CloseTime, not on a creation time. The manager builds a lock scope that takes
 * a snapshot of changed ids. The scope then loads either all windowed orders, flagged full, or
 * only those ids, flagged partial, with a null entry for each id not found.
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
	using jalneLio.Domain.BO.JalneLioOperations;
	using jalneLio.Domain.DAL;

	public class JalneLioOrdersCacheConsistencyManager : PartialConsistencyManager<JalneLioOrder, CachedJalneLioOrder>
	{
		public JalneLioOrdersCacheConsistencyManager(int daysToCache, bool verificationEnabled) : base(daysToCache, verificationEnabled)
		{
		}

		protected override CacheWriteLockScope<JalneLioOrder, CachedJalneLioOrder> GetLockScope(IDisposable lockHandle, DateTimeOffset cachingStartDate, Func<ICollection<Guid>> changedEntitiesIdsProvider) =>
			new JalneLioOrdersCacheWriteLockScope(lockHandle, cachingStartDate, changedEntitiesIdsProvider);

		protected override long GetEntitiesCountInDb(ISession session)
		{
			// Counts orders by CloseTime, the same column the scope filters on.
			return session.QueryOver<JalneLioOrder>().Where(t => t.CloseTime >= CachingStartDate).RowCount();
		}

		public class JalneLioOrdersCacheWriteLockScope : CacheWriteLockScope<JalneLioOrder, CachedJalneLioOrder>
		{
			/// <summary>
			/// An empty id collection yields false. A null collection or any ids yield true.
			/// </summary>
			public override bool? UpdateRequired => changedEntitiesIds is null || changedEntitiesIds.Count > 0;

			private readonly DateTimeOffset cachingStartDate;
			private readonly ICollection<Guid> changedEntitiesIds;

			private static readonly NHibernate.Criterion.IProjection Projection = DALs.GetCachedEntityProjection(typeof(CachedJalneLioOrder));

			public JalneLioOrdersCacheWriteLockScope(IDisposable lockHandle, DateTimeOffset cachingStartDate, Func<ICollection<Guid>> changedEntitiesIdsProvider) : base(lockHandle)
			{
				this.cachingStartDate = cachingStartDate;
				// Invoked once at construction. A null provider means no id list and a full
				// reload.
				changedEntitiesIds = changedEntitiesIdsProvider?.Invoke();
			}

			public override (IDictionary<Guid, CachedJalneLioOrder> entities, bool updateIsFull) GetUpdatedEntities(IReadonlyRepository<JalneLioOrder> repository, ISession session)
			{
				// An order closed before cachingStartDate is excluded here, even if its id is in
				// the changed set.
				var query = session.QueryOver<JalneLioOrder>().Where(t => t.CloseTime >= cachingStartDate);

				if (changedEntitiesIds is null)
				{
					// Full path: project every windowed order and key it by Id, which throws on a
					// duplicate Id.
					return (query.Select(Projection).ListTransformed<JalneLioOrder, CachedJalneLioOrder>().ToDictionary(t => t.Id), updateIsFull: true);
				}

				var entities = HibernateUtil
							   .GetEntitiesByIds<JalneLioOrder, CachedJalneLioOrder>(query, session, changedEntitiesIds, t => t.Id, "Id", false, Projection)
							   .ToDictionary(t => t.Id);

				// For example, changed ids {X, Y} where only X is in the window give {X: order, Y:
				// null}.
				foreach (var id in changedEntitiesIds.Where(i => !entities.ContainsKey(i)))
				{
					entities.Add(id, null);
				}

				// updateIsFull false signals that only the returned keys are affected.
				return (entities, updateIsFull: false);
			}
		}
	}
}
