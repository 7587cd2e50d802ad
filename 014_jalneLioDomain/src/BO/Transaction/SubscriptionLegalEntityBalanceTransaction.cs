/*
 * Charges a legal entity's balance for a messages subscription, and copies the subscription's
 * organization and network onto the transaction. The legal entity is handed to the base
 * constructor; the rest is stored in fields that only this class and its subclasses can set.
 */
using System;
using jalneLio.Domain.BO.Crm;

namespace jalneLio.Domain.BO.Transaction
{
    public class SubscriptionLegalEntityBalanceTransaction : LegalEntityBalanceTransaction, IOrganizationAndNetworkLinkedToBothEntity
    {
        private Organization organization;
        private Network network;
        private MessagesSubscription subscription;

        public virtual Organization Organization
        {
            get { return organization; }
            protected set { organization = value; }
        }

        public virtual Network Network
        {
            get { return network; }
            protected set { network = value; }
        }

        public virtual MessagesSubscription Subscription
        {
            get { return subscription; }
            protected set { subscription = value; }
        }

        protected SubscriptionLegalEntityBalanceTransaction()
        {
        }

        /// <summary>
        /// The base constructor reads subscription.LegalEntity before the body's null check runs.
        /// </summary>
        public SubscriptionLegalEntityBalanceTransaction(MessagesSubscription subscription) 
            : base(subscription.LegalEntity)
        {
            if (subscription == null) throw new ArgumentNullException(nameof(subscription));
            this.subscription = subscription;
            // Organization and network are copied once at construction and do not follow later
            // changes to the subscription.
            organization = subscription.Organization;
            network = subscription.Network;
        }
    }
}
