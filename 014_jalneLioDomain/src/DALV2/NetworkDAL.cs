/*
 * Keeps two lookup indexes over the cached networks, one by CompanyId and one by Name, and answers
 * lookups through them. Reindex rebuilds both indexes from the base class cache. Each reader takes
 * the base read mode, synchronously or by awaiting it, for the duration of a single dictionary
 * access. The Get methods reuse the matching TryGet and turn a miss into an exception.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common.Domain.DAL;

namespace jalneLio.Domain.DALV2
{
    [UsedImplicitly]
    public class NetworkDAL : DAL<CachedNetwork, BO.Network>
    {
        internal NetworkDAL(ISessionManager sessionManager, ICacheConsistencyManager<BO.Network, CachedNetwork> consistencyManager)
            : base(sessionManager, DAL.Repositories.Network, consistencyManager)
        {
        }

        /// <summary>
        /// Maps each CompanyId to exactly one cached network. Reindex replaces this dictionary with
        /// a new one rather than editing it in place.
        /// </summary>
        private Dictionary<short, CachedNetwork> CompanyIdIndex = new Dictionary<short, CachedNetwork>();
        private Dictionary<string, CachedNetwork> NameIndex = new Dictionary<string, CachedNetwork>();

        protected override void Reindex()
        {
            // ToDictionary throws if two cached networks share a CompanyId, for example two
            // entries with CompanyId 5. In that case Reindex stops before NameIndex and
            // ReindexCustom run.
            CompanyIdIndex = Cache.Values.ToDictionary(e => e.CompanyId);
            // Keys use the default string comparer, so lookups are case-sensitive: "Alpha" does
            // not match "alpha". A network whose Name is null makes ToDictionary throw.
            NameIndex = Cache.Values.ToDictionary(e => e.Name);
            
            // Runs only after both built-in indexes have been assigned.
            ReindexCustom();
        }

        public CachedNetwork TryGetByCompanyId(short key)
        {
            // The read mode is disposed when the using block ends, after the lookup result has
            // been computed.
            using (EnterReadMode())
            {
                return CompanyIdIndex.TryGetValue(key, out var result)
                    ? result
                    : default;
            }
        }

        public bool TryGetByCompanyId(short key, out CachedNetwork value)
        {
            using (EnterReadMode())
            {
                return CompanyIdIndex.TryGetValue(key, out value);
            }
        }

        /// <returns>Entity</returns>
        /// <exception cref="InvalidOperationException">Entity not found</exception>
        public CachedNetwork GetByCompanyId(short key)
        {
            // Needs no lock of its own, because TryGetByCompanyId takes the read mode itself. A
            // miss for key 7 throws with a message ending "CompanyId = '7'."
            return TryGetByCompanyId(key) ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedNetwork)}' not found by {nameof(CachedNetwork.CompanyId)} = '{key}'.");
        }

        public bool ExistsByCompanyId(short key)
        {
            using (EnterReadMode())
            {
                return CompanyIdIndex.ContainsKey(key);
            }
        }

        /// <summary>
        /// Awaits the read mode instead of blocking the calling thread, then performs the same
        /// lookup as the synchronous version.
        /// </summary>
        public async Task<CachedNetwork> TryGetByCompanyIdAsync(short key)
        {
            using (await EnterReadModeAsync())
            {
                return CompanyIdIndex.TryGetValue(key, out var result)
                    ? result
                    : default;
            }
        }

        public async Task<CachedNetwork> GetByCompanyIdAsync(short key)
        {
            return await TryGetByCompanyIdAsync(key)
                ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedNetwork)}' not found by {nameof(CachedNetwork.CompanyId)} = '{key}'.");
        }

        public async Task<bool> ExistsByCompanyIdAsync(short key)
        {
            using (await EnterReadModeAsync())
            {
                return CompanyIdIndex.ContainsKey(key);
            }
        }

        /// <summary>
        /// A null key makes Dictionary.TryGetValue throw ArgumentNullException rather than return
        /// default.
        /// </summary>
        public CachedNetwork TryGetByName(string key)
        {
            using (EnterReadMode())
            {
                return NameIndex.TryGetValue(key, out var result)
                    ? result
                    : default;
            }
        }

        public bool TryGetByName(string key, out CachedNetwork value)
        {
            using (EnterReadMode())
            {
                return NameIndex.TryGetValue(key, out value);
            }
        }

        /// <returns>Entity</returns>
        /// <exception cref="InvalidOperationException">Entity not found</exception>
        public CachedNetwork GetByName(string key)
        {
            // Same pattern as GetByCompanyId, keyed by Name. The match is exact and
            // case-sensitive.
            return TryGetByName(key) ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedNetwork)}' not found by {nameof(CachedNetwork.Name)} = '{key}'.");
        }

        public bool ExistsByName(string key)
        {
            using (EnterReadMode())
            {
                return NameIndex.ContainsKey(key);
            }
        }

        public async Task<CachedNetwork> TryGetByNameAsync(string key)
        {
            using (await EnterReadModeAsync())
            {
                return NameIndex.TryGetValue(key, out var result)
                    ? result
                    : default;
            }
        }

        public async Task<CachedNetwork> GetByNameAsync(string key)
        {
            return await TryGetByNameAsync(key)
                ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedNetwork)}' not found by {nameof(CachedNetwork.Name)} = '{key}'.");
        }

        /// <summary>
        /// Checks only whether the name is present in NameIndex and does not load the entity.
        /// </summary>
        public async Task<bool> ExistsByNameAsync(string key)
        {
            using (await EnterReadModeAsync())
            {
                return NameIndex.ContainsKey(key);
            }
        }
    }
}
