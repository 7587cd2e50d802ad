/*
 * Mutable contract with only an optional terminal name.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDeliveryDto
{
	[DataContract]
	public class DeliveryTerminalDto
	{
		[DataMember(Name = "name", IsRequired = false)]
		public string Name { get; set; }
	}
}
