/*
 * Queries and updates guest-change subscriptions in a caller-supplied ISession. Filters can be an
 * organization, a network, a company id, a subscription id or the creating API login entry.
 */
using System;
using System.Collections.Generic;
using jalneLio.Domain.BO;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface IGuestChangedSubscriptionRepository : IMergedToNetworkRepository<GuestChangedSubscription>
    {
        /// <summary>
        /// Takes the same filters as the list method that follows, so a count and its list can be
        /// requested with matching arguments; url and includeDeleted may be omitted.
        /// </summary>
        int GetCount(ISession session, Organization organization, Network network, Guid? apiLoginEntryId, 
            string url = null, bool includeDeleted = false);
        IList<GuestChangedSubscription> GetByOrganizationAndNetworkAndApiClientLoginEntryId(ISession session,
            Organization organization, Network network, Guid? apiLoginEntryId, string url = null, bool includeDeleted = false);
        IList<GuestChangedSubscription> GetAllByOrganizationOrNetworkId(ISession session, Guid organizationOrNetworkId, bool includeDeleted = false);
        IList<GuestChangedSubscription> GetActiveWithNullApiLoginEntry(ISession session, Guid organizationOrNetworkId,
            bool onlyWithBatchSendingSupport);
        GuestChangedSubscription TryGetActiveById(ISession session, Guid id);
        GuestChangedSubscription TryGetActiveSubscriptionById(ISession session, Organization organization, Network network, Guid subscriptionId);
        GuestChangedSubscription TryGetActiveSubscriptionByCompanyId(ISession session, short companyId, Guid subscriptionId);
        IList<GuestChangedSubscription> GetAllByCreatorId(ISession session, Guid apiLoginEntryId, bool includeDeleted);
        /// <summary>
        /// Bulk updates keyed by raw Guids rather than entities. One assigns a network to an
        /// organization's subscriptions; the next replaces the old pattern organization id with a
        /// new one on a network's subscriptions.
        /// </summary>
        void SetNetworkForOrganizationSubscriptions(ISession session, Guid organization, Guid networkId);

        void UpdatePatternOrganizationForNetworkSubscriptions(ISession session, Guid networkId, Guid oldPatternOrganizationId,
            Guid newPatternOrganizationId);
    }
}
