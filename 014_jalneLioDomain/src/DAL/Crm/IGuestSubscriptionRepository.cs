/*
 * Declares data access for guest subscriptions to a MessagesSubscription. It previews subscriber
 * names by filters, pages through subscriptions, adds guests matched by filters and includes or
 * excludes guests by id, all within a caller's NHibernate session.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Crm;

using NHibernate;

namespace jalneLio.Domain.DAL.Crm
{
    public interface IGuestSubscriptionRepository : IRepository<GuestSubscription>
    {
        /// <summary>
        /// The birthday and both last-visit bounds are nullable DateTime values, so each filter can
        /// be passed as null. The approximate execution date is required, and names come back as
        /// strings.
        /// </summary>
        IList<string> GetSubscribersNames(
            ISession session,
            MessagesSubscription subscription, 
            DateTime? birthday,
            DateTime? minLastVisitDate,
            DateTime? maxLastVisitDate,
            IList<Guid> categories,
            DateTime approximateExecutionDate);
        /// <summary>
        /// skipEmptyEmails defaults to false. The sorted variant below drops that flag and adds a
        /// pageNumber to page by batchSize.
        /// </summary>
        IList<GuestSubscription> GetGuestSubscriptions(ISession session, MessagesSubscription messageSubscription, int batchSize, bool skipEmptyEmails = false);
        IList<GuestSubscription> GetGuestSubscriptionsSorted(ISession session, MessagesSubscription messageSubscription, int batchSize, int pageNumber);
        /// <summary>
        /// Unlike GetSubscribersNames, this takes nullable flags for guests without categories and
        /// a category selection type, has no execution date, and returns Guid ids.
        /// </summary>
        IList<Guid> AddByFilters(
            ISession session,
            MessagesSubscription subscription,
            DateTime? birthday,
            DateTime? minLastVisitDate,
            DateTime? maxLastVisitDate,
            bool? getGuestsWithoutCategories,
            GuestCategoriesSelectType? guestCategoriesSelectType,
            IList<Guid> categories);
        /// <summary>
        /// Include and Exclude both take private-login-info ids and return an int.
        /// </summary>
        int Include(ISession session, MessagesSubscription subscription, IList<Guid> privateLoginInfoIds);
        int Exclude(ISession session, MessagesSubscription subscription, IList<Guid> privateLoginInfoIds);

        /// <summary>
        /// Takes only the subscription id and reports, as a bool, whether any guest is bound to it.
        /// </summary>
        bool IsAnyGuestsBinded(ISession session, Guid messagesSubscriptionId);
    }
}
