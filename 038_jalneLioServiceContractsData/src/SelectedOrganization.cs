/*
 * Holds a minimal organization reference of id, name and active flag, all three required in both
 * the DataContract and protobuf-net forms.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract, ProtoContract]
	public class SelectedOrganization
	{
		[DataMember(IsRequired = true), ProtoMember(1, IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(IsRequired = true), ProtoMember(2, IsRequired = true)]
		public string Name { get; set; }

		[DataMember(IsRequired = true), ProtoMember(3, IsRequired = true)]
		public bool IsActive { get; set; }
	}
}
