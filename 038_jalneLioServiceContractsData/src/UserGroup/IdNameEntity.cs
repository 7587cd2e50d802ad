/*
 * Abstract base for id-and-name pairs. It declares the derived types each serializer may meet when
 * the declared type is this base. For protobuf, organization entries are tagged 100 and user
 * entries 200.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.UserGroup
{
	[DataContract(Name = "idNameEntity")]
	[KnownType(typeof(IdNameEntity))]
	[KnownType(typeof(OrganizationIdNameInfo))]
	[KnownType(typeof(LegalEntityIdNameInfo))]
	[KnownType(typeof(IdCompanyIdAndName))]
	[ProtoContract]
	[ProtoInclude(100, typeof(OrganizationIdNameInfo))]
	[ProtoInclude(200, typeof(UserIdNameInfo))]
	public abstract class IdNameEntity
	{
		[DataMember(Name = "id", IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(Name = "name", IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public string Name { get; set; }

		protected IdNameEntity()
		{
		}

		protected IdNameEntity(Guid id, string name)
		{
			Id = id;
			Name = name;
		}
	}
}
