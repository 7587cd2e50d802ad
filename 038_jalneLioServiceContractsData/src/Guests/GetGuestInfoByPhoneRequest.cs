/*
 * Immutable request carrying a phone string, an organization-or-network id and the acting user
 * name, all required in both serialization formats.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
	[DataContract]
	[ProtoContract]
	public class GetGuestInfoByPhoneRequest
	{
		/// <summary>
		/// Private, so code can only build a request with all three values, while deserializers can
		/// still create instances.
		/// </summary>
		private GetGuestInfoByPhoneRequest()
		{
		}

		public GetGuestInfoByPhoneRequest(string phone, Guid organizationOrNetworkId, string userName)
		{
			Phone = phone;
			OrganizationOrNetworkId = organizationOrNetworkId;
			UserName = userName;
		}

		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public string Phone { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public Guid OrganizationOrNetworkId { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(99, IsRequired = true)]
		public string UserName { get; private set; }
	}
}
