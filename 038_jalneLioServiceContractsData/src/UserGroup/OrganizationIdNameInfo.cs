/*
 * Id-and-name pair for an organization, serialized by both serializers through the base class's
 * subtype list.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.UserGroup
{
	[ProtoContract]
	[DataContract(Name = "organizationIdNameInfo")]
	public class OrganizationIdNameInfo : IdNameEntity
	{
		protected OrganizationIdNameInfo()
		{
		}

		public OrganizationIdNameInfo(Guid id, string name) : base(id, name)
		{
			Id = id;
			Name = name;
		}
	}
}
