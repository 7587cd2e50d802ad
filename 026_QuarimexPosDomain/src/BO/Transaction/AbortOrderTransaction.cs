/*
 * Money transaction recording an aborted order.
 */
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.Deliveries;
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction {
    public class AbortOrderTransaction : MoneyTransaction
    {
        /// <summary>
        /// Passes the order's Id, the caller's createdOn and the order's SumAfterAllDiscounts to
        /// the MoneyTransaction base constructor.
        /// </summary>
        public AbortOrderTransaction(PosOrder order, DateTimeOffset createdOn)
            : base(order.Id, createdOn, order.SumAfterAllDiscounts)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }
        }

        public AbortOrderTransaction()
        {
        }
    }
}
