/*
 * Cancels a HoldMoneyFromOrderTransaction by mirroring it. Its count is the negated parent count,
 * and its balance contribution is the negated parent contribution, so the hold and its
 * cancellation add up to zero.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using jalneLio.Common.Domain;
using jalneLio.Common.Enums;
using jalneLio.Domain.DAL.Counter;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Transaction
{
	public class CancelHoldMoneyFromOrderTransaction : CancelMoneyWalletTransaction<HoldMoneyFromOrderTransaction>, IIntegerTransaction, IAffectCountersTransactionInfo, IPosBalanceModifyingTransaction
	{
		[UsedImplicitly]
		protected CancelHoldMoneyFromOrderTransaction() { }

		public CancelHoldMoneyFromOrderTransaction(HoldMoneyFromOrderTransaction parent, DateTimeOffset? createdOn = null, Guid? terminalGroupId = null) : base(parent, null, createdOn, terminalGroupId)
		{
			if (Sum < 0 || Count < 0)
			{
				throw new ArgumentException("Sum and Count cannot be less than zero.");
			}
			// For example, a parent with Count 3 gives this transaction Count -3.
			Count = -parent.Count;
		}

		public override WalletNotificationType WalletNotificationType => WalletNotificationType.None;

		public virtual int? Count { get; set; }

		public override TransactionType TransactionType => TransactionType.CancelHoldMoneyFromOrder;

		[CompanyExportIgnore]
		Guid? IAffectCountersTransactionInfo.WalletId => WalletId;

		public virtual decimal? PosBalanceBefore { get; set; }

		/// <summary>
		/// For the same wallet, a parent contribution of 150 gives -150 here.
		/// </summary>
		public override decimal GetBalanceContribution(UserWallet userWallet)
		{
			return -ParentTransaction.GetBalanceContribution(userWallet);
		}
	}
}
