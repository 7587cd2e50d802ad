namespace Quarimex.Pos.Domain.BO.Transaction
{
    using System;

    using global::jalneLio.Common.Domain.BO.DB;

    /// <summary>
    /// Represents a close order transaction.
    /// </summary>
    public class CloseOrderTransaction : MoneyTransaction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CloseOrderTransaction"/> class.
        /// </summary>
        /// <param name="order">Order considered to be closed by the transaction.</param>
        /// <param name="guest">Guest.</param>
        /// <param name="createdOn">Transaction creation date.</param>
        /// <param name="isDelivery">Is delivery order</param>
        public CloseOrderTransaction(PosOrder order, Guest guest, DateTimeOffset createdOn, bool? isDelivery)
            : base(order.Id, createdOn, order.SumAfterAllDiscounts, order.TerminalGroupId)
        {
            // The base constructor already reads order.Id and SumAfterAllDiscounts. A null order
            // throws NullReferenceException before this check.
            if (order == null)
            {
                throw new ArgumentNullException("order");
            }

            this.Guest = guest;
            // Null means it is not known whether the order is a delivery.
            this.IsDelivery = isDelivery;
        }

        /// <summary>
        /// Needed for NHibernate. Do not use.
        /// </summary>
        protected CloseOrderTransaction()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating if order was delivery.
        /// </summary>
        public virtual bool? IsDelivery { get; set; }
    }
}
