/*
 * Binds a guest category to a messages subscription. The subscription is the Link and its Id is
 * the LinkId, while the base class holds the category and, through it, the company.
 */
using jalneLio.Common.Domain;
using jalneLio.Domain.BO.Crm;
using System;

namespace jalneLio.Domain.BO.DaldeZa
{
    [CompanyExportFileName("GcToMessageSubsBinding")]
    public class GuestCategoryToMessagesSubscriptionBinding : BaseGuestCategoryBinding
    {
        [CompanyExportDbColumnName("MessagesSubscriptionId")]
        public virtual MessagesSubscription Link { get; protected set; }

        [CompanyExportIgnore]
        public override Guid LinkId => Link.Id;

        protected GuestCategoryToMessagesSubscriptionBinding() {}

        public GuestCategoryToMessagesSubscriptionBinding(MessagesSubscription link, GuestCategory category)
            : base(category)
        {
            Link = link;
        }
    }
}
