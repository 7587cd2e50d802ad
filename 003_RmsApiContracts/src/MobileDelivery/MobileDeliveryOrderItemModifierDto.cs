/*
 * Modifier line with required amount, price, sum and product, set once through the constructor or
 * deserialization.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public class MobileDeliveryOrderItemModifierDto
	{
		/// <summary>
		/// Sum is passed in separately rather than computed, so nothing checks that, say, amount 2
		/// at price 10.00 gives sum 20.00.
		/// </summary>
		public MobileDeliveryOrderItemModifierDto(decimal amount, decimal price, ProductDto product, decimal sum)
		{
			Amount = amount;
			Price = price;
			Product = product;
			Sum = sum;
		}

		[DataMember(Name = "amount", IsRequired = true)]
		public decimal Amount { get; private set; }

		[DataMember(Name = "price", IsRequired = true)]
		public decimal Price { get; private set; }

		[DataMember(Name = "sum", IsRequired = true)]
		public decimal Sum { get; private set; }

		[DataMember(Name = "product", IsRequired = true)]
		public ProductDto Product { get; private set; }
	}
}
