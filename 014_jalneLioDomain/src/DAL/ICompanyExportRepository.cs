/*
 * Declares company export lookups and maintenance. Queries go by status arrays, by one company id
 * or a set of them, by an active or not-cancelled state, or by export Guid. The one mutating call
 * takes an export Guid and returns nothing.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.CompanyExport;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ICompanyExportRepository : IRepository<CompanyExport>
    {
        IList<CompanyExport> GetExecutable(ISession session);
        IList<CompanyExportShortInfo> GetExecutableExportShortInfoList(ISession session);
        /// <summary>
        /// includeDeleted defaults to false, so deleted exports are left out unless the caller asks
        /// for them.
        /// </summary>
        IList<CompanyExport> GetByStatuses(ISession session, CompanyExportStatus[] statuses, bool includeDeleted = false);
        IList<Guid> GetIdsByStatuses(ISession session, CompanyExportStatus[] statuses);
        IList<CompanyExport> GetByCompanyId(ISession session, short companyId);
        short GetCompanyId(ISession session, Guid exportId);
        /// <summary>
        /// Follows the Try pattern: the bool result reports whether shortInfo was found and filled.
        /// </summary>
        bool TryGetShortInfo(ISession session, Guid exportId, out CompanyExportShortInfo shortInfo);

        /// <summary>
        /// The active lookup comes in two forms, one for a single company id and one for a set of
        /// ids; the status-excluding variants below mirror this pair.
        /// </summary>
        IList<CompanyExport> GetActive(ISession session, short companyId);

        IList<CompanyExport> GetActive(ISession session, ISet<short> companyIds);

        /// <summary>
        /// statusesToExclude is an array of CompanyExportStatus values removed from the active
        /// result for the given set of companies.
        /// </summary>
        IList<CompanyExport> GetActiveExcludeStatuses(ISession session, ISet<short> companyIds, CompanyExportStatus[] statusesToExclude);

        IList<CompanyExport> GetActiveExcludeStatuses(ISession session, short companyId, CompanyExportStatus[] statusesToExclude);

        IList<CompanyExport> GetNotCancelled(ISession session, short companyId);

        bool AnyActiveExists(ISession session, short companyId);

        void ClearExpiredIsLongRunning(ISession session, Guid exportId);
    }
}
