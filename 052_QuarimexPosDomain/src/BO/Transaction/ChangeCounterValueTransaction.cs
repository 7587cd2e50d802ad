namespace Quarimex.Pos.Domain.BO.Transaction
{
    using System;

    /// <summary>
    /// Represents a change to the guest counter from POS.
    /// </summary>
    public class ChangeCounterValueTransaction : Transaction
    {
        /// <summary>
        /// Needed for NHibernate. Do not use.
        /// </summary>
        protected ChangeCounterValueTransaction()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeCounterValueTransaction"/> class.
        /// </summary>
        /// <param name="guest">Guest.</param>
        /// <param name="orderId">Order id.</param>
        /// <param name="counterMetricId">The value of the counter that replaced the old one.</param>
        /// <param name="valueDiff">Value of the difference between new and old values.</param>
        /// <param name="createdOn">Transaction creation date.</param>
        /// <param name="terminalGroupId">Id of the terminal group.</param>
        public ChangeCounterValueTransaction(
            Guest guest,
            Guid orderId,
            Guid counterMetricId, 
            decimal valueDiff,
            DateTimeOffset createdOn,
            Guid? terminalGroupId)
            : base(createdOn, terminalGroupId)
        {
            // Guest is not checked for null.
            this.Guest = guest;
            this.OrderId = orderId;
            this.CounterMetricId = counterMetricId;
            // This stores the change, not the new value. For example, a counter going from 3 to 5
            // gives ValueDiff 2.
            this.ValueDiff = valueDiff;
        }

        /// <summary>
        /// Gets the value of the counter that replaced the old one.
        /// </summary>
        public virtual Guid CounterMetricId { get; protected set; }

        /// <summary>
        /// Gets the value of the difference between new and old values.
        /// </summary>
        public virtual decimal ValueDiff { get; protected set; }

        /// <summary>
        /// Gets the guest whose card was scanned.
        /// </summary>
        public override Guest Guest { get; set; }
    }
}
