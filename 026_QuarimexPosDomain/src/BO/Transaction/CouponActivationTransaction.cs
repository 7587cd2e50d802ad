/*
 * Records a coupon activation for a guest and an order, keeping the coupon and its Id as the
 * description.
 */
using System;
using Quarimex.Pos.Domain.BO.Coupon;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	public class CouponActivationTransaction : Transaction
	{
		protected CouponActivationTransaction() { }

		public CouponActivationTransaction(
			Coupon.Coupon coupon,
			Guid orderId,
			Guest guest,
			DateTime createdOn) : base(createdOn)
		{
			// Throws if coupon is null.
			Description = coupon.Id.ToString();
			Coupon = coupon;
			OrderId = orderId;
			Guest = guest;
		}

		public virtual Coupon.Coupon Coupon { get; set; }
	}
}
