/*
 * User reference with a GUID and a name, both set once by the constructor or by deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public class UserDto
	{
		public UserDto(Guid id, string name)
		{
			Id = id;
			Name = name;
		}

		[DataMember(Name = "id")]
		public Guid Id { get; private set; }

		[DataMember(Name = "name")]
		public string Name { get; private set; }
	}
}
