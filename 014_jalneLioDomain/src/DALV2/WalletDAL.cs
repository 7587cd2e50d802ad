using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.DAL;
using jalneLio.Domain.BO;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// Cache of wallets indexed by corporate nutrition organization id and by company.
    /// </summary>
    public class WalletDAL : CompanyLinkedDAL<CachedWallet, Wallet>
    {
        private Dictionary<Guid, CachedWallet> CorporateNutritionOrganizationIdIndex = new Dictionary<Guid, CachedWallet>();
        private ConcurrentDictionary<short, List<Guid>> activeWalletIdsByCompanyId = new ConcurrentDictionary<short, List<Guid>>();

        internal WalletDAL(
            ISessionManager sessionManager, 
            ICacheConsistencyManager<Wallet, CachedWallet> consistencyManager)
            : base(sessionManager, Repositories.Wallet, consistencyManager)
        {
        }

        protected override void Reindex()
        {
            // ToDictionary throws if two wallets share a CorporateNutritionOrganizationId, so that
            // id must be unique.
            CorporateNutritionOrganizationIdIndex = Cache.Values.ToDictionary(e => e.CorporateNutritionOrganizationId);

            // EntitiesByCompanyId has to be built before ReindexCustom, which clears the memo of
            // active ids that is derived from it.
            EntitiesByCompanyId =
                Cache.Values
                    .GroupBy(e => e.CompanyId)
                    .ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToList());

            ReindexCustom();
        }

        public CachedWallet TryGetByCorporateNutritionOrganizationId(Guid key)
        {
            using (EnterReadMode())
            {
                return CorporateNutritionOrganizationIdIndex.TryGetValue(key, out var value) ? value : null;
            }
        }

        public bool TryGetByCorporateNutritionOrganizationId(Guid key, out CachedWallet value)
        {
            using (EnterReadMode())
            {
                return CorporateNutritionOrganizationIdIndex.TryGetValue(key, out value);
            }
        }

        public CachedWallet GetByCorporateNutritionOrganizationId(Guid key)
        {
            return TryGetByCorporateNutritionOrganizationId(key) ??
                throw new InvalidOperationException($"Entity of type '{nameof(CachedWallet)}' not found by CorporateNutritionOrganizationId = '{key}'.");
        }

        public bool ExistsByCorporateNutritionOrganizationId(Guid key)
        {
            using (EnterReadMode())
            {
                return CorporateNutritionOrganizationIdIndex.ContainsKey(key);
            }
        }

        public async Task<CachedWallet> TryGetByCorporateNutritionOrganizationIdAsync(Guid key)
        {
            using (await EnterReadModeAsync())
            {
                return CorporateNutritionOrganizationIdIndex.TryGetValue(key, out var value) ? value : null;
            }
        }

        public async Task<CachedWallet> GetByCorporateNutritionOrganizationIdAsync(Guid key)
        {
            return await TryGetByCorporateNutritionOrganizationIdAsync(key) ??
                throw new InvalidOperationException($"Entity of type '{nameof(CachedWallet)}' not found by CorporateNutritionOrganizationId = '{key}'.");
        }

        public async Task<bool> ExistsByCorporateNutritionOrganizationIdAsync(Guid key)
        {
            using (await EnterReadModeAsync())
            {
                return CorporateNutritionOrganizationIdIndex.ContainsKey(key);
            }
        }

        /// <summary>
        /// Сервис фронтендового склада заказов наполняет кэш y_items только активными кошельками для конкретной компании.
        /// Этот метод позволяет оптимизировать наполнение кэша y_items, загрузив из кэша кошельков только
        /// те айди кошельков, которые необходимо загружать по компании. Остальные не нужны, так как полностью ляжат в кэш.
        ///
        /// NOTE: Делаем копию значения из кэша y_wallets, чтобы не блокировать коллекцию на все время cache warming и
        /// избежать лишних задержек - метод на каждом новом кэше вызывается. В качестве ключей не храним целые объекты типа Wallet,
        /// так как иначе кэш просто делал бы копию всех данных по кошелькам и при оперировании с ними приходилось бы
        /// еще сильнее дожидаться, когда кэш целиком загрузится, у нас был бы дубль кошельков.
        /// </summary>
        public List<Guid> GetActiveIdsByCompanyId(short companyId)
        {
            using (EnterReadMode())
            {
                // Returns a copy so callers can modify it without touching the memoised list.
                return GetActiveIdsByCompanyIdInternal(companyId).ToList();
            }
        }

        private List<Guid> GetActiveIdsByCompanyIdInternal(short companyId)
        {
            // Memoised per company until the next reindex; the first call for a company computes
            // it.
            if (activeWalletIdsByCompanyId.TryGetValue(companyId, out var walletIds))
            {
                return walletIds;
            }

            // Activity is read at the time of this call; later changes to IsActive show up only
            // after a reindex. A company with no wallets caches an empty list.
            walletIds = EntitiesByCompanyId.TryGetValue(companyId, out var companyWalletIds)
                ? companyWalletIds.Select(id => Cache[id])
                    .Where(cno => cno.IsActive)
                    .Select(cno => cno.Id)
                    .ToList()
                : new List<Guid>();
            
            activeWalletIdsByCompanyId[companyId] = walletIds;
            
            return walletIds;
        }

        protected override void ReindexCustom()
        {
            base.ReindexCustom();
            // A fresh dictionary drops every memoised list, which was built from the cache as it
            // stood before this reindex.
            activeWalletIdsByCompanyId = new ConcurrentDictionary<short, List<Guid>>();
        }
    }
}
