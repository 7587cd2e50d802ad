/*
 * Mutable modifier line exposed as four public fields, all required in the contract; sum is stored
 * separately and not derived from amount and price.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDeliveryDto
{
	[DataContract]
	public class MobileDeliveryOrderItemModifierDto
	{
		[DataMember(Name = "amount", IsRequired = true)]
		public decimal Amount;

		[DataMember(Name = "price", IsRequired = true)]
		public decimal Price;

		[DataMember(Name = "sum", IsRequired = true)]
		public decimal Sum;

		[DataMember(Name = "product", IsRequired = true)]
		public ProductDto Product;
	}
}
