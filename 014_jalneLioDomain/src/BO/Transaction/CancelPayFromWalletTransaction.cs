/*
 * Cancels a payment from a wallet. Sum and Count are both the parent's values negated, and
 * negative results are rejected. The balance contribution is the parent's with its sign flipped,
 * and the organization id comes from the Order copied from the parent payment.
 */
#nullable enable
using System;
using System.ComponentModel.DataAnnotations.Schema;
using jalneLio.Common.Domain;
using jalneLio.Common.Enums;
using jalneLio.Domain.DAL.Counter;

namespace jalneLio.Domain.BO.Transaction
{
	public class CancelPayFromWalletTransaction : CancelMoneyWalletTransaction<PayFromWalletTransaction>, IIntegerTransaction, IPosBalanceModifyingTransaction, IAffectCountersTransactionInfo
	{
		/// <summary>
		/// Required by NH
		/// </summary>
		protected CancelPayFromWalletTransaction()
			: base() { }

		public CancelPayFromWalletTransaction(PayFromWalletTransaction parent, decimal balanceBefore, DateTimeOffset? createdOn = null, Guid? terminalGroupId = null)
			: base(parent, balanceBefore, createdOn, terminalGroupId)
		{
			// Count is stored negated, so a parent Count of -2 becomes 2, and a null parent Count
			// stays null.
			Count = -parent.Count;
			// Comparisons with a null Count are false, so a null Count passes and only Sum is
			// checked. A parent Sum of -30 gives 30, which passes.
			if (Sum < 0 || Count < 0)
			{
				throw new ArgumentException("Sum and Count cannot be less than zero.");
			}
		}

		public virtual int? Count { get; set; }

		/// <inheritdoc />
		[CompanyExportIgnore]
		public virtual Guid OrganizationNetworkId => Order.Organization.Id;

		public virtual decimal? PosBalanceBefore { get; set; }

		public override TransactionType TransactionType => TransactionType.CancelTransaction;

		/// <summary>
		/// Counter handling sees the wallet id through the interface as a nullable value.
		/// </summary>
		[CompanyExportIgnore]
		Guid? IAffectCountersTransactionInfo.WalletId => WalletId;

		public override decimal GetBalanceContribution(UserWallet userWallet)
		{
			return -ParentTransaction.GetBalanceContribution(userWallet);
		}
	}
}
