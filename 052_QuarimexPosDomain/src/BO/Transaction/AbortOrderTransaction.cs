namespace Quarimex.Pos.Domain.BO.Transaction
{
    using System;

    using global::jalneLio.Common.Domain.BO.DB;

    /// <summary>
    /// Represents an abort order transaction.
    /// </summary>
    public class AbortOrderTransaction : MoneyTransaction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AbortOrderTransaction"/> class.
        /// </summary>
        /// <param name="order">Order considered to be aborted by the transaction.</param>
        /// <param name="createdOn">Transaction creation date.</param>
        public AbortOrderTransaction(PosOrder order, DateTimeOffset createdOn)
            : base(order.Id, createdOn, order.SumAfterAllDiscounts, order.TerminalGroupId)
        {
            // The base constructor reads order.Id first. A null order therefore throws
            // NullReferenceException before this check is reached.
            if (order == null)
            {
                throw new ArgumentNullException("order");
            }
        }

        /// <summary>
        /// Needed for NHibernate. Do not use.
        /// </summary>
        public AbortOrderTransaction()
        {
        }
    }
}
