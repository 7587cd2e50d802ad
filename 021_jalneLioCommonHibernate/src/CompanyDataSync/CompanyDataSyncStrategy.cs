/*
 * Decides whether a company sync export must hit the database. The highest known revision for the
 * company and repository comes from IRevisionsCache, and if the requester already has it, a
 * cache-resolved response is returned. Otherwise the repository export runs, and the highest
 * revision it returned is recorded back in the revisions cache.
 */
namespace jalneLio.Common.Hibernate.CompanyDataSync
{
    using System.Linq;

    using NHibernate;

    using global::jalneLio.Common.Domain;
    using global::jalneLio.Common.Domain.BO.DB;
    using global::jalneLio.Common.Domain.CompanyDataSync;
    using global::jalneLio.Common.Domain.DAL;

    public class CompanyDataSyncStrategy<TRequest>
        where TRequest: ICompanyDataSyncRequest
    {
        private IRevisionsCache RevisionsCache { get; }

        public CompanyDataSyncStrategy(IRevisionsCache revisionsCache)
        {
            this.RevisionsCache = revisionsCache;
        }

        public CompanyDataSyncResponse<TResult> GetDataForExport<TResult>(
            ISession session,
            TRequest request,
            ICompanySyncRepository<TResult, TRequest> repository)
            where TResult: IRevision
        {
            var maxRevision = this.RevisionsCache.GetMaxRevision(session, request.CompanyId, repository);

            if (this.CanSkipDataRetrieval(maxRevision, request))
            {
                return CompanyDataSyncResponse<TResult>.CacheResolvedResponse;
            }

            var exportResult = repository.GetDataForExport(session, request);

            // An empty export records nothing, so the cached maximum stays unchanged.
            if (exportResult.Any())
            {
                this.RevisionsCache.MarkExportedRevision(
                    request.CompanyId,
                    exportResult.Max(x => x.Revision),
                    repository.GetEntityType());
            }

            return CompanyDataSyncResponse<TResult>.GetDataResponse (exportResult);
        }

        /// <summary>
        /// Skips when the client is at or past the maximum. With a maximum of 50, request revision
        /// 50 skips and request revision 42 queries.
        /// </summary>
        protected virtual bool CanSkipDataRetrieval(long maxRevision, TRequest request)
        {
            return request.Revision >= maxRevision;
        }
    }
}
