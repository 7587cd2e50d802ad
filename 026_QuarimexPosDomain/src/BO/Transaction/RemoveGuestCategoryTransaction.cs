/*
 * Two transaction records: one removes a category from a guest, the other marks that an order was
 * reset. Each takes its creation time from the caller.
 */
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	public class RemoveGuestCategoryTransaction : Transaction
	{
		protected RemoveGuestCategoryTransaction() { }

		/// <summary>
		/// orderId may be null, so a category removal need not belong to an order.
		/// </summary>
		public RemoveGuestCategoryTransaction(Guest guest, Guid guestCategoryId, Guid? orderId, DateTimeOffset createdOn, string description, Guid? marketingCampaignId, Guid? actionId)
			: base(orderId, createdOn)
		{
			Guest = guest;
			GuestCategoryId = guestCategoryId;
			Description = description;
			MarketingCampaignId = marketingCampaignId;
			ActionId = actionId;
		}

		public virtual Guid GuestCategoryId
		{
			get;
			protected set;
		}
	}

	/// <summary>
	/// Marks a reset of an order.
	/// </summary>
	public class ResetOrderTransaction : Transaction
	{
		/// <summary>
		/// The order must not be null; only its Id is kept, and no guest is set.
		/// </summary>
		public ResetOrderTransaction(PosOrder order, DateTimeOffset createdOn) : base(createdOn)
		{
			if (order == null)
				throw new ArgumentNullException("order");

			OrderId = order.Id;
		}

		public ResetOrderTransaction() { }
	}
}
