/*
 * Declares the data-access contract for CompanyToDelete records, which are keyed by Guid and
 * grouped by a short company id. Every query takes a caller-supplied NHibernate ISession, so the
 * caller owns the session and any transaction around it. Most list queries take optional
 * includeDeleted (default false) and batchSize (default null) arguments. C# binds those defaults
 * at each call site from this interface.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using NHibernate;
using jalneLio.Common.Enums.CompanyToDelete;

namespace jalneLio.Domain.DAL
{
    public interface ICompanyToDeleteRepository : IRepository<CompanyToDelete>, IRepository<CompanyToDelete, Guid>
    {
        CompanyToDelete GetActiveByCompany(ISession session, short companyId);
        IList<CompanyToDelete> GetByCompany(ISession session, short companyId, bool includeDeleted = false);
        IList<CompanyToDelete> GetByCompanies(ISession session, IEnumerable<short> companyIds, bool includeDeleted = false);
        /// <summary>
        /// Called with no statuses, the params array arrives empty, not null.
        /// </summary>
        IList<CompanyToDelete> GetNotDeletedByStatuses(ISession session, params CompanyToDeleteStatus[] statuses);
        int GetCount(ISession session, DateTimeOffset createdFrom);

        CompanyToDelete GetSingleOrDefault(ISession session, Guid companyToDeleteId, CompanyToDeleteStatus status,
            CompanyToDeleteNotificationStatus notificationStatusFlag, bool includeDeleted = false);

        IList<CompanyToDelete> Get(ISession session, CompanyToDeleteStatus status,
            CompanyToDeleteNotificationStatus notificationStatusFlag,
            int? batchSize = null, bool includeDeleted = false);

        IList<CompanyToDelete> GetExceptNotificationStatus(ISession session, CompanyToDeleteStatus status,
            CompanyToDeleteNotificationStatus excludedNotificationStatusFlag, int? batchSize = null, bool includeDeleted = false);
        
        /// <summary>
        /// This overload adds a plannedStartDeletionBefore cutoff; a call that passes no date
        /// resolves to the overload above.
        /// </summary>
        IList<CompanyToDelete> GetExceptNotificationStatus(ISession session, CompanyToDeleteStatus status,
            CompanyToDeleteNotificationStatus excludedNotificationStatusFlag, DateTimeOffset plannedStartDeletionBefore, int? batchSize = null, bool includeDeleted = false);
    }
}
