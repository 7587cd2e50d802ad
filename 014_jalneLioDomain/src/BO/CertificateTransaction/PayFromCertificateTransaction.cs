/*
 * Records a payment made from a certificate against an order. It adds the order id and the POS
 * balance before the payment, and finds its order through an IOrderProvider. There is no public
 * constructor, so OrderId can only be set by this class or its subclasses.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.JalneLioOperations;
using jalneLio.Domain.BO.Transaction;
using jalneLio.Domain.Helpers;

namespace jalneLio.Domain.BO.CertificateTransaction
{
	public class PayFromCertificateTransaction : MoneyCertificateTransaction, IPosBalanceModifyingTransaction
	{
		protected PayFromCertificateTransaction()
		{ }

		public virtual Guid OrderId { get; protected set; }
		public virtual decimal? PosBalanceBefore { get; set; }

		public override TransactionType TransactionType => TransactionType.PayFromCertificate;

		/// <summary>
		/// Returns null when the order id is empty or no provider is given; otherwise it returns
		/// whatever the provider's lookup yields. A cancellation of this payment reuses this
		/// lookup.
		/// </summary>
		public override JalneLioOrder TryGetOrderById(IOrderProvider orderProvider)
		{
			if (OrderId == Guid.Empty)
				return null;

			if (orderProvider == null)
				return null;

			return orderProvider.GetOrderById(OrderId); 
		}
	}
}
