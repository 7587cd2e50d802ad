/*
 * Records activating a coupon in an order; the constructor sets OrderId on the Transaction base
 * and CouponId here.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public class CouponActivationTransaction : Transaction
	{
		public CouponActivationTransaction(Guid id, Guid orderId, Guid couponId, DateTimeOffset createdOn, Guid? terminalGroupId)
			: base(id, createdOn, terminalGroupId)
		{
			OrderId = orderId;
			CouponId = couponId;
		}

		public CouponActivationTransaction()
		{
		}

		/// <summary>
		/// Nullable, so it stays null when the object is built through the empty constructor and
		/// not filled afterwards.
		/// </summary>
		[DataMember(Name = "couponId")]
		public Guid? CouponId { get; set; }
	}
}
