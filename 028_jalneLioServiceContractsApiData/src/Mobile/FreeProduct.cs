/*
 * Wraps one Product as a free item; the constructor stores it and the payload requires it.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "freeProduct")]
	public sealed class FreeProduct
	{
		public FreeProduct(Product product)
		{
			Product = product;
		}

		[DataMember(Name = "product", IsRequired = true)]
		public Product Product { get; set; }
	}
}
