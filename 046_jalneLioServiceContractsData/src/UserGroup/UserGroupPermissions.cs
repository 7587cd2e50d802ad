using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.UserGroup
{
    /// <summary>
    /// Информация о правах группы пользователей
    /// </summary>
    [DataContract(Name = "userGroupPermissions")]
    [KnownType(typeof (UserGroupPermissions))]
    public class UserGroupPermissions
    {
        /// <summary>
        /// Left for the serializer; code builds the object through the public constructor.
        /// </summary>
        private UserGroupPermissions()
        {
        }

        /// <summary>
        /// The list is stored as given and is not copied, so later changes by the caller show
        /// through here.
        /// </summary>
        public UserGroupPermissions(Guid id, string name, List<UserGroupOrganizationPermissions> permissions)
        {
            Id = id;
            Name = name;
            Permissions = permissions;
        }

        /// <summary>
        /// Ид. группы пользователей
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Наименование группы пользователей
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Права организаций в группе
        /// </summary>
        [DataMember(IsRequired = true)]
        public List<UserGroupOrganizationPermissions> Permissions { get; set; }
    }
}
