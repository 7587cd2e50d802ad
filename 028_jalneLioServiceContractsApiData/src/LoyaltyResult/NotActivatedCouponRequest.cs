/*
 * Paged request for the non-activated coupons of a series; Series is required on the wire.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract]
	public class NotActivatedCouponRequest
	{
		/// <summary>
		/// Page and page size are stored without range checks, so zero or negative values pass
		/// through.
		/// </summary>
		public NotActivatedCouponRequest(string series, int pageSize, int page)
		{
			Series = series;
			PageSize = pageSize;
			Page = page;
		}

		[DataMember(Name = "series", IsRequired = true)]
		public string Series { get; private set; }

		[DataMember(Name = "pageSize")]
		public int PageSize { get; private set; }

		[DataMember(Name = "page")]
		public int Page { get; private set; }
	}
}
