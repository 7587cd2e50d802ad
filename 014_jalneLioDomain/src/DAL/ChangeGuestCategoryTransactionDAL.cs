/*
 * Caches guest-category change transactions and keeps a per-company list of creation dates,
 * rebuilt on every reindex. Entities created before the caching start date are flagged as old.
 */
using jalneLio.Domain.BO.GuestCategory;
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Attributes;
using Brarovo.Framework.Attributes.JetBrains;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.DALV2;

namespace jalneLio.Domain.DAL
{
    public class ChangeGuestCategoryTransactionDAL : ShortDAL<CachedChangeGuestCategoryTransaction, ChangeGuestCategoryTransaction>
    {
        protected override void ReindexCustom()
        {
            base.ReindexCustom();

            // Grouping by CompanyId yields one list per company present in the cache. For example,
            // three entries for company 5 give key 5 with three dates, and an empty cache gives an
            // empty dictionary.
            this.EntityDatesByCompany = this.Cache.Values
                .GroupBy(e => e.CompanyId)
                .ToDictionary(g => g.Key, g => g.Select(e => e.CreatedOn).ToList());
        }

        protected override IReadOnlyList<Guid> GetOldEntitiesIds() =>
            this.Cache.Values
                .Where(
                    x => x.CreatedOn < this.CachingStartDate)
                .Select(
                    x => x.Id)
                .ToList();

        internal ChangeGuestCategoryTransactionDAL(
            ISessionManager sessionManager, 
            IPartialConsistencyManager<ChangeGuestCategoryTransaction, 
            CachedChangeGuestCategoryTransaction> consistencyManager) :
                base(sessionManager, jalneLio.Domain.DAL.Repositories.ChangeGuestCategoryTransaction, consistencyManager)
        {
        }

        protected override void Reindex() => this.ReindexCustom();
    }
}
