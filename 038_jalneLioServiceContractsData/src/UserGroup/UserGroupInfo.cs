/*
 * Full user group for the data-contract serializer only: its id, name and active flag, plus its
 * organizations and users as id-name lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.UserGroup
{
	[DataContract(Name = "userGroupInfo")]
	[KnownType(typeof(UserGroupInfo))]
	public class UserGroupInfo
	{
		[DataMember(IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(IsRequired = true)]
		public string Name { get; set; }

		[DataMember(IsRequired = true)]
		public bool IsActive { get; set; }

		[DataMember(IsRequired = true)]
		public List<OrganizationIdNameInfo> Organizations { get; set; }

		[DataMember(IsRequired = true)]
		public List<UserIdNameInfo> Users { get; set; }
	}
}
