/*
 * Pairs one organization with the network it belongs to, carrying the ids, external ids and names
 * of both, plus a pattern flag and a CRM id. Every member is required in both serializers, and
 * DataMember Order sets the DataContract element order to match protobuf tags 1 to 8.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract, ProtoContract]
	public class OrganizationNetworkBinding
	{
		[DataMember(IsRequired = true, Order = 1)]
		[ProtoMember(1, IsRequired = true)]
		public Guid OrganizationId { get; set; }

		[DataMember(IsRequired = true, Order = 2)]
		[ProtoMember(2, IsRequired = true)]
		public string OrganizationExternalId { get; set; }

		[DataMember(IsRequired = true, Order = 3)]
		[ProtoMember(3, IsRequired = true)]
		public string OrganizationName { get; set; }

		[DataMember(IsRequired = true, Order = 4)]
		[ProtoMember(4, IsRequired = true)]
		public Guid NetworkId { get; set; }

		[DataMember(IsRequired = true, Order = 5)]
		[ProtoMember(5, IsRequired = true)]
		public string NetworkExternalId { get; set; }

		[DataMember(IsRequired = true, Order = 6)]
		[ProtoMember(6, IsRequired = true)]
		public string NetworkName { get; set; }

		/// <summary>
		/// A stored flag here, whereas Organization.IsPatternOrganization is computed from ids.
		/// </summary>
		[DataMember(IsRequired = true, Order = 7)]
		[ProtoMember(7, IsRequired = true)]
		public bool IsPattern { get; set; }

		[DataMember(IsRequired = true, Order = 8)]
		[ProtoMember(8, IsRequired = true)]
		public string CrmId { get; set; }
	}
}
