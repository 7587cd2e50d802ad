/*
 * Keeps a cache of certificate transactions created since the caching start date in step with the
 * database. For each update the manager gives its base a write lock scope. The scope reads the
 * changed ids once when it is built, then either reloads every row in the window as projected
 * cached objects or loads only the changed ids. GetEntitiesCountInDb counts the same CreatedOn
 * window, so the count and the loaded rows cover the same set.
 */
namespace jalneLio.Domain.DALV2
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using NHibernate;
	using NHibernate.Criterion;

	using jalneLio.Common.Domain.DAL;
	using jalneLio.Common.Hibernate;
	using jalneLio.Domain.BO.Certificate;
	using jalneLio.Domain.BO.CertificateTransaction;
	using jalneLio.Domain.DAL;

	public class CertificateTransactionsCacheConsistencyManager : PartialConsistencyManager<CertificateTransaction, CachedCertificateTransaction>
	{
		private class CertificateTransactionsCacheWriteLockScope : CacheWriteLockScope<CertificateTransaction, CachedCertificateTransaction>
		{
			/// <summary>
			/// A null id set means a full reload and returns true. An empty set means nothing
			/// changed and returns false. Any non-empty set returns true.
			/// </summary>
			public override bool? UpdateRequired => this.changedEntitiesIds is null || this.changedEntitiesIds.Count > 0;

			private readonly DateTimeOffset cachingStartDate;
			private readonly ICollection<Guid> changedEntitiesIds;

			/// <summary>
			/// Built once per type and shared by every scope instance; it maps the query rows onto
			/// CachedCertificateTransaction.
			/// </summary>
			private static readonly IProjection Projection = DALs.GetCachedEntityProjection(typeof(CachedCertificateTransaction));


			public CertificateTransactionsCacheWriteLockScope(IDisposable lockHandle, DateTimeOffset cachingStartDate, Func<ICollection<Guid>> changedEntitiesIdsProvider) : base(lockHandle)
			{
				this.cachingStartDate = cachingStartDate;
				// The provider runs only here, so ids that change after the scope is built are not
				// seen. A null provider leaves the ids null and forces a full reload.
				this.changedEntitiesIds = changedEntitiesIdsProvider?.Invoke();
			}

			public override (IDictionary<Guid, CachedCertificateTransaction> entities, bool updateIsFull) GetUpdatedEntities(IReadonlyRepository<CertificateTransaction> repository,
			                                                                                                                ISession session)
			{
				// Only the alias target for the left join. The left join keeps transactions that
				// have no certificate.
				Certificate certificate = null;
				var query = session.QueryOver<CertificateTransaction>()
				                   .Left.JoinAlias(t => t.Certificate, () => certificate)
				                   .Where(t => t.CreatedOn >= this.cachingStartDate);

				if (this.changedEntitiesIds is null)
				{
					// Full reload of the whole window. ToDictionary throws if two rows share an
					// Id.
					return (query.Select(Projection).ListTransformed<CertificateTransaction, CachedCertificateTransaction>().ToDictionary(t => t.Id), updateIsFull: true);
				}

				var entities = HibernateUtil
							  .GetEntitiesByIds<CertificateTransaction, CachedCertificateTransaction>(query, session, this.changedEntitiesIds, t => t.Id, "Id", true,
							                                                                          Projection)
							  .ToDictionary(t => t.Id);

				// Every requested id ends up as a key. For example, ids {A, B, C} with rows found
				// for A and C give {A: row, C: row, B: null}.
				foreach (var id in this.changedEntitiesIds.Where(i => !entities.ContainsKey(i)))
				{
					entities.Add(id, null);
				}

				// The false flag marks the dictionary as covering only the changed ids.
				return (entities, updateIsFull: false);
			}
		}


		public CertificateTransactionsCacheConsistencyManager(int daysToCache, bool verificationEnabled) : base(daysToCache, verificationEnabled)
		{
		}

		protected override CacheWriteLockScope<CertificateTransaction, CachedCertificateTransaction> GetLockScope(
			IDisposable lockHandle,
			DateTimeOffset cachingStartDate,
			Func<ICollection<Guid>> changedEntitiesIdsProvider) => new CertificateTransactionsCacheWriteLockScope(lockHandle, cachingStartDate, changedEntitiesIdsProvider);

		protected override long GetEntitiesCountInDb(ISession session)
		{
			// Uses the manager's CachingStartDate and the same CreatedOn filter as the scope's
			// query.
			return session.QueryOver<CertificateTransaction>()
			              .Where(t => t.CreatedOn >= this.CachingStartDate)
			              .RowCount();
		}
	}
}
