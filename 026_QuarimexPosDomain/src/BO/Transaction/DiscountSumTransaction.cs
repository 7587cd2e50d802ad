/*
 * Confirmed discount on an order, which DiscountSumTransactionUnconfirmed.GetConfirmed builds.
 */
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	public class DiscountSumTransaction : MoneyTransaction
	{
		protected DiscountSumTransaction() { }

		public DiscountSumTransaction(
			DateTimeOffset createdOn,
			Guest guest,
			Guid orderId,
			decimal sum,
			Guid? marketingCampaignId,
			Guid? actionId) : base(orderId, createdOn, sum)
		{
			Guest = guest;
			// Both ids may be null. ActionId is stored through MoneyTransaction into
			// Transaction.ActionId.
			MarketingCampaignId = marketingCampaignId;
			ActionId = actionId;
			OrderId = orderId;
		}
	}
}
