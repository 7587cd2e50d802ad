/*
 * Carries a single boolean Value for one organization or network id. Unlike the card mask
 * requests, both members have public setters and can be changed after construction.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;
namespace jalneLio.Service.Contracts.Data.Card
{
	[DataContract]
	[ProtoContract]
	public class SaveAllowOnlyMatchingGuestsAuthorizationRequest
	{
		public SaveAllowOnlyMatchingGuestsAuthorizationRequest()
		{
		}

		public SaveAllowOnlyMatchingGuestsAuthorizationRequest(Guid organizationOrNetworkId, bool value)
		{
			OrganizationOrNetworkId = organizationOrNetworkId;
			Value = value;
		}

		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid OrganizationOrNetworkId { get; set; }
		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public bool Value { get; set; }
	}
}
