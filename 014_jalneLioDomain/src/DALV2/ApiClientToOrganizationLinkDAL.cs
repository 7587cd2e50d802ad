/*
 * Indexes cached links between API clients and organizations by organization id, and answers
 * whether a client holds a given access right in an organization. Reindex groups every cached link
 * by its Organization value into a dictionary of link ids. Each query reads that dictionary and
 * resolves the ids through Cache inside a read-mode scope. The access-right checks first gather an
 * organization's links, then test them for the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Domain.BO.Api;
using Brarovo.Framework.Common;
using jalneLio.Common.Domain.DAL;

namespace jalneLio.Domain.DALV2
{
    public class ApiClientToOrganizationLinkDAL : DAL<CachedApiClientToOrganizationLink, ApiClientToOrganizationLink>
    {
        /// <summary>
        /// Gets the organization's links as a set, then looks for one belonging to this client
        /// whose AccessRight shares at least one bit with the requested flags. For example, a link
        /// holding 0b011 matches a request for 0b010 but not 0b100. A request of 0 never matches.
        /// </summary>
        public bool HasLinkedAccessRight(Guid apiClientLoginEntryId, Guid organizationId, ApiAccessRight accessRight)
        {
            return GetAllByOrganization(organizationId).Any(link =>
                link.ApiClient == apiClientLoginEntryId &&
                (link.AccessRight & accessRight) != 0
            );
        }
        public async Task<bool> HasLinkedAccessRightAsync(Guid apiClientLoginEntryId, Guid organizationId, ApiAccessRight accessRight)
        {
            // Same test as the synchronous overload, but the links are gathered under the async
            // read lock.
            return (await GetAllByOrganizationAsync(organizationId)).Any(link =>
                link.ApiClient == apiClientLoginEntryId &&
                (link.AccessRight & accessRight) != 0
            );
        }

        /// <summary>
        /// Maps an organization id to the ids of all links for it. There is no deleted filter, so
        /// every cached link is indexed.
        /// </summary>
        Dictionary<Guid, List<Guid>> OrganizationIndex = new Dictionary<Guid, List<Guid>>();
        internal ApiClientToOrganizationLinkDAL(ISessionManager sessionManager, ICacheConsistencyManager<ApiClientToOrganizationLink, CachedApiClientToOrganizationLink> consistencyManager) :
            base(sessionManager, Domain.DAL.Repositories.ApiClientToOrganizationLink, consistencyManager) { }
        protected override void Reindex()
        {
            // Builds a new dictionary each time instead of editing the old one, so an id list
            // handed out earlier keeps its old contents. ReindexCustom runs after the swap.
            OrganizationIndex = Cache.Values
                .GroupBy(e => e.Organization)
                .ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToList());

            ReindexCustom();
        }
        public HashSet<CachedApiClientToOrganizationLink> GetAllByOrganization(Guid key)
        {
            using (EnterReadMode())
                return GetAllByOrganizationAsEnumerable(key).ToHashSetOrEmpty();
        }
        public HashSet<CachedApiClientToOrganizationLink> GetAllByOrganization(Guid key, Func<CachedApiClientToOrganizationLink, bool> filter)
        {
            using (EnterReadMode())
                return GetAllByOrganizationAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
        }
        public async Task<HashSet<CachedApiClientToOrganizationLink>> GetAllByOrganizationAsync(Guid key)
        {
            using (await EnterReadModeAsync())
                return GetAllByOrganizationAsEnumerable(key).ToHashSetOrEmpty();
        }
        public async Task<HashSet<CachedApiClientToOrganizationLink>> GetAllByOrganizationAsync(Guid key, Func<CachedApiClientToOrganizationLink, bool> filter)
        {
            using (await EnterReadModeAsync())
                return GetAllByOrganizationAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
        }
        /// <summary>
        /// Lazy, with no IsDeleted filter; it must be enumerated before the caller's read-mode
        /// scope ends, which each public overload does by building a set.
        /// </summary>
        IEnumerable<CachedApiClientToOrganizationLink> GetAllByOrganizationAsEnumerable(Guid key)
        {
            if (!OrganizationIndex.TryGetValue(key, out var ids)) return Array.Empty<CachedApiClientToOrganizationLink>();
            var result = ids.Select(id => Cache[id]);
            return result;
        }
        public ICollection<Guid> GetAllIdsByOrganization(Guid key)
        {
            using (EnterReadMode())
                return OrganizationIndex.TryGetValue(key, out var collection) ? (ICollection<Guid>)collection : Array.Empty<Guid>();
        }
        public bool ExistsByOrganization(Guid key)
        {
            using (EnterReadMode())
                return OrganizationIndex.ContainsKey(key);
        }
        public async Task<bool> ExistsByOrganizationAsync(Guid key)
        {
            using (await EnterReadModeAsync())
                return OrganizationIndex.ContainsKey(key);
        }

    }
}
