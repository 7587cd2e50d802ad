/*
 * Caches transactions through ShortDAL and keeps per-company lists of creation dates. Entries
 * created before CachingStartDate are reported as old ids.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Transaction;
using System;
using System.Collections.Generic;
using System.Linq;

namespace jalneLio.Domain.DALV2
{
    public class TransactionDAL : ShortDAL<CachedTransaction, Transaction>
    {
        internal TransactionDAL(
            ISessionManager sessionManager,
            IPartialConsistencyManager<Transaction, CachedTransaction> consistencyManager)
            : base(sessionManager, Repositories.Transaction, consistencyManager)
        {
        }

        protected override void Reindex()
        {
            // Reindex only delegates, so the per-company date lists are the only index this class
            // adds on top of the base.
            ReindexCustom();
        }

        protected override void ReindexCustom()
        {
            base.ReindexCustom();

            // Example: company 1 with transactions created at t1 and t2 gives {1: [t1, t2]}, in
            // Cache enumeration order.
            EntityDatesByCompany = Cache.Values
               .GroupBy(e => e.CompanyId)
               .ToDictionary(g => g.Key, g => g.Select(e => e.CreatedOn).ToList());
        }

        protected override IReadOnlyList<System.Guid> GetOldEntitiesIds()
        {
            // Entries created strictly before CachingStartDate count as old; an entry created
            // exactly at that date is kept.
            return Cache.Values
                .Where(x => x.CreatedOn < CachingStartDate)
                .Select(x => x.Id).ToList();
        }
    }
}
