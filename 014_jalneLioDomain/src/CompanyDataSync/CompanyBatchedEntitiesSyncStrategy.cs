/*
 * A sync strategy for batched entity requests that narrows when the base strategy may skip
 * fetching data.
 */
using jalneLio.Common.Domain;
using jalneLio.Common.Hibernate.CompanyDataSync;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.CompanyDataSync
{
	public class CompanyBatchedEntitiesSyncStrategy : CompanyDataSyncStrategy<BatchedEntitiesInfo>
	{
		public CompanyBatchedEntitiesSyncStrategy(IRevisionsCache revisionsCache) : base(revisionsCache)
		{
		}

		#region Overrides of CompanyDataSyncStrategy<BatchedEntitiesInfo>

		/// <summary>
		/// Skipping is allowed only for a request without MinEntityId, and only when the base check
		/// on maxRevision also agrees.
		/// </summary>
		protected override bool CanSkipDataRetrieval(long maxRevision, BatchedEntitiesInfo request)
		{
			return request.MinEntityId == null && base.CanSkipDataRetrieval(maxRevision, request);
		}

		#endregion
	}
}
