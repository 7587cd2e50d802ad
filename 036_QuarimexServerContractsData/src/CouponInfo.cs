/*
 * Coupon data with id, number, series name and id, an optional activation time and a deleted flag,
 * all set by the single constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	
	[DataContract(Name = "couponInfo")]
	public sealed class CouponInfo
	{
		public CouponInfo(Guid id, string number, string seriesName, Guid seriesId, DateTime? whenActivated, bool isDeleted)
		{
			Id = id;
			Number = number;
			SeriesName = seriesName;
			SeriesId = seriesId;
			WhenActivated = whenActivated;
			IsDeleted = isDeleted;
		}

		[DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(Name = "number", IsRequired = true)]
		public string Number { get; set; }

		[DataMember(Name = "seriesName", IsRequired = true)]
		public string SeriesName { get; set; }

		[DataMember(Name = "seriesId", IsRequired = true)]
		public Guid SeriesId { get; set; }

		/// <summary>
		/// Marked required yet nullable, so the member must be present but may hold null.
		/// </summary>
		[DataMember(Name = "whenActivated", IsRequired = true)]
		public DateTime? WhenActivated { get; set; }

		/// <summary>
		/// Deleted coupons still carry their data, flagged here.
		/// </summary>
		[DataMember(Name = "isDeleted", IsRequired = true)]
		public bool IsDeleted { get; set; }
	}
}
