/*
 * Transaction recording that a coupon was deactivated within an order.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction {
    public class CouponDeactivationTransaction : Transaction
    {
		public CouponDeactivationTransaction()
		{
		}

		/// <summary>
		/// Keeps the Coupon reference and also writes the coupon's Id as text into Description.
		/// </summary>
		public CouponDeactivationTransaction(Coupon.Coupon coupon, Guid orderId, Guest guest, DateTime createdOn)
			: base(createdOn)
		{
			Description = coupon.Id.ToString();
		    Coupon = coupon;
			OrderId = orderId;
			Guest = guest;
		}

		public virtual Coupon.Coupon Coupon { get; set; }
	}
}
