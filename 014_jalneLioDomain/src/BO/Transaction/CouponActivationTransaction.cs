/*
 * Records that a coupon was activated within an order. It stores only the coupon's id and takes
 * the company from the order's organization.
 */
#nullable enable
using System;
using System.ComponentModel.DataAnnotations.Schema;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Coupon;
using jalneLio.Domain.BO.JalneLioOperations;

namespace jalneLio.Domain.BO.Transaction
{
	public class CouponActivationTransaction : Transaction
	{
		/// <summary>
		/// Required by NH
		/// </summary>
		protected CouponActivationTransaction()
			: base() { }

		public CouponActivationTransaction(CouponV2 coupon, JalneLioOrder order, DateTimeOffset? createdOn = null, Guid? terminalGroupId = null)
			: base(order.Organization.Company, createdOn, terminalGroupId)
		{
			Order = order;
			// Only the id is kept, so the coupon object is not referenced after construction.
			CouponId = coupon.Id;
		}

		public virtual Guid CouponId { get; set; }

		public override TransactionType TransactionType => TransactionType.CouponActivation;
	}
}
