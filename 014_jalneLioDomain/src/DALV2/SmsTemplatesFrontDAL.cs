/*
 * Caches SMS front templates and keeps a secondary index from culture name to template ids,
 * rebuilt from Cache whenever Reindex runs. Every public lookup takes the read lock, sync or
 * async, before touching the index. Ids are then resolved back to cached entities through Cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.DAL;
using jalneLio.Domain.BO;
using Brarovo.Framework.Common;

namespace jalneLio.Domain.DALV2
{
    public class SmsTemplatesFrontDAL : DAL<CachedSmsTemplatesFront, BO.SmsTemplatesFront>
    {
        /// <summary>
        /// Replaced wholesale by Reindex and read only under the read lock. A culture with no
        /// templates has no key, so lookups treat a missing key as empty.
        /// </summary>
        private Dictionary<string, List<Guid>> CultureNameIndex = new Dictionary<string, List<Guid>>();

        internal SmsTemplatesFrontDAL(
            ISessionManager sessionManager, 
            ICacheConsistencyManager<BO.SmsTemplatesFront, CachedSmsTemplatesFront> consistencyManager)
            : base(sessionManager, Repositories.SmsTemplatesFront, consistencyManager)
        {
        }

        protected override void Reindex()
        {
            // Grouping example: templates A and B with "ru" and C with "en" give {"ru": [A, B],
            // "en": [C]}. A null CultureName would make ToDictionary throw.
            CultureNameIndex =
                Cache.Values
                    .GroupBy(e => e.CultureName)
                    .ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToList());

            // Called after the culture index is replaced, so it runs against the fresh index.
            ReindexCustom();
        }

        public HashSet<CachedSmsTemplatesFront> GetAllByCultureName(string key)
        {
            using (EnterReadMode())
            {
                // The set is built inside the using block because the enumerable is lazy and would
                // otherwise resolve ids after the read lock is released.
                return GetAllByCultureNameAsEnumerable(key).ToHashSetOrEmpty();
            }
        }

        public HashSet<CachedSmsTemplatesFront> GetAllByCultureName(
            string key, Func<CachedSmsTemplatesFront, bool> filter)
        {
            using (EnterReadMode())
            {
                return GetAllByCultureNameAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
            }
        }

        public async Task<HashSet<CachedSmsTemplatesFront>> GetAllByCultureNameAsync(string key)
        {
            using (await EnterReadModeAsync())
            {
                return GetAllByCultureNameAsEnumerable(key).ToHashSetOrEmpty();
            }
        }

        public async Task<HashSet<CachedSmsTemplatesFront>> GetAllByCultureNameAsync(
            string key, Func<CachedSmsTemplatesFront, bool> filter)
        {
            using (await EnterReadModeAsync())
            {
                return GetAllByCultureNameAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
            }
        }

        private IEnumerable<CachedSmsTemplatesFront> GetAllByCultureNameAsEnumerable(string key)
        {
            // An unknown culture yields an empty sequence instead of throwing.
            if (!CultureNameIndex.TryGetValue(key, out var ids))
            {
                return Array.Empty<CachedSmsTemplatesFront>();
            }
            // Lazy: Cache[id] is evaluated only when the caller enumerates, so enumeration must
            // happen while the read lock is still held, as every public caller here does.
            return ids.Select(id => Cache[id]);
        }

        public ICollection<Guid> GetAllIdsByCultureName(string key)
        {
            using (EnterReadMode())
            {
                if (!CultureNameIndex.TryGetValue(key, out var ids))
                {
                    return Array.Empty<Guid>();
                }
                // Returns the index's own list, not a copy, so the caller holds a reference that
                // outlives the read lock and must not modify it.
                return ids;
            }
        }

        public bool ExistsByCultureName(string key)
        {
            using (EnterReadMode())
            {
                return CultureNameIndex.ContainsKey(key);
            }
        }

        public async Task<bool> ExistsByCultureNameAsync(string key)
        {
            using (await EnterReadModeAsync())
            {
                return CultureNameIndex.ContainsKey(key);
            }
        }
    }
}
