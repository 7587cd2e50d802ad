using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.JalneLioOperations;

namespace jalneLio.Domain.BO.Transaction
{
	/// <summary>
	/// Выполняется по окончании(зовершении/закрытии/оплате) заказа, в котором были применены скидки.
	/// </summary>
	public class DiscountSumTransaction : MoneyTransaction
	{
		/// <summary>
		/// Required by NH
		/// </summary>
		protected DiscountSumTransaction()
			: base() { }

		/// <summary>
		/// The campaign and action ids are optional, and the company is taken from the order's
		/// organization.
		/// </summary>
		public DiscountSumTransaction(JalneLioOrder order, decimal sum, Guid? marketingCampaignId, Guid? actionId, DateTimeOffset? createdOn = null, Guid? terminalGroupId = null)
			: base(order.Organization.Company, sum, terminalGroupId, createdOn)
		{
			MarketingCampaignId = marketingCampaignId;
			ActionId = actionId;
			Order = order;
		}

		public override TransactionType TransactionType => TransactionType.DiscountSum;
	}
}
