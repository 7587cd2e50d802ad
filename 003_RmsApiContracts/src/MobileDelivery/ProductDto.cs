/*
 * Product reference holding only a required name, set by the constructor or by deserialization.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public class ProductDto
	{
		public ProductDto(string name)
		{
			Name = name;
		}

		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; private set; }
	}
}
