using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	/// <summary>
	/// <b>Неподтвержденное</b> списание суммы со вклада. Желательно использовать именно его для учета списаний,
	/// если при этом нельзя однозначно определить конкрентный счет, с которого будет произведено списание.
	/// </summary>
	public class DiscountSumTransactionUnconfirmed : TransactionUnconfirmed
	{
		/// <summary>
		/// Protected parameterless constructor for NHibernate, which needs it to materialise and
		/// proxy the entity.
		/// </summary>
		protected DiscountSumTransactionUnconfirmed() { }

		public DiscountSumTransactionUnconfirmed(
			DateTimeOffset createdOn,
			Guest guest,
			PosOrder order,
			decimal sum,
			Guid marketingCampaignId,
			Guid actionId)
		{
			CreatedOn = createdOn;
			Guest = guest;
			// Only the order id is kept, so order must not be null or this throws
			// NullReferenceException.
			OrderId = order.Id;
			Sum = sum;
			MarketingCampaignId = marketingCampaignId;
			ActionId = actionId;
		}

		/// <summary>
		/// Возвращает или задает сумму начисления в валюте Счета.
		/// </summary>
		public virtual decimal Sum { get; set; }

		/// <summary>
		/// Возвращает подтвержденный аналог этой транзакции. И подтвержденная и неподтвержденная транзакция имеют одинаковый Id.
		/// </summary>
		/// <param name="guest">
		/// Подтвержденный гость-владелец транзакции. Подтверждение требуется, т к может быть создана либо новая транзакция, либо
		/// будет изменен уже существующий экземпляр. В любом случае нужен владелец транзакции и создаваемые экземпляры (по крайней мере
		/// их можно разделить на 2 категории).
		/// </param>
		/// <returns>Подтвержденный экземпляр.</returns>
		public override Transaction GetConfirmed(Guest guest)
		{
			// OrderId.Value throws if OrderId is null. The guest argument becomes the owner, and
			// Id, Description and LoyaltyProgramCode are carried over, as in the other
			// unconfirmed transactions.
			return new DiscountSumTransaction(CreatedOn, guest, OrderId.Value, Sum, MarketingCampaignId, ActionId)
			{
				Id = Id,
				Description = Description,
				LoyaltyProgramCode = LoyaltyProgramCode
			};
		}
	}
}
