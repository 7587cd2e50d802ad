/*
 * Records the reversal of a money hold: the base constructor copies wallet, login and order from
 * the held transaction and flips its Sum, and this type adds the API client and undoes the
 * parent's balance effect.
 */
#nullable enable
using System;
using System.ComponentModel.DataAnnotations.Schema;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Api;

namespace jalneLio.Domain.BO.Transaction
{
	public class CancelHoldMoneyTransaction : CancelMoneyWalletTransaction<HoldMoneyTransaction>
	{
		/// <summary>
		/// Required by NH
		/// </summary>
		protected CancelHoldMoneyTransaction()
			: base() { }

		public CancelHoldMoneyTransaction(ApiClientLoginEntry apiClient, HoldMoneyTransaction parent, decimal? balanceBefore, DateTimeOffset? createdOn = null)
			: base(parent, balanceBefore, createdOn)
		{
			// A HoldMoneyTransaction's Sum is zero or negative, so the flipped Sum here is zero or
			// more. A hold of -50 gives 50.
			if (Sum < 0)
			{
				throw new ArgumentException("Sum cannot be less than zero.");
			}
			ApiClient = apiClient;
		}

		public override TransactionType TransactionType => TransactionType.CancelHoldMoney;

		[CompanyExportDbColumnName("ApiClientLoginEntryId")]
		public virtual ApiClientLoginEntry? ApiClient { get; set; }

		public virtual Guid? ApiClientId => ApiClient?.Id;

		public override decimal GetBalanceContribution(UserWallet userWallet)
		{
			// A parent contribution of -50, which is its Sum under the default MoneyTransaction
			// method, becomes +50, so hold and cancel net to zero.
			return -ParentTransaction.GetBalanceContribution(userWallet);
		}
	}
}
