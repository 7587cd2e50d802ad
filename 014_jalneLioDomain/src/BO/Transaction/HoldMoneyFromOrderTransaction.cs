/*
 * Records money held against an order for a wallet, optionally linked to the HoldMoneyTransaction
 * it follows. It sends no wallet notification, and its balance method never changes the balance;
 * for integer wallets it only demands that Count be set. ExternalTransactionId, Count and
 * PosBalanceBefore are left for the caller.
 */
#nullable enable
using System;
using System.ComponentModel.DataAnnotations.Schema;
using jalneLio.Common.Domain;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.JalneLioOperations;
using jalneLio.Domain.DAL.Counter;

namespace jalneLio.Domain.BO.Transaction
{
	public class HoldMoneyFromOrderTransaction : MoneyWalletTransaction, IWithExternalIdTransaction, IIntegerTransaction, IAffectCountersTransactionInfo, IPosBalanceModifyingTransaction
	{
		/// <summary>
		/// Required by NH
		/// </summary>
		protected HoldMoneyFromOrderTransaction()
			: base() { }

		public HoldMoneyFromOrderTransaction(SpecificLoginInfo sli, Guid walletId, JalneLioOrder order, decimal sum, decimal balanceBefore, DateTimeOffset? createdOn = null, HoldMoneyTransaction? parentTransaction = null,
			Guid? terminalGroupId = null)
			: base(sli, walletId, sum, balanceBefore, createdOn, terminalGroupId)
		{
			Order = order;
			// Without a parent hold, ParentTransaction and ParentTransactionId stay null.
			if (parentTransaction != null)
			{
				ParentTransaction = parentTransaction;
			}
		}

		public override WalletNotificationType WalletNotificationType => WalletNotificationType.Nothing;

		public override TransactionType TransactionType => TransactionType.HoldMoneyFromOrder;

		public virtual int? Count { get; set; }

		public virtual Guid? ExternalTransactionId { get; set; }

		[CompanyExportIgnore]
		Guid? IAffectCountersTransactionInfo.WalletId => WalletId;

		/// <summary>
		/// Ссылка на родительскую транзакцию типа HoldMoney;
		/// </summary>
		public virtual HoldMoneyTransaction? ParentTransaction { get; protected set; }

		public virtual Guid? ParentTransactionId => ParentTransaction?.Id;

		public virtual decimal? PosBalanceBefore { get; set; }

		/// <inheritdoc />
		public override decimal GetBalanceContribution(UserWallet userWallet)
		{
			// Non-integer wallets get 0 with no checks.
			if (!userWallet.Wallet.IsInteger)
			{
				return 0;
			}

			// On an integer wallet a null Count throws, while a Count of 5 returns 0. The result
			// is 0 either way, so the method acts only as a guard.
			if (!Count.HasValue)
			{
				throw new InvalidOperationException($"Attempt to apply {GetType().Name} transaction {Id} for integer user wallet {userWallet.Id}, while the transaction has empty Count value");
			}

			return 0;
		}
	}
}
