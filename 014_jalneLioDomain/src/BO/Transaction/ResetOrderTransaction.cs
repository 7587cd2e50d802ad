/*
 * Marks an order as cancelled; it has only a protected constructor and keeps the order in its own
 * field.
 */
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.JalneLioOperations;

namespace jalneLio.Domain.BO.Transaction
{
    /// <summary>
    /// Транзакция отмены заказа.
    /// </summary>
    public class ResetOrderTransaction : Transaction
    {
        private JalneLioOrder order;

        public override TransactionType TransactionType => TransactionType.ResetOrder;
        /// <summary>
        /// Overriding with a plain field skips the base setter, so OrderId is not updated when
        /// Order is set here.
        /// </summary>
        public override JalneLioOrder Order
        {
            get { return order; }
            set { order = value; }
        }

        protected ResetOrderTransaction()
        {
        }
    }
}
