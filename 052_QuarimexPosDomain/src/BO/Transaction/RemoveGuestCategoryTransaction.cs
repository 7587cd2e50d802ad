/*
 * Transaction recording that a guest category is removed from a guest, with optional order,
 * campaign and action ids. Only the constructor or a subclass can set the category id.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public class RemoveGuestCategoryTransaction : Transaction
    {
        protected RemoveGuestCategoryTransaction()
        {
        }

        /// <summary>
        /// orderId is passed to the base as given, so a null leaves the transaction without an
        /// order.
        /// </summary>
        public RemoveGuestCategoryTransaction(Guest guest, Guid guestCategoryId, 
            Guid? orderId, DateTimeOffset createdOn, string description, Guid? marketingCampaignId, Guid? actionId,
            Guid? terminalGroupId) :
            base(orderId, createdOn, terminalGroupId)
        {
            Guest = guest;
            GuestCategoryId = guestCategoryId;
            Description = description;
            MarketingCampaignId = marketingCampaignId;
            ActionId = actionId;
        }

        public virtual Guid GuestCategoryId { get; protected set; }
    }
}
