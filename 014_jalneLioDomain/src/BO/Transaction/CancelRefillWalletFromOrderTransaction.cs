/*
 * Cancels a wallet refill made from an order and undoes the parent's balance contribution. Unlike
 * the payment cancellation, Count comes from the caller rather than the parent and is not
 * range-checked. PosBalanceBefore is left for the caller to set.
 */
#nullable enable
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Enums;
using jalneLio.Domain.DAL.Counter;

namespace jalneLio.Domain.BO.Transaction
{
	public class CancelRefillWalletFromOrderTransaction : CancelMoneyWalletTransaction<RefillWalletFromOrderTransaction>, IPosBalanceModifyingTransaction, IAffectCountersTransactionInfo, IIntegerTransaction
	{
		/// <summary>
		/// Required by NH
		/// </summary>
		protected CancelRefillWalletFromOrderTransaction()
			: base() { }

		public CancelRefillWalletFromOrderTransaction(RefillWalletFromOrderTransaction parent, int? count, decimal? balanceBefore, DateTimeOffset? createdOn = null, Guid? terminalGroupId = null)
			: base(parent, balanceBefore, createdOn, terminalGroupId)
		{
			Count = count;
		}

		public virtual decimal? PosBalanceBefore { get; set; }

		public virtual int? Count { get; set; }

		public override TransactionType TransactionType => TransactionType.CancelRefillWalletFromOrder;

		[CompanyExportIgnore]
		Guid? IAffectCountersTransactionInfo.WalletId => WalletId;
		
		public override decimal GetBalanceContribution(UserWallet userWallet)
		{
			// A parent contribution of 100 yields -100 here, so parent and cancellation sum to
			// zero.
			return -ParentTransaction.GetBalanceContribution(userWallet);
		}
	}
}
