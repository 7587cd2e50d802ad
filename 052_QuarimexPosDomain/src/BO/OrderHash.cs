namespace Quarimex.Pos.Domain.BO
{
    using System;

    using global::jalneLio.Common.Domain.BO.DB;

    /// <summary>
    /// Represents a hash code of a order in its current state.
    /// </summary>
    public class OrderHash : BaseGenericEntity<Guid>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrderHash"/> class.
        /// Needed for NHibernate. Do not use.
        /// </summary>
        protected OrderHash()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderHash"/> class.
        /// </summary>
        /// <param name="orderId">Id of the order.</param>
        /// <param name="hashCode">Hash code of the order.</param>
        public OrderHash(Guid orderId, int hashCode)
        {
            // The order id is used as the primary key, so each order has at most one hash row. A
            // new hash for the same order replaces the old value rather than adding a row.
            this.Id = orderId;
            this.HashCode = hashCode;
        }

        /// <summary>
        /// Gets or sets the order hash code.
        /// </summary>
        public virtual int HashCode { get; set; }

        /// <summary>
        /// Should ignore because Id is not null in constructor
        /// </summary>
        public override void GenerateIdIfEmpty()
        {
        }
    }
}
