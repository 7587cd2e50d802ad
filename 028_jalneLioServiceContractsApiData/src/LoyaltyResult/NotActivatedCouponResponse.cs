/*
 * Response holding one page of non-activated coupons. The array is stored as given, without a null
 * check, and stays read-only to other code.
 */
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.Customer;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract]
	public class NotActivatedCouponResponse
    {
        public NotActivatedCouponResponse(NotActivatedCoupon[] notActivatedCoupon)
        {
            NotActivatedCoupon = notActivatedCoupon;
        }

		[DataMember(Name = "notActivatedCoupon")]
		public NotActivatedCoupon[] NotActivatedCoupon { get; private set; }
	}
}
