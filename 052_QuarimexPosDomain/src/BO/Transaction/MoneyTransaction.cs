/*
 * Abstract base for transactions that carry a money sum. It adds Sum to Transaction and passes the
 * order, time and terminal group on to the base constructors.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public abstract class MoneyTransaction: Transaction
    {
        protected MoneyTransaction()
        {
        }

        protected MoneyTransaction(Guid orderId, DateTimeOffset createdOn, decimal sum, Guid? terminalGroupId) : base(orderId, createdOn, terminalGroupId)
        {
            Sum = sum;
        }

        /// <summary>
        /// This overload suits transactions not tied to an order, because OrderId stays null unless
        /// it is set later.
        /// </summary>
        protected MoneyTransaction(DateTimeOffset createdOn, decimal sum, Guid? terminalGroupId) : base(createdOn, terminalGroupId)
        {
            Sum = sum;
        }

        public virtual decimal Sum
        {
            get;
            set;
        }

        /// <summary>
        /// This shares its value with Transaction.ActionId, whatever the static type of the
        /// reference.
        /// </summary>
        public new virtual Guid? ActionId { get => base.ActionId; set => base.ActionId = value; }
    }
}
