/*
 * Response listing the coupon series that still have non-activated coupons; the constructor stores
 * the array as given, null included.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract]
	public class SeriesWithNotActivatedCouponsResponse
	{
		public SeriesWithNotActivatedCouponsResponse(SeriesWithNotActivatedCoupons[] seriesWithNotActivatedCoupons)
		{
			SeriesWithNotActivatedCoupons = seriesWithNotActivatedCoupons;
		}

		[DataMember(Name = "seriesWithNotActivatedCoupons")]
		public SeriesWithNotActivatedCoupons[] SeriesWithNotActivatedCoupons { get; private set; }
	}
}
