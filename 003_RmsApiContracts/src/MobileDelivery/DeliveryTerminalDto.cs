/*
 * Holds only an optional terminal name, set once through the constructor or by deserialization.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public class DeliveryTerminalDto
	{
		public DeliveryTerminalDto(string name)
		{
			Name = name;
		}

		[DataMember(Name = "name", IsRequired = false)]
		public string Name { get; private set; }
	}
}
