/*
 * Reverses a payment made from a certificate. The constructor rejects negative sums, and
 * PosBalanceBefore can be set after creation. Order lookup goes to the parent payment, so a
 * cancellation finds the same order as the payment it undoes.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.JalneLioOperations;
using jalneLio.Domain.BO.Transaction;
using jalneLio.Domain.Helpers;

namespace jalneLio.Domain.BO.CertificateTransaction
{
	public class CancelPayFromCertificateTransaction : CancelMoneyCertificateTransaction<PayFromCertificateTransaction>, IPosBalanceModifyingTransaction
	{
		#region Protected constructors

		protected CancelPayFromCertificateTransaction()
		{
		}

		#endregion

		#region Public constructors

		/// <summary>
		/// No terminal group id is passed on, so cancellations created here have TerminalGroupId
		/// null.
		/// </summary>
		public CancelPayFromCertificateTransaction(Guid id, PayFromCertificateTransaction parent, Organization organization, decimal sum,
			decimal? balanceBefore, Guid? programId, DateTimeOffset? createdOn = null)
			: base(id, parent, organization, sum, balanceBefore, programId, createdOn)
		{
			// The check runs after the base has stored Sum, so a negative sum throws and the
			// object is discarded; a sum of zero is accepted.
			if (Sum < 0)
				throw new ArgumentException("Sum cannot be less than zero.");
		}

		#endregion
		
		#region Properties

		public virtual decimal? PosBalanceBefore { get; set; }

		#endregion

		#region Base class overrides

		public override TransactionType TransactionType => TransactionType.CancelPayFromCertificate;

		/// <summary>
		/// Delegates to the parent payment, which returns null when it has no order id or no
		/// provider.
		/// </summary>
		public override JalneLioOrder TryGetOrderById(IOrderProvider orderProvider)
		{
			return ParentTransaction.TryGetOrderById(orderProvider);
		}

		#endregion
	}
}
