using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.UserGroup
{
    /// <summary>
    /// Full user group with its member organizations and users. Both lists are required members, so
    /// they must be set before serializing.
    /// </summary>
    [DataContract(Name = "userGroupInfo")]
    [KnownType(typeof (UserGroupInfo))]
    public class UserGroupInfo
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Guid Id { get; set; }

        /// <summary>
        /// Наименование
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Активна ли группа
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsActive { get; set; }

        /// <summary>
        /// Список организаций в группе
        /// </summary>
        [DataMember(IsRequired = true)]
        public List<OrganizationIdNameInfo> Organizations { get; set; }

        /// <summary>
        /// Список пользователей в группе
        /// </summary>
        [DataMember(IsRequired = true)]
        public List<UserIdNameInfo> Users { get; set; }
    }
}
