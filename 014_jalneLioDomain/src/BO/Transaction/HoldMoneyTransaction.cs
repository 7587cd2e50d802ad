#nullable enable
using System;
using System.ComponentModel.DataAnnotations.Schema;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.DAL.Counter;

namespace jalneLio.Domain.BO.Transaction
{
	/// <summary>
	/// Используется при заказе на сумму больше баланса кошелька.
	/// Получаем токен с сайта и уменьшаем баланс.
	/// </summary>
	public class HoldMoneyTransaction : MoneyWalletTransaction
	{
		/// <summary>
		/// Required by NH
		/// </summary>
		protected HoldMoneyTransaction()
			: base() { }

		/// <summary>
		/// A hold must have a sum of zero or less, because it takes money out of the wallet. The
		/// optional transactionId lets the caller fix the Id in advance.
		/// </summary>
		public HoldMoneyTransaction(ApiClientLoginEntry apiClient, UserWallet uw, decimal sum, decimal balanceBefore, Guid? terminalGroupId, Guid? transactionId = null, DateTimeOffset? createdOn = null)
			: base(uw, sum, balanceBefore, createdOn, terminalGroupId)
		{
			if (Sum > 0)
			{
				throw new ArgumentException("Sum cannot be greater than zero.");
			}
			ApiClient = apiClient;
			if (transactionId.HasValue)
			{
				// This replaces the Id that the base set, so the caller must keep it unique.
				Id = transactionId.Value;
			}
		}

		public override TransactionType TransactionType => TransactionType.HoldMoney;

		public virtual ApiClientLoginEntry? ApiClient { get; set; }

		public virtual Guid? ApiClientId => ApiClient?.Id;
	}
}
