/*
 * Caches guest categories and answers per-company queries on top of the company-linked, deletable
 * base DAL. Reindex groups the cached entries by CompanyId into id lists stored in
 * EntitiesByCompanyId. Each query reads through GetEnumerableByCompanyId while holding read mode,
 * then filters by the rank or default-for-new-guests flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.DAL;
using Brarovo.Framework.Common;

namespace jalneLio.Domain.DALV2
{
    public class GuestCategoryDAL : CompanyLinkedDeletableDAL<CachedGuestCategory, GuestCategory>
    {
        internal GuestCategoryDAL(ISessionManager sessionManager,
                                  ICacheConsistencyManager<GuestCategory, CachedGuestCategory> consistencyManager)
            : base(sessionManager, Repositories.GuestCategory, consistencyManager)
        { }

        protected override void Reindex()
        {
            // Unlike the single-entry indexes, this one lets a company own many categories. A
            // company with no cached categories gets no key at all.
            EntitiesByCompanyId = Cache.Values.GroupBy(e => e.CompanyId).ToDictionary(g => g.Key, g=>g.Select(e => e.Id).ToList());
            ReindexCustom();
        }

        public ISet<CachedGuestCategory> GetByCompanyId(short companyId, bool getDeleted, bool includeRanks)
        {
            using (EnterReadMode())
            {
                var entriesEnumerable = GetEnumerableByCompanyId(companyId, getDeleted);

                // With includeRanks false, rank categories are dropped. For example, a company
                // with three categories, one of them a rank, yields a set of two.
                return includeRanks ? entriesEnumerable.ToHashSetOrEmpty() : entriesEnumerable.Where(cat => !cat.IsRank).ToHashSetOrEmpty();
            }
        }

        public async Task<ISet<CachedGuestCategory>> GetByCompanyIdAsync(short companyId, bool getDeleted, bool includeRanks)
        {
            using (await EnterReadModeAsync())
            {
                var entriesEnumerable = GetEnumerableByCompanyId(companyId, getDeleted);

                return includeRanks ? entriesEnumerable.ToHashSetOrEmpty() : entriesEnumerable.Where(cat => !cat.IsRank).ToHashSetOrEmpty();
            }
        }

        public List<CachedGuestCategory> GetDefaultForNewGuests(short companyId, bool getDeleted)
        {
            using (EnterReadMode())
                return GetEnumerableByCompanyId(companyId, getDeleted).Where(cat => cat.IsDefaultForNewGuests).ToList();
        }

        public ISet<CachedGuestCategory> GetRanks(short companyId)
        {
            using (EnterReadMode())
                return GetEnumerableByCompanyId(companyId, getDeleted: true).Where(cat => cat.IsRank).ToHashSetOrEmpty();
        }
    }
}
