/*
 * Caches AppleWalletProgram entities through the generic DAL base and adds lookups by CompanyId.
 * Reindex rebuilds a company-to-entity dictionary from the base Cache. Every CompanyId lookup,
 * sync or async, reads that dictionary while holding the base read mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.AppleWallet;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.DALV2
{
    public class AppleWalletProgramDAL : DAL<CachedAppleWalletProgram, AppleWalletProgram>
    {
        /// <summary>
        /// Maps each company to at most one entry. Reindex replaces it as a whole rather than
        /// editing it. Until the first rebuild it is empty, so lookups return null or false instead
        /// of failing.
        /// </summary>
        private Dictionary<short, CachedAppleWalletProgram> CompanyIdIndex = new Dictionary<short, CachedAppleWalletProgram>();

        internal AppleWalletProgramDAL(ISessionManager sessionManager,
                                       ICacheConsistencyManager<AppleWalletProgram, CachedAppleWalletProgram> consistencyManager)
            : base(sessionManager, Repositories.AppleWalletProgram, consistencyManager)
        { }

        protected override void Reindex()
        {
            // ToDictionary throws ArgumentException if two cached entries share a CompanyId, so
            // the rebuild expects at most one program per company.
            CompanyIdIndex = Cache.Values.ToDictionary(e => e.CompanyId);
            ReindexCustom();
        }

        public CachedAppleWalletProgram TryGetByCompanyId(short key)
        {
            // Read mode is held only around the dictionary read; the returned entity is used after
            // the mode is released.
            using (EnterReadMode())
                return CompanyIdIndex.TryGetValue(key, out var value) ? value : null;
        }
  
        public bool TryGetByCompanyId(short key, out CachedAppleWalletProgram value)
        {
            using (EnterReadMode())
                return CompanyIdIndex.TryGetValue(key, out value);
        }

        /// <summary>
        /// A miss makes TryGetByCompanyId return null, and ?? turns that into an
        /// InvalidOperationException naming the key; for key 7 the message ends with CompanyId =
        /// '7'.
        /// </summary>
        public CachedAppleWalletProgram GetByCompanyId(short key) => TryGetByCompanyId(key) ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedAppleWalletProgram)}' not found by CompanyId = '{key}'.");

        public bool ExistsByCompanyId(short key)
        {
            using (EnterReadMode())
                return CompanyIdIndex.ContainsKey(key);
        }
    
        public async Task<CachedAppleWalletProgram> TryGetByCompanyIdAsync(short key)
        {
            using (await EnterReadModeAsync())
                return CompanyIdIndex.TryGetValue(key, out var value) ? value : null;
        }

        public async Task<CachedAppleWalletProgram> GetByCompanyIdAsync(short key) => await TryGetByCompanyIdAsync(key) ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedAppleWalletProgram)}' not found by CompanyId = '{key}'.");

        public async Task<bool> ExistsByCompanyIdAsync(short key)
        {
            using (await EnterReadModeAsync())
                return CompanyIdIndex.ContainsKey(key);
        }
    }
}
