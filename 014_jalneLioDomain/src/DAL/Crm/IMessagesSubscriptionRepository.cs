/*
 * Declares lookups for message subscriptions, merged to network level. Lookups run by organization
 * or network, by id for a given user, by name, and by time windows for repeatable and currently
 * active subscriptions.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Crm;
using jalneLio.Domain.BO.DaldeZa;

using NHibernate;

namespace jalneLio.Domain.DAL.Crm
{
    public interface IMessagesSubscriptionRepository : IMergedToNetworkRepository<MessagesSubscription>
    {
        /// <summary>
        /// The two bools select whether inactive and repeatable subscriptions are included in the
        /// list.
        /// </summary>
        IList<MessagesSubscription> GetAllForOrganizationOrNetwork(
            ISession session,
            Organization organization,
            Network network,
            bool showInactive,
            bool showRepeatable);
        /// <summary>
        /// Takes a DaldeZaLoginEntry user alongside the id, so the lookup is scoped to that user.
        /// </summary>
        MessagesSubscription GetByIdForUserIfExists(ISession session, Guid subscriptionId, DaldeZaLoginEntry user);
        /// <summary>
        /// Returns a map from each subscription to a DateTime, chosen within the from and to window
        /// and a maxRelevantTime span.
        /// </summary>
        IDictionary<MessagesSubscription, DateTime> GetCurrentRepeatableSubscriptionsToExecute(ISession session, DateTime periodFrom, DateTime periodTo, TimeSpan maxRelevantTime);
        IList<MessagesSubscription> GetAllActiveRepeatableSubscriptions(ISession session, DateTime periodTo);
        IList<MessagesSubscription> GetAllConfiguredAndActiveNow(ISession session);
        MessagesSubscription GetByName(ISession session, Organization organization, Network network, string name);

    }
}
