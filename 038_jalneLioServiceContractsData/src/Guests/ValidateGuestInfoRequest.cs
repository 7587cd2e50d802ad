/*
 * Immutable request naming an organization or network, an optional login entry id and a single
 * phone-or-card-track string. Unlike the other requests here, it carries no UserName.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
	[DataContract]
	[ProtoContract]
	public sealed class ValidateGuestInfoRequest
	{
		private ValidateGuestInfoRequest()
		{
		}

		/// <summary>
		/// loginEntryId may be null. Only OrganizationOrNetworkId is marked required on the wire;
		/// the other two values may be absent.
		/// </summary>
		public ValidateGuestInfoRequest(Guid organizationOrNetworkId, Guid? loginEntryId, string phoneOrCardTrack)
		{
			OrganizationOrNetworkId = organizationOrNetworkId;
			LoginEntryId = loginEntryId;
			PhoneOrCardTrack = phoneOrCardTrack;
		}

		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid OrganizationOrNetworkId { get; private set; }
		[DataMember(IsRequired = false)]
		[ProtoMember(2, IsRequired = false)]
		public Guid? LoginEntryId { get; private set; }
		[DataMember(IsRequired = false)]
		[ProtoMember(3, IsRequired = false)]
		public string PhoneOrCardTrack { get; private set; }
	}
}
