/*
 * Empty request for listing the coupon series that still have non-activated coupons.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract]
	public class SeriesWithNotActivatedCouponsRequest
	{
		public SeriesWithNotActivatedCouponsRequest() { }
	}
}
