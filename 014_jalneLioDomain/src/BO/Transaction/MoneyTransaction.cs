#nullable enable
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Transaction
{
	/// <summary>
	/// Транзакции бонусной программы, связанные с заказами
	/// </summary>
	public abstract class MoneyTransaction : Transaction
	{
		/// <summary>
		/// Required by NH
		/// </summary>
		protected MoneyTransaction()
			: base() { }

		protected MoneyTransaction(Company company, decimal sum, Guid? terminalGroupId, DateTimeOffset? createdOn = null)
			: base(company, createdOn, terminalGroupId)
		{
			Sum = sum;
		}

		public virtual decimal Sum { get; protected set; }


		/// <summary>
		/// Возвращает, на сколько данная цифровая транзакция изменяет баланс всего кошелька
		/// </summary>
		/// <param name="userWallet"></param>
		/// <returns></returns>
		public virtual decimal GetBalanceContribution(UserWallet userWallet)
		{
			return Sum;
		}
	}
}
