/*
 * Describes one order for DataContract sync: the sums before and after discount, the number, the
 * open and optional close time, and optional links to guest, certificate and coupon ids.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Operational
{
	[DataContract(Name = "order")]
	public sealed class Order : IPosGuestLinkedEntity
	{
		[DataMember(Name = "id")]
		public Guid Id { get; set; }

		[DataMember(Name = "sumAfterDiscount")]
		public decimal SumAfterDiscount { get; set; }

		[DataMember(Name = "sum")]
		public decimal Sum { get; set; }

		[DataMember(Name = "number")]
		public int Number { get; set; }

		[DataMember(Name = "openTime")]
		public DateTimeOffset OpenTime { get; set; }

		[DataMember(Name = "closeTime")]
		public DateTimeOffset? CloseTime { get; set; }
		
		/// <summary>
		/// Sent under the name "guestId". No member is marked required, so absent values
		/// deserialize to their defaults, such as null here.
		/// </summary>
		[DataMember(Name = "guestId")]
		public Guid? MainServerGuestId { get; set; }
		
		[DataMember(Name = "posGuestId")]
		public Guid? PosGuestId { get; set; }

		[DataMember(Name = "certificateId")]
		public Guid? CertificateId { get; set; }

		[DataMember(Name = "couponId")]
		public Guid? CouponId { get; set; }
	}
}
