/*
 * Declares the revision-tracked repository of links between API clients and organizations. Links
 * are queried from three directions: by client name, by organization, and by Application. Each
 * query except CheckRights runs in a caller-supplied ISession.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.BO.ApplicationMarket;
using NHibernate;

namespace jalneLio.Domain.DAL.Api
{
    public interface IApiClientToOrganizationLinkRepository : IRevisionRepository<ApiClientToOrganizationLink>
    {
        IList<Organization> GetLinkedOrganizations(ISession session, string apiClientName, ApiAccessRight accessRight);
        /// <summary>
        /// The access right is optional; it defaults to null, unlike the other lookups here, which
        /// require one.
        /// </summary>
        IList<ApiClientLoginEntry> GetApiClientsForOrganization(ISession session, Guid organizationId, ApiAccessRight? accessRight = null);
        IList<Organization> GetLinkedOrganizationsByApplication(ISession session, Application application, ApiAccessRight accessRight);
        /// <summary>
        /// Reports only whether a link exists for the pair;
        /// TryGetLinkByOrganizationAndApiClientLoginEntry returns the link itself.
        /// </summary>
        bool CheckLinkExists(ISession session, Guid organizationId, Guid apiClientLoginEntryId);

        ApiClientToOrganizationLink TryGetLinkByOrganizationAndApiClientLoginEntry(ISession session, Guid organizationId, Guid apiClientLoginEntryId);
        ApiClientToOrganizationLink TryGetLinkByOrganizationAndApplication(ISession session, Guid organizationId, Application application);
        IList<ApiClientToOrganizationLink> GetLinksByApiClient(ISession session, string apiClientName);
        /// <summary>
        /// Takes no session and works on a link the caller has already loaded, testing it against
        /// one ApiAccessRight.
        /// </summary>
        bool CheckRights(ApiClientToOrganizationLink apiClientToOrganizationLink, ApiAccessRight checkedApiAccessRight);
        /// <summary>
        /// Returns lightweight ApiClientToOrganizationLinkInfo records for a given revision number
        /// instead of full link entities.
        /// </summary>
        IList<ApiClientToOrganizationLinkInfo> GetByMaxKnownRevisionOptimized(ISession session, long maxKnownRevision);
    }
}
