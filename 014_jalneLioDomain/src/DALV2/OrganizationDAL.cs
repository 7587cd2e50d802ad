using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Service.Contracts.Data.Settings;
using JetBrains.Annotations;
using Brarovo.Framework.Common;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// Cached venues with indexes by company, legal entity, CRM id and UocId. Company and
    /// legal-entity indexes hold lists of ids, because many venues share one key.
    /// </summary>
    [UsedImplicitly]
    public class OrganizationDAL : DAL<CachedOrganization, BO.OrganizationExtended>
    {
        internal OrganizationDAL(ISessionManager sessionManager, ICacheConsistencyManager<BO.OrganizationExtended, CachedOrganization> consistencyManager)
            : base(sessionManager, DAL.Repositories.Organization, consistencyManager)
        {
        }

        /// <summary>
        /// Stores ids, not entities, so every read resolves through Cache[id]. This relies on each
        /// indexed id being present in Cache, which holds while both are rebuilt together in
        /// Reindex.
        /// </summary>
        private Dictionary<short, List<Guid>> CompanyIdIndex = new Dictionary<short, List<Guid>>();
        private Dictionary<Guid, List<Guid>> LegalEntityIdIndex = new Dictionary<Guid, List<Guid>>();
        private Dictionary<string, CachedOrganization> CrmIdIndex = new Dictionary<string, CachedOrganization>();
        private Dictionary<Guid, CachedOrganization> UocIdIndex = new Dictionary<Guid, CachedOrganization>();

        /// <summary>
        /// CrmId and UocId are unique per venue among those that have one: a duplicate makes
        /// ToDictionary throw. Venues without the id are left out of that index.
        /// </summary>
        protected override void Reindex()
        {
            CompanyIdIndex = Cache.Values.GroupBy(e => e.CompanyId).ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToList());
            LegalEntityIdIndex = Cache.Values.GroupBy(e => e.LegalEntityId).ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToList());
            // An empty or whitespace CrmId is still indexed here, whereas GetAllWithCrmId skips
            // it.
            CrmIdIndex = Cache.Values.Where(e => e.CrmId != null).ToDictionary(e => e.CrmId);
            UocIdIndex = Cache.Values.Where(e => e.UocId != null).ToDictionary(e => e.UocId.Value);

            ReindexCustom();
        }

        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods. </exception>
        public HashSet<CachedOrganization> GetAllByCompanyId(short key)
        {
            using (EnterReadMode())
            {
                return GetAllByCompanyIdAsEnumerable(key)
                    .ToHashSetOrEmpty();
            }
        }

        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods. </exception>
        /// <exception cref="ArgumentNullException">filter is null </exception>
        public HashSet<CachedOrganization> GetAllByCompanyId(short key, Func<CachedOrganization, bool> filter)
        {
            using (EnterReadMode())
            {
                return GetAllByCompanyIdAsEnumerable(key)
                    .Where(filter)
                    .ToHashSetOrEmpty();
            }
        }

        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods. </exception>
        public async Task<HashSet<CachedOrganization>> GetAllByCompanyIdAsync(short key)
        {
            using (await EnterReadModeAsync())
            {
                return GetAllByCompanyIdAsEnumerable(key)
                    .ToHashSetOrEmpty();
            }
        }

        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods. </exception>
        public async Task<HashSet<CachedOrganization>> GetAllByCompanyIdAsync(short key, Func<CachedOrganization, bool> filter)
        {
            using (await EnterReadModeAsync())
            {
                return GetAllByCompanyIdAsEnumerable(key)
                    .Where(filter)
                    .ToHashSetOrEmpty();
            }
        }

        /// <summary>
        /// Returns a lazy sequence over Cache. It must be enumerated before the read lock is
        /// released, which the public callers do with ToHashSetOrEmpty.
        /// </summary>
        private IEnumerable<CachedOrganization> GetAllByCompanyIdAsEnumerable(short key)
        {
            if (!CompanyIdIndex.TryGetValue(key, out var ids))
            {
                return Array.Empty<CachedOrganization>();
            }

            return ids.Select(id => Cache[id]);
        }

        /// <returns>empty list if not found</returns>
        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods.</exception>
        public ICollection<Guid> GetAllIdsByCompanyId(short key)
        {
            // Returns the index's own list, not a copy. Callers must not modify it, and a later
            // Reindex does not update it.
            using (EnterReadMode())
            {
                if (!CompanyIdIndex.TryGetValue(key, out var ids))
                {
                    return Array.Empty<Guid>();
                }

                return ids;
            }
        }

        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods.</exception>
        public bool ExistsByCompanyId(short key)
        {
            using (EnterReadMode())
            {
                return CompanyIdIndex.ContainsKey(key);
            }
        }

        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods.</exception>
        public async Task<bool> ExistsByCompanyIdAsync(short key)
        {
            using (await EnterReadModeAsync())
            {
                return CompanyIdIndex.ContainsKey(key);
            }
        }

        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods.</exception>
        public HashSet<CachedOrganization> GetAllByLegalEntityId(Guid key)
        {
            using (EnterReadMode())
            {
                return GetAllByLegalEntityIdAsEnumerable(key)
                    .ToHashSetOrEmpty();
            }
        }

        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods.</exception>
        /// <exception cref="ArgumentNullException">filter is null </exception>
        public HashSet<CachedOrganization> GetAllByLegalEntityId(Guid key, Func<CachedOrganization, bool> filter)
        {
            using (EnterReadMode())
            {
                return GetAllByLegalEntityIdAsEnumerable(key)
                    .Where(filter)
                    .ToHashSetOrEmpty();
            }
        }

        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods. </exception>
        public async Task<HashSet<CachedOrganization>> GetAllByLegalEntityIdAsync(Guid key)
        {
            using (await EnterReadModeAsync())
            {
                return GetAllByLegalEntityIdAsEnumerable(key)
                    .ToHashSetOrEmpty();
            }
        }

        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods. </exception>
        public async Task<HashSet<CachedOrganization>> GetAllByLegalEntityIdAsync(Guid key, Func<CachedOrganization, bool> filter)
        {
            using (await EnterReadModeAsync())
            {
                return GetAllByLegalEntityIdAsEnumerable(key)
                    .Where(filter)
                    .ToHashSetOrEmpty();
            }
        }

        private IEnumerable<CachedOrganization> GetAllByLegalEntityIdAsEnumerable(Guid key)
        {
            if (!LegalEntityIdIndex.TryGetValue(key, out var ids))
            {
                return Array.Empty<CachedOrganization>();
            }

            return ids.Select(id => Cache[id]);
        }

        /// <returns>empty list if not found</returns>
        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods.</exception>
        public ICollection<Guid> GetAllIdsByLegalEntityId(Guid key)
        {
            using (EnterReadMode())
            {
                if (!LegalEntityIdIndex.TryGetValue(key, out var ids))
                {
                    return Array.Empty<Guid>();
                }

                return ids;
            }
        }

        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods.</exception>
        public bool ExistsByLegalEntityId(Guid key)
        {
            using (EnterReadMode())
            {
                return LegalEntityIdIndex.ContainsKey(key);
            }
        }

        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods.</exception>
        public async Task<bool> ExistsByLegalEntityIdAsync(Guid key)
        {
            using (await EnterReadModeAsync())
            {
                return LegalEntityIdIndex.ContainsKey(key);
            }
        }

        public CachedOrganization TryGetByCrmId(string key)
        {
            using (EnterReadMode())
            {
                return CrmIdIndex.TryGetValue(key, out var result)
                    ? result
                    : default;
            }
        }

        public bool TryGetByCrmId(string key, out CachedOrganization value)
        {
            using (EnterReadMode())
            {
                return CrmIdIndex.TryGetValue(key, out value);
            }
        }

        /// <returns>Entity</returns>
        /// <exception cref="InvalidOperationException">Entity not found</exception>
        public CachedOrganization GetByCrmId(string key)
        {
            return TryGetByCrmId(key) ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedOrganization)}' not found by {nameof(CachedOrganization.CrmId)} = '{key}'.");
        }

        public bool ExistsByCrmId(string key)
        {
            using (EnterReadMode())
            {
                return CrmIdIndex.ContainsKey(key);
            }
        }

        public async Task<CachedOrganization> TryGetByCrmIdAsync(string key)
        {
            using (await EnterReadModeAsync())
            {
                return CrmIdIndex.TryGetValue(key, out var result)
                    ? result
                    : default;
            }
        }

        public async Task<CachedOrganization> GetByCrmIdAsync(string key)
        {
            return await TryGetByCrmIdAsync(key)
                ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedOrganization)}' not found by {nameof(CachedOrganization.CrmId)} = '{key}'.");
        }

        public async Task<bool> ExistsByCrmIdAsync(string key)
        {
            using (await EnterReadModeAsync())
            {
                return CrmIdIndex.ContainsKey(key);
            }
        }

        public CachedOrganization TryGetByUocId(Guid key)
        {
            using (EnterReadMode())
            {
                return UocIdIndex.TryGetValue(key, out var result)
                    ? result
                    : default;
            }
        }

        public bool TryGetByUocId(Guid key, out CachedOrganization value)
        {
            using (EnterReadMode())
            {
                return UocIdIndex.TryGetValue(key, out value);
            }
        }

        /// <returns>Entity</returns>
        /// <exception cref="InvalidOperationException">Entity not found</exception>
        public CachedOrganization GetByUocId(Guid key)
        {
            return TryGetByUocId(key) ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedOrganization)}' not found by {nameof(CachedOrganization.UocId)} = '{key}'.");
        }

        public bool ExistsByUocId(Guid key)
        {
            using (EnterReadMode())
            {
                return UocIdIndex.ContainsKey(key);
            }
        }

        public async Task<CachedOrganization> TryGetByUocIdAsync(Guid key)
        {
            using (await EnterReadModeAsync())
            {
                return UocIdIndex.TryGetValue(key, out var result)
                    ? result
                    : default;
            }
        }

        public async Task<CachedOrganization> GetByUocIdAsync(Guid key)
        {
            return await TryGetByUocIdAsync(key)
                ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedOrganization)}' not found by {nameof(CachedOrganization.UocId)} = '{key}'.");
        }

        public async Task<bool> ExistsByUocIdAsync(Guid key)
        {
            using (await EnterReadModeAsync())
            {
                return UocIdIndex.ContainsKey(key);
            }
        }

        /// <returns>empty list if not found</returns>
        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods.</exception>
        public List<CachedOrganization> GetAllWithCrmId()
        {
            using (EnterReadMode())
            {
                return Cache.Values.Where(item => !string.IsNullOrWhiteSpace(item.CrmId)).ToList();
            }
        }

        /// <returns>empty list if not found</returns>
        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods.</exception>
        public async Task<List<CachedOrganization>> GetAllWithCrmIdAsync()
        {
            using (await EnterReadModeAsync())
            {
                return Cache.Values.Where(item => !string.IsNullOrWhiteSpace(item.CrmId)).ToList();
            }
        }

        /// <exception cref="InvalidOperationException">Сollection was modified. Make sure that you call internal methods only with external locks or use thread-safe versions of the methods.</exception>
        public List<string> GetCrmIdsByLegalEntityId(Guid legalEntityId)
        {
            // A venue in the group with no CrmId contributes a null entry, so the list may contain
            // nulls.
            using (EnterReadMode())
            {
                return LegalEntityIdIndex.TryGetValue(legalEntityId, out var ids)
                    ? ids.Select(id => Cache[id].CrmId).ToList()
                    : new List<string>();
            }
        }

        /// <summary>
        /// Ищет все организации в которых Name содержит filter
        /// </summary>
        public IReadOnlyDictionary<Guid, CachedOrganization> FilterByName(string filter)
        {
            // Substring match ignoring case: filter "bar" matches "Sushi Bar" and "BARista".
            // Venues with a null Name never match.
            if (filter.IsNullOrEmpty())
            {
                throw new ArgumentException("filter is null or empty");
            }

            using (EnterReadMode())
            {
                return Cache
                    .Values
                    .Where(e => e.Name != null && e.Name.IndexOf(filter,StringComparison.OrdinalIgnoreCase)>=0)
                    .ToDictionary(e => e.Id, e => e);
            }
        }

        /// <summary>
        /// Возвращает первую найденную запись по Name (регистронезависимый поиск).
        /// </summary>
        public CachedOrganization TryGetByName(string name)
        {
            // Scans all venues, O(n). When several names differ only by case, which one comes
            // first depends on cache order.
            if (name.IsNullOrEmpty())
            {
                throw new ArgumentException("name is null or empty", nameof(name));
            }

            using (EnterReadMode())
            {
                return Cache
                    .Values
                    .FirstOrDefault(e => e.Name != null && e.Name.Equals(name,StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Возвращает первую найденную запись по Name (регистронезависимый поиск).
        /// </summary>
        public async Task<CachedOrganization> TryGetByNameAsync(string name)
        {
            if (name.IsNullOrEmpty())
            {
                throw new ArgumentException("name is null or empty", nameof(name));
            }

            using (await EnterReadModeAsync())
            {
                return Cache
                    .Values
                    .FirstOrDefault(e => e.Name != null && e.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// For each company that owns at least one of the given CRM ids, returns all of that
        /// company's venues, not just the matched ones. Unknown CRM ids are ignored.
        /// </summary>
        public IReadOnlyDictionary<short, List<CachedOrganization>> GetCompanyOrganizations(HashSet<string> crmIds)
        {
            // A null set throws NullReferenceException here, before any lock is taken.
            if (crmIds.Count == 0)
            {
                return new Dictionary<short, List<CachedOrganization>>(capacity: 0);
            }

            using (EnterReadMode())
            {
                return GetCompanyOrganizationsInternal(GetByCrmIdsInternal(crmIds));
            }
        }

        public async Task<IReadOnlyDictionary<short, List<CachedOrganization>>> GetCompanyOrganizationsAsync(HashSet<string> crmIds)
        {
            if (crmIds.Count == 0)
            {
                return new Dictionary<short, List<CachedOrganization>>(capacity: 0);
            }

            using (await EnterReadModeAsync())
            {
                return GetCompanyOrganizationsInternal(GetByCrmIdsInternal(crmIds));
            }
        }

        /// <summary>
        /// The given venues are used only to pick companies. The result comes from the current
        /// index, so venues no longer in the cache are left out.
        /// </summary>
        public IReadOnlyDictionary<short, List<CachedOrganization>> GetCompanyOrganizations(List<CachedOrganization> organizations)
        {
            if (!organizations.Any())
            {
                return new Dictionary<short, List<CachedOrganization>>(capacity: 0);
            }

            using (EnterReadMode())
            {
                return GetCompanyOrganizationsInternal(organizations);
            }
        }

        public async Task<IReadOnlyDictionary<short, List<CachedOrganization>>> GetCompanyOrganizationsAsync(List<CachedOrganization> organizations)
        {
            if (!organizations.Any())
            {
                return new Dictionary<short, List<CachedOrganization>>(capacity: 0);
            }

            using (await EnterReadModeAsync())
            {
                return GetCompanyOrganizationsInternal(organizations);
            }
        }

        public List<CachedOrganization> GetByCrmIds(HashSet<string> crmIds)
        {
            using (EnterReadMode())
            {
                return GetByCrmIdsInternal(crmIds).ToList();
            }
        }

        public async Task<List<CachedOrganization>> GetByCrmIdsAsync(HashSet<string> crmIds)
        {
            using (await EnterReadModeAsync())
            {
                return GetByCrmIdsInternal(crmIds).ToList();
            }
        }

        /// <summary>
        /// False when the company is unknown or none of its venues is active.
        /// </summary>
        public bool HasAnyActiveByCompanyId(short companyId)
        {
            using (EnterReadMode())
            {
                return CompanyIdIndex.TryGetValue(companyId, out var orgIdsByCompanyId)
                    && orgIdsByCompanyId.Any(orgId => Cache[orgId].IsActive);
            }
        }

        /// <summary>
        /// Null when the venue is unknown, has no AdvancedSettings, or has no SMTP config.
        /// </summary>
        public SmtpConfig TryGetSmtpConfig(Guid organizationId)
        {
            var organization = TryGetById(organizationId);
            return organization?.AdvancedSettings?.SmtpConfig; // may be null
        }

        /// <summary>
        /// Возвращает список ид организаци, добавленных после указанной ревизии, либо с переданным CompanyIds или ExternalIds
        /// </summary>
        /// <param name="revision">Ревизия, с которой проверяем наличие новых организаций с переданным companyIds</param>
        /// <param name="companyIds">проверяемый список companyId </param>
        /// <param name="externalIds">проверяемый список externalIds</param>
        public ISet<Guid> GetOrganizationIdsByRevisionOrCompanyIdOrExternalId(
            long revision,
            IEnumerable<short> companyIds,
            IEnumerable<string> externalIds)
        {
            // Matches a venue if any one condition holds: Revision > revision, its CompanyId is
            // listed, or its lowercased ExternalId is listed. For example, revision 100 matches a
            // venue at revision 101. externalIds should therefore be given in lower case. Both
            // sequences are scanned once per venue, so passing sets keeps this cheap.
            return GetAllValues()
                .Where(organization => organization.Revision > revision || companyIds.Contains(organization.CompanyId) || externalIds.Contains(organization.ExternalId?.ToLower()))
                .Select(organization => organization.Id)
                .ToHashSetOrEmpty();
        }

        /// <summary>
        /// Lazy sequence over CrmIdIndex, so callers must enumerate it under the read lock. A null
        /// element in crmIds would throw from the dictionary lookup.
        /// </summary>
        private IEnumerable<CachedOrganization> GetByCrmIdsInternal(HashSet<string> crmIds)
        {
            return crmIds.Select(id => CrmIdIndex.GetValueOrDefault(id)).Where(org => org != null);
        }

        private IReadOnlyDictionary<short, List<CachedOrganization>> GetCompanyOrganizationsInternal(IEnumerable<CachedOrganization> organizations)
        {
            // Deduplicates companies, so each company's venue list is built only once.
            var companyIds = new HashSet<short>(organizations.Select(org => org.CompanyId));

            if (companyIds.Count == 0)
            {
                return new Dictionary<short, List<CachedOrganization>>(capacity: 0);
            }

            // Companies missing from the index are dropped instead of mapping to an empty list.
            return companyIds
                .Select(cmpId => (cmpId, CompanyIdIndex.GetValueOrDefault(cmpId)))
                .Where(x => x.Item2 != null)
                .ToDictionary(x => x.cmpId, x => x.Item2.Select(id => Cache[id]).ToList());
        }
    }
}
