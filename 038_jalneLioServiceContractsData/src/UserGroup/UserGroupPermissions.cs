/*
 * A user group's id and name with its permission entries for each organization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.UserGroup
{
	[ProtoContract]
	[DataContract(Name = "userGroupPermissions")]
	[KnownType(typeof(UserGroupPermissions))]
	public class UserGroupPermissions
	{
		/// <summary>
		/// Stores the given list reference in place of the default empty list; a null argument
		/// leaves Permissions null.
		/// </summary>
		public UserGroupPermissions(Guid id, string name, List<UserGroupOrganizationPermissions> permissions)
		{
			Id = id;
			Name = name;
			Permissions = permissions;
		}

		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public string Name { get; set; }

		/// <summary>
		/// The initializer runs in both constructors, so the private one starts with an empty list.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public List<UserGroupOrganizationPermissions> Permissions { get; set; } = new List<UserGroupOrganizationPermissions>();

		private UserGroupPermissions()
		{
		}
	}
}
