/*
 * Specializes the counter repository for decimal counters whose parent is a SpecificLoginInfo. It
 * adds company sync of guest counters in their POS form, a max-revision getter and reads scoped to
 * a company.
 */
using System.Collections.Generic;
using System;

using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Counter;

using NHibernate;

namespace jalneLio.Domain.DAL.Counter
{
    public interface IGuestCounterNumRepository : ICounterRepository<decimal, SpecificLoginInfo>,
      ICompanySyncRepository<GuestCounterForPos, BatchedEntitiesInfo>, IMaxRevisionGetter
    {
        /// <summary>
        /// Takes a company id and a batch size and returns an int, the same batched shape as
        /// RemoveStagedDataByCompany.
        /// </summary>
        int ApplyStagedRecalculateBatch(ISession session, short companyId, int batchSize);

        ICollection<GuestCounterNum> GetByCompany(ISession session, short companyId);
        /// <summary>
        /// Narrows the company read to the given set of specific-login ids.
        /// </summary>
        ICollection<GuestCounterNum> GetByCompany(ISession session, short companyId, ISet<Guid> specificLoginIds);
        /// <summary>
        /// Reads the counters at a long revision number within one company.
        /// </summary>
        ICollection<GuestCounterNum> GetByRevision(ISession session, long revision, short companyId);

        bool DoesCompanyHaveNonEmptyCounter(ISession session, short companyId);
    }
}
