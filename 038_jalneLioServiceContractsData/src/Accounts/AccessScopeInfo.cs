/*
 * Carries one access scope for an account over both data contract and protobuf serialization: the
 * organization, network and legal entity it covers, their external ids, the permissions and a
 * company number.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data.Accounts
{
	[DataContract]
	[ProtoContract]
	public class AccessScopeInfo
	{
		[ProtoMember(1)]
		[DataMember]
		public Guid OrganizationId { get; set; }

		[ProtoMember(2)]
		[DataMember]
		public Guid NetworkId { get; set; }

		[ProtoMember(3)]
		[DataMember]
		public Guid LegalEntityId { get; set; }

		[ProtoMember(4)]
		[DataMember]
		public string OrganizationExternalId { get; set; }

		[ProtoMember(5)]
		[DataMember]
		public string NetworkExternalId { get; set; }

		/// <summary>
		/// SitePermissions is the DaldeZaPermissions value granted within this scope.
		/// </summary>
		[ProtoMember(6)]
		[DataMember]
		public DaldeZaPermissions SitePermissions { get; set; }

		/// <summary>
		/// Protobuf tag 7; a short limits company numbers to -32768..32767.
		/// </summary>
		[ProtoMember(7)]
		[DataMember]
		public short CompanyId { get; set; }
	}
}
