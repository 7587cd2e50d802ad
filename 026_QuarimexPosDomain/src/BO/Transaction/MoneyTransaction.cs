using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	public abstract class MoneyTransaction : Transaction
	{
		protected MoneyTransaction() { }

		/// <summary>
		/// Sum has no sign check here; callers decide whether negatives are allowed.
		/// </summary>
		protected MoneyTransaction(Guid orderId, DateTimeOffset createdOn, decimal sum)
			: base(orderId, createdOn)
		{
			Sum = sum;
		}

		protected MoneyTransaction(DateTimeOffset createdOn, decimal sum)
			: base(createdOn)
		{
			Sum = sum;
		}

		/// <summary>
		/// Возвращает или задает сумму операции в валюте Кошелька.
		/// </summary>
		public virtual decimal Sum { get; set; }

		/// <summary>
		/// Shares its value with Transaction.ActionId, whatever the static type of the reference.
		/// </summary>
		public new virtual Guid? ActionId { get => base.ActionId; set => base.ActionId = value; }
	}
}
