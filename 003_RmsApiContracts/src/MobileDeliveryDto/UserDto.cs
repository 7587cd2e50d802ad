/*
 * Mutable user reference with a GUID and a name.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDeliveryDto
{
	[DataContract]
	public class UserDto
	{
		[DataMember(Name = "id")]
		public Guid Id { get; set; }

		[DataMember(Name = "name")]
		public string Name { get; set; }
	}
}
