/*
 * Has the same shape as the counters repository: the shared archive-processing base plus the ids
 * of companies due on a date.
 */
using System;
using System.Collections.Generic;
using jalneLio.Domain.BO.Archive;
using NHibernate;

namespace jalneLio.Domain.DAL.Archiving
{
    public interface IArchiveDataDeletionRepository : IArchiveDataProcessingRepository<ArchiveDataDeletion>
    {
        IList<short> GetCompanyIdsForProcessing(ISession session, DateTime dateToProcess);
    }
}
