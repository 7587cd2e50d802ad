/*
 * Optional card number plus a discount or increase amount; an absent amount reads as 0 in this
 * decimal.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDeliveryDto
{
	[DataContract]
	public class MobileDeliveryDiscountDto
	{
		[DataMember(Name = "cardNumber", IsRequired = false)]
		public string CardNumber { get; set; }

		[DataMember(Name = "discountOrIncreaseSum", IsRequired = false)]
		public decimal DiscountOrIncreaseSum { get; set; }
	}
}
