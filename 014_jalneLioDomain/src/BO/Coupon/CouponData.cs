/*
 * Plain carrier that pairs a coupon identifier with its number text.
 */
using System;

namespace jalneLio.Domain.BO.Coupon
{
	public class CouponData
	{
		public virtual Guid Id { get; set; }

		public virtual string Number { get; set; }
	}
}
