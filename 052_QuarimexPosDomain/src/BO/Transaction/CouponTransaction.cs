namespace Quarimex.Pos.Domain.BO.Transaction
{
    using System;

    /// <summary>
    /// This is the base for coupon activation and deactivation. The description holds the coupon id
    /// as text.
    /// </summary>
    public abstract class CouponTransaction : Transaction
    {
        /// <summary>
        /// Needed for NHibernate. Do not use.
        /// </summary>
        protected CouponTransaction()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CouponTransaction"/> class.
        /// </summary>
        public CouponTransaction(Coupon.Coupon coupon, Guid orderId, Guest guest, DateTime createdOn, Guid? terminalGroupId)
            : base(createdOn, terminalGroupId)
        {
            // A null coupon throws NullReferenceException here.
            this.Description = coupon.Id.ToString();
            this.Coupon = coupon;
            this.OrderId = orderId;
            this.Guest = guest;
        }

        /// <summary>
        /// Coupon has a public setter, so it can be changed after construction.
        /// </summary>
        public virtual Coupon.Coupon Coupon { get; set; }
    }
}
