/*
 * Records deactivating a coupon in an order, matching CouponActivationTransaction member for
 * member but as its own type, so serializers tell the two apart.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public class CouponDeactivationTransaction : Transaction
	{
		public CouponDeactivationTransaction(Guid id, Guid orderId, Guid couponId, DateTimeOffset createdOn, Guid? terminalGroupId)
			: base(id, createdOn, terminalGroupId)
		{
			OrderId = orderId;
			CouponId = couponId;
		}

		public CouponDeactivationTransaction()
		{
		}

		/// <summary>
		/// Null unless it is set by the full constructor, by a serializer or by a caller.
		/// </summary>
		[DataMember(Name = "couponId")]
		public Guid? CouponId { get; set; }
	}
}
