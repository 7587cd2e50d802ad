/*
 * Permissions one user group holds in one organization, together with that organization's id and
 * name.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.UserGroup
{
	[ProtoContract]
	[DataContract(Name = "userGroupOrganizationPermissions")]
	[KnownType(typeof(UserGroupOrganizationPermissions))]
	public class UserGroupOrganizationPermissions
	{
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public DaldeZaPermissions Permissions { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public Guid OrganizationId { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public string OrganizationName { get; set; }

		/// <summary>
		/// Writes the permissions value, the organization id and the organization name into one
		/// labelled line.
		/// </summary>
		public override string ToString()
		{
			return $"Rights:{Permissions}, OrganizationId:{OrganizationId}, OrganizationName:{OrganizationName}";
		}
	}
}
