/*
 * Synchronises the cached copy of guest-category change transactions whose CreatedOn falls inside
 * the caching window. GetLockScope wraps the lock handle in a scope that captures the changed ids
 * at construction. Its GetUpdatedEntities returns either every row in the window, flagged full, or
 * just the changed ids, flagged partial, with a null value for ids that are no longer found. The
 * row count uses the same window.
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
	using jalneLio.Domain.BO.GuestCategory;
	using jalneLio.Domain.DAL;

	public class ChangeCategoryTransactionsCacheConsistencyManager : PartialConsistencyManager<ChangeGuestCategoryTransaction, CachedChangeGuestCategoryTransaction>
	{
		private class ChangeCategoryTransactionsCacheWriteLockScope : CacheWriteLockScope<ChangeGuestCategoryTransaction, CachedChangeGuestCategoryTransaction>
		{
			/// <summary>
			/// Returns false only when a non-null but empty id set was supplied.
			/// </summary>
			public override bool? UpdateRequired => changedEntitiesIds is null || changedEntitiesIds.Count > 0;

			private readonly DateTimeOffset cachingStartDate;
			private readonly ICollection<Guid> changedEntitiesIds;

			/// <summary>
			/// A static field, so the projection is computed once and reused across scopes.
			/// </summary>
			private static readonly NHibernate.Criterion.IProjection Projection = DALs.GetCachedEntityProjection(typeof(CachedChangeGuestCategoryTransaction));


			public ChangeCategoryTransactionsCacheWriteLockScope(IDisposable lockHandle, DateTimeOffset cachingStartDate, Func<ICollection<Guid>> changedEntitiesIdsProvider)
				: base(lockHandle)
			{
				this.cachingStartDate = cachingStartDate;
				// The ids are fetched eagerly. With a null provider the scope treats the update as
				// full.
				changedEntitiesIds = changedEntitiesIdsProvider?.Invoke();
			}

			public override (IDictionary<Guid, CachedChangeGuestCategoryTransaction> entities, bool updateIsFull) GetUpdatedEntities(IReadonlyRepository<ChangeGuestCategoryTransaction> repository, ISession session)
			{
				// The window filter applies to both branches. A changed id whose row is older than
				// cachingStartDate is therefore not returned.
				var query = session.QueryOver<ChangeGuestCategoryTransaction>().Where(t => t.CreatedOn >= cachingStartDate);

				if (changedEntitiesIds is null)
				{
					// No id list, so all rows in the window are projected and keyed by Id.
					return (query.Select(Projection).ListTransformed<ChangeGuestCategoryTransaction, CachedChangeGuestCategoryTransaction>().ToDictionary(t => t.Id), updateIsFull: true);
				}

				var entities = HibernateUtil
					.GetEntitiesByIds<ChangeGuestCategoryTransaction, CachedChangeGuestCategoryTransaction>(query, session, changedEntitiesIds, t => t.Id, "Id", false, Projection)
					.ToDictionary(t => t.Id);

				// Ids the query did not return are added with null, so the result has one key per
				// requested id.
				foreach (var id in changedEntitiesIds.Where(i => !entities.ContainsKey(i)))
				{
					entities.Add(id, null);
				}

				return (entities, updateIsFull: false);
			}
		}

		public ChangeCategoryTransactionsCacheConsistencyManager(int daysToCache, bool verificationEnabled) : base(daysToCache, verificationEnabled)
		{
		}

		protected override CacheWriteLockScope<ChangeGuestCategoryTransaction, CachedChangeGuestCategoryTransaction> GetLockScope(IDisposable lockHandle, DateTimeOffset cachingStartDate, Func<ICollection<Guid>> changedEntitiesIdsProvider) 
			=> new ChangeCategoryTransactionsCacheWriteLockScope(lockHandle, cachingStartDate, changedEntitiesIdsProvider);

		/// <summary>
		/// Counts rows with CreatedOn at or after CachingStartDate, matching the scope's filter.
		/// </summary>
		protected override long GetEntitiesCountInDb(ISession session) =>
			session.QueryOver<ChangeGuestCategoryTransaction>()
			       .Where(t => t.CreatedOn >= this.CachingStartDate)
			       .RowCount();
	}
}
