/*
 * Shared base for cancellations that point back to the wallet transaction they reverse. The
 * constructor takes the parent's login, wallet and order, and stores its Sum with the opposite
 * sign, so 30 becomes -30.
 */
#nullable enable
using System;
using System.ComponentModel.DataAnnotations.Schema;
using jalneLio.Common.Domain;

namespace jalneLio.Domain.BO.Transaction
{
	public abstract class CancelMoneyWalletTransaction<T> : MoneyWalletTransaction, ICancelTransaction<T> where T : MoneyWalletTransaction
	{
		/// <summary>
		/// Required by NH
		/// </summary>
		protected CancelMoneyWalletTransaction() { }

		protected CancelMoneyWalletTransaction(T parent, decimal? balanceBefore, DateTimeOffset? createdOn = null, Guid? terminalGroupId = null)
			: base(parent.SpecificLoginInfo, parent.WalletId, -parent.Sum, balanceBefore, createdOn, terminalGroupId)
		{
			Order = parent.Order;
			// The cancellation keeps the parent object, and its id is read through it.
			ParentTransaction = parent;
		}

		[CompanyExportReferenceById]
		[CompanyExportDbColumnName("ParentTransaction")]
		public virtual T ParentTransaction { get; protected set; }

		public virtual Guid ParentTransactionId => ParentTransaction.Id;
	}
}
