namespace Quarimex.Pos.Domain.BO.Transaction
{
    using System;

    /// <summary>
    /// Represents a coupon activation transaction.
    /// </summary>
    public class CouponActivationTransaction : CouponTransaction
    {
        /// <summary>
        /// Needed for NHibernate. Do not use.
        /// </summary>
        protected CouponActivationTransaction()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CouponActivationTransaction"/> class.
        /// </summary>
        /// <param name="coupon">Coupon being activated.</param>
        /// <param name="orderId">Order id.</param>
        /// <param name="guest">Guest.</param>
        /// <param name="createdOn">Transaction creation date.</param>
        /// <param name="terminalGroupId">Id of the terminal group.</param>
        public CouponActivationTransaction(Coupon.Coupon coupon, Guid orderId, Guest guest, DateTime createdOn, Guid? terminalGroupId)
            : base(coupon, orderId, guest, createdOn, terminalGroupId)
        {
        }
    }
}
