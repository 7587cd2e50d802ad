/*
 * Immutable request carrying a login entry id, an organization-or-network id and the acting user
 * name. All three are required in both DataContract and protobuf forms.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
	[DataContract]
	[ProtoContract]
	public class GetGuestInfoByIdRequest
	{
		/// <summary>
		/// The parameterless constructor is kept private for deserializers, so code must build
		/// requests through the public constructor.
		/// </summary>
		private GetGuestInfoByIdRequest()
		{
		}

		public GetGuestInfoByIdRequest(Guid loginEntryId, Guid organizationOrNetworkId, string userName)
		{
			LoginEntryId = loginEntryId;
			OrganizationOrNetworkId = organizationOrNetworkId;
			UserName = userName;
		}

		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid LoginEntryId { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public Guid OrganizationOrNetworkId { get; private set; }

		/// <summary>
		/// Tag 99 for UserName is shared with the other requests here that carry a user name.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(99, IsRequired = true)]
		public string UserName { get; private set; }
	}
}
