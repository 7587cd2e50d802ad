/*
 * Records assigning a category to a guest, optionally within an order, with the same fields as
 * RemoveGuestCategoryTransaction.
 */
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	public class SetGuestCategoryTransaction : Transaction
	{
		protected SetGuestCategoryTransaction() { }

		public SetGuestCategoryTransaction(Guest guest, Guid guestCategoryId, Guid? orderId, DateTimeOffset createdOn, string description, Guid? marketingCampaignId, Guid? actionId)
			: base(orderId, createdOn)
		{
			Guest = guest;
			GuestCategoryId = guestCategoryId;
			Description = description;
			MarketingCampaignId = marketingCampaignId;
			ActionId = actionId;
		}

		/// <summary>
		/// Overrides Guest with its own auto-property, so this class does not use the storage
		/// behind the base property.
		/// </summary>
		public override Guest Guest
		{
			get;
			set;
		}

		public virtual Guid GuestCategoryId
		{
			get;
			protected set;
		}
	}
}
