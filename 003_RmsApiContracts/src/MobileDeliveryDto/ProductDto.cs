using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDeliveryDto
{
	/// <summary>
	/// Mutable; the name is required.
	/// </summary>
	[DataContract]
	public class ProductDto
	{
		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }
	}
}
