namespace Quarimex.Pos.Domain.BO.Transaction
{
    using System;

    /// <summary>
    /// Represents a coupon deactivation transaction.
    /// </summary>
    public class CouponDeactivationTransaction : CouponTransaction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CouponDeactivationTransaction"/> class.
        /// </summary>
        public CouponDeactivationTransaction()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CouponDeactivationTransaction"/> class.
        /// </summary>
        /// <param name="coupon">Coupon being deactivated.</param>
        /// <param name="orderId">Order id.</param>
        /// <param name="guest">Guest.</param>
        /// <param name="createdOn">Transaction creation date.</param>
        /// <param name="terminalGroupId">Id of the terminal group.</param>
        public CouponDeactivationTransaction(Coupon.Coupon coupon, Guid orderId, Guest guest, DateTime createdOn, Guid? terminalGroupId)
            : base(coupon, orderId, guest, createdOn, terminalGroupId)
        {
        }
    }
}
