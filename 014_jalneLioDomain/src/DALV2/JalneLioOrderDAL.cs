/*
 * Caches JalneLioOrder records and groups them by company. Each reindex rebuilds a per-company
 * list of close times from the cached orders. The base class can also ask for the ids of orders
 * closed before CachingStartDate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.JalneLioOperations;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// DAO для навигации в контейнер JalneLioOrder
    /// </summary>
    public class JalneLioOrderDAL : ShortDAL<CachedJalneLioOrder, JalneLioOrder>
    {
        internal JalneLioOrderDAL(
            ISessionManager sessionManager,
            IPartialConsistencyManager<JalneLioOrder, CachedJalneLioOrder> consistencyManager)
            : base(sessionManager, Repositories.JalneLioOrder, consistencyManager)
        {
        }

        protected override void Reindex() => ReindexCustom();

        protected override void ReindexCustom()
        {
            base.ReindexCustom();

            // Each company key maps to one close time per cached order, and duplicates are kept. A
            // company with no cached orders gets no key at all.
            EntityDatesByCompany = Cache.Values
                .GroupBy(e => e.CompanyId)
                .ToDictionary(g => g.Key, g => g
                    .Select(e => e.CloseTime)
                    .ToList());
        }

        protected override IReadOnlyList<Guid> GetOldEntitiesIds()
        {
            return Cache.Values.Where(x => x.CloseTime < CachingStartDate).Select(x => x.Id).ToList();
        }
    }
}
