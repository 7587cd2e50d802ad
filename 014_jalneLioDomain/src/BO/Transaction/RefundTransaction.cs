/*
 * Records an order refund under an external transaction id, with its company taken from the
 * order's organization.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.JalneLioOperations;

namespace jalneLio.Domain.BO.Transaction
{
    /// <summary>
    /// Транзакция отмены заказа.
    /// </summary>
    [Obsolete]
    public class RefundTransaction : Transaction, IWithExternalIdTransaction
    {
        private JalneLioOrder order;

        protected RefundTransaction() { }

        /// <summary>
        /// The base receives order.Organization.Company, so the order and its organization are read
        /// in the base call before the body's null check.
        /// </summary>
        public RefundTransaction(JalneLioOrder order, SpecificLoginInfo user, Guid externalTransactionId)
            : base(order.Organization.Company)
        {
            this.order = order ?? throw new ArgumentNullException(nameof(order));
            SpecificLoginInfo = user;
            ExternalTransactionId = externalTransactionId;
        }

        public override TransactionType TransactionType => TransactionType.Refund;
        /// <summary>
        /// Overrides the base Order with a plain field, so setting it here does not update OrderId
        /// the way the base setter does.
        /// </summary>
        public override JalneLioOrder Order
        {
            get { return order; }
            set { order = value; }
        }

        public virtual Guid? ExternalTransactionId { get; set; }
    }
}
