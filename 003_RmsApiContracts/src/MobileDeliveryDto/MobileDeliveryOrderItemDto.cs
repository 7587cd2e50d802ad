/*
 * Mutable order line whose amount, price, product and status are public fields rather than
 * properties, while modifiers is a property.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDeliveryDto
{
	[DataContract]
	public class MobileDeliveryOrderItemDto
	{
		[DataMember(Name = "amount", IsRequired = true)]
		public decimal Amount;

		[DataMember(Name = "price", IsRequired = true)]
		public decimal Price;

		[DataMember(Name = "product", IsRequired = true)]
		public ProductDto Product;

		/// <summary>
		/// Required in the contract and held as free text, so any status string is accepted.
		/// </summary>
		[DataMember(Name = "status", IsRequired = true)]
		public string Status;

		[DataMember(Name = "modifiers", IsRequired = false)]
		public List<MobileDeliveryOrderItemModifierDto> Modifiers { get; set; }
	}
}
