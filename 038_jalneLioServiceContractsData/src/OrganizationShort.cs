/*
 * Holds a read-only short view of an organization: id, name, administrator email and CRM id. The
 * setters are private, so values come only from the public constructor or from deserialization.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract, ProtoContract]
	public class OrganizationShort
	{
		/// <summary>
		/// Private, so other code has to supply all four values through the public constructor,
		/// while serializers can still create empty instances.
		/// </summary>
		OrganizationShort()
		{
		}

		public OrganizationShort(Guid id, string name, string administratorEmail, string crmId)
		{
			Id = id;
			Name = name;
			AdministratorEmail = administratorEmail;
			CrmId = crmId;
		}

		[DataMember(IsRequired = true), ProtoMember(1, IsRequired = true)]
		public Guid Id { get; private set; }

		[DataMember(IsRequired = true), ProtoMember(2, IsRequired = true)]
		public string Name { get; private set; }

		[DataMember(IsRequired = false), ProtoMember(3, IsRequired = false)]
		public string AdministratorEmail { get; private set; }

		[DataMember(IsRequired = false), ProtoMember(4, IsRequired = false)]
		public string CrmId { get; private set; }
	}
}
