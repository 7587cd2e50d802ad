/*
 * Transaction recording a change in a guest's counter metric within an order.
 */
using jalneLio.Common.Domain.BO.DB;
using System;

namespace Quarimex.Pos.Domain.BO.Transaction {
    public class ChangeCounterValueTransaction : Transaction {
        protected ChangeCounterValueTransaction() {
        }

        /// <summary>
        /// CounterMetricId and ValueDiff have protected setters, so outside code can set them only
        /// through this constructor. Guest stays publicly settable.
        /// </summary>
        public ChangeCounterValueTransaction(Guest guest, Guid orderId, Guid counterMetricId, decimal valueDiff, DateTimeOffset createdOn)
            : base(createdOn) { 
            Guest = guest;
            OrderId = orderId;
        CounterMetricId = counterMetricId;
            ValueDiff = valueDiff;
        }

        public virtual Guid CounterMetricId { get; protected set; }

        public virtual decimal ValueDiff { get; protected set; }
        public override Guest Guest { get; set; }
    }
}
