/*
 * User group id, name and active flag without member lists, for both serializers.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.UserGroup
{
	[ProtoContract]
	[DataContract(Name = "userGroupInfoLight")]
	[KnownType(typeof(UserGroupInfoLight))]
	public class UserGroupInfoLight
	{
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid Id { get; set; }
		
		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public string Name { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public bool IsActive { get; set; }

		/// <summary>
		/// Private parameterless constructor that serializers use to create an instance before
		/// filling its properties.
		/// </summary>
		private UserGroupInfoLight()
		{
		}

		public UserGroupInfoLight(Guid id, string name, bool isActive)
		{
			Id = id;
			Name = name;
			IsActive = isActive;
		}
	}
}
