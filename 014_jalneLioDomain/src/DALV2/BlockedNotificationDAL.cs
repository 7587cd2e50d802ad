/*
 * Caches BlockedNotification entities through the generic DAL base and indexes them by CompanyId.
 * Reindex rebuilds the company dictionary from the base Cache. The sync and async lookups all read
 * that dictionary under the base read mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.DALV2
{
    public class BlockedNotificationDAL : DAL<CachedBlockedNotification, BlockedNotification>
    {
        /// <summary>
        /// Maps each company to a single entry. It is swapped for a new dictionary on each Reindex
        /// and stays empty before the first one, so lookups miss instead of throwing.
        /// </summary>
        private Dictionary<short, CachedBlockedNotification> CompanyIdIndex = new Dictionary<short, CachedBlockedNotification>();

        internal BlockedNotificationDAL(ISessionManager sessionManager,
                                        ICacheConsistencyManager<BlockedNotification, CachedBlockedNotification> consistencyManager)
            : base(sessionManager, Repositories.BlockedNotification, consistencyManager)
        { }

        protected override void Reindex()
        {
            // ToDictionary throws ArgumentException on a repeated CompanyId, so each company may
            // have at most one cached blocked notification for the rebuild to succeed.
            CompanyIdIndex = Cache.Values.ToDictionary(e => e.CompanyId);
            ReindexCustom();
        }

        public CachedBlockedNotification TryGetByCompanyId(short key)
        {
            using (EnterReadMode())
                return CompanyIdIndex.TryGetValue(key, out var value) ? value : null;
        }
  
        public bool TryGetByCompanyId(short key, out CachedBlockedNotification value)
        {
            using (EnterReadMode())
                return CompanyIdIndex.TryGetValue(key, out value);
        }

        /// <summary>
        /// The lock taken by TryGetByCompanyId is already released when the exception is thrown.
        /// For key 3 the message reports CompanyId = '3'.
        /// </summary>
        public CachedBlockedNotification GetByCompanyId(short key) => TryGetByCompanyId(key) ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedBlockedNotification)}' not found by CompanyId = '{key}'.");

        public bool ExistsByCompanyId(short key)
        {
            using (EnterReadMode())
                return CompanyIdIndex.ContainsKey(key);
        }
    
        public async Task<CachedBlockedNotification> TryGetByCompanyIdAsync(short key)
        {
            // The async variant awaits the read mode and otherwise behaves exactly like the sync
            // lookup.
            using (await EnterReadModeAsync())
                return CompanyIdIndex.TryGetValue(key, out var value) ? value : null;
        }

        public async Task<CachedBlockedNotification> GetByCompanyIdAsync(short key) => await TryGetByCompanyIdAsync(key) ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedBlockedNotification)}' not found by CompanyId = '{key}'.");

        public async Task<bool> ExistsByCompanyIdAsync(short key)
        {
            using (await EnterReadModeAsync())
                return CompanyIdIndex.ContainsKey(key);
        }
    }
}
