/*
 * Order line with required amount, price and product, plus an optional list of modifiers that may
 * be null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public class MobileDeliveryOrderItemDto
	{
		/// <summary>
		/// Stores the modifiers list reference as given, so a caller changing that list later also
		/// changes what this item serializes.
		/// </summary>
		public MobileDeliveryOrderItemDto(decimal amount, List<MobileDeliveryOrderItemModifierDto> modifiers, decimal price, ProductDto product)
		{
			Amount = amount;
			Modifiers = modifiers;
			Price = price;
			Product = product;
		}

		[DataMember(Name = "amount", IsRequired = true)]
		public decimal Amount { get; private set; }

		[DataMember(Name = "price", IsRequired = true)]
		public decimal Price { get; private set; }

		[DataMember(Name = "product", IsRequired = true)]
		public ProductDto Product { get; private set; }

		[DataMember(Name = "modifiers", IsRequired = false)]
		public List<MobileDeliveryOrderItemModifierDto> Modifiers { get; private set; }
	}
}
