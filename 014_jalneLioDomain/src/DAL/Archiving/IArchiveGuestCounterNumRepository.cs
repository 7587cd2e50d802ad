/*
 * Stores archived guest counter numbers keyed by Guid, with revision and network-merge support.
 * Callers can read, check or delete them by company, or read them by specific login id.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Archive;
using NHibernate;

namespace jalneLio.Domain.DAL.Archiving
{
    public interface IArchiveGuestCounterNumRepository :
        IRepository<ArchiveGuestCounterNum, Guid>,
        IRevisionRepository<ArchiveGuestCounterNum>,
        IMergedToNetworkRepository<ArchiveGuestCounterNum>
    {
        IList<ArchiveGuestCounterNum> GetBySpecificLoginId(ISession session, Guid specificLoginInfoId);
        IList<ArchiveGuestCounterNum> GetByCompanyId(ISession session, short companyId);
        bool Exists(ISession session, short companyId);
        /// <summary>
        /// Takes a batch size and returns an int.
        /// </summary>
        int DeleteByCompany(ISession session, short companyId, int batchSize);
    }
}
