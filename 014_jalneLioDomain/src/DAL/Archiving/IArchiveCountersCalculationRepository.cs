/*
 * Adds to the shared archive-processing repository a query for the ids of companies to handle on a
 * given date.
 */
using System;
using System.Collections.Generic;
using jalneLio.Domain.BO.Archive;
using NHibernate;

namespace jalneLio.Domain.DAL.Archiving
{
    public interface IArchiveCountersCalculationRepository : IArchiveDataProcessingRepository<ArchiveCountersCalculation>
    {
        IList<short> GetCompanyIdsForProcessing(ISession session, DateTime dateToProcess);
    }
}
