/*
 * Transaction recording that a guest category is assigned to a guest, with optional order,
 * campaign and action ids. Only the constructor or a subclass can set the category id.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public class SetGuestCategoryTransaction : Transaction
    {
        protected SetGuestCategoryTransaction()
        {
        }

        public SetGuestCategoryTransaction(Guest guest, Guid guestCategoryId, 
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

        /// <summary>
        /// Overriding Guest with a plain auto-property gives this class its own storage for the
        /// guest. Reads and writes through any reference use this storage, not the base property's.
        /// </summary>
        public override Guest Guest { get; set; }

    }
}
