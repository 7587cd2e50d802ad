/*
 * Records the cancellation of an order together with its reserve sum. The full constructor hands
 * the id, creation time and terminal group to the base transaction, then fills the order and sum
 * on this object.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    /// <inheritdoc />
    /// <summary>
    /// Транзакция - "Отмена заказа".
    /// </summary>
    [DataContract]
    public class AbortOrderTransaction : Transaction
    {
        /// <summary>
        /// Сумма резерва
        /// </summary>
        [DataMember(Name = "sum")]
        public decimal? Sum { get; set; }

        /// <inheritdoc />
        public AbortOrderTransaction( Guid id, Guid orderId, DateTimeOffset createdOn, decimal sum, Guid? terminalGroupId )
            : base(id, createdOn, terminalGroupId)
        {
            // OrderId is inherited but is not a base-constructor argument, so it has to be
            // assigned here.
            OrderId = orderId;
            // Sum is nullable, yet this constructor always fills it; only the parameterless
            // constructor leaves it null.
            Sum = sum;
        }

        /// <inheritdoc />
        public AbortOrderTransaction()
        {

        }
    }
}
