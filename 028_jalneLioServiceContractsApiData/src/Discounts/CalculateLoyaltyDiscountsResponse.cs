/*
 * Result of a loyalty discount calculation: a maximum payment sum, per-discount info and optional
 * free products; a missing availableFreeProducts deserializes to null.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Discounts
{
	[DataContract]
	public sealed class CalculateLoyaltyDiscountsResponse
	{
		[DataMember(Name = "maxPaymentSum", IsRequired = true)]
		public decimal MaxPaymentSum { get; set; }

		[DataMember(Name = "discountInfo", IsRequired = true)]
		public LoyaltyDiscountInfo[] DiscountInfo { get; set; }

		[DataMember(Name = "availableFreeProducts", IsRequired = false)]
		public FreeProductInfo[] AvailableFreeProducts { get; set; }
	}
}
