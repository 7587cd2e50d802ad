/*
 * Money transaction recording a closed order for a guest.
 */
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.Deliveries;
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction {
    public class CloseOrderTransaction : MoneyTransaction
    {
        /// <summary>
        /// Like AbortOrderTransaction, passes the order's Id and SumAfterAllDiscounts to the base
        /// constructor. It also stores the guest, which is not checked for null.
        /// </summary>
        public CloseOrderTransaction(PosOrder order, Guest guest, DateTimeOffset createdOn)
            : base(order.Id, createdOn, order.SumAfterAllDiscounts)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }
            Guest = guest;
        }

        protected CloseOrderTransaction()
        {
        }
    }
}
