/*
 * Compact user group summary holding an id, a name and an active flag, built through the public
 * constructor.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.UserGroup
{
    [DataContract(Name = "userGroupInfoLight")]
    [KnownType(typeof(UserGroupInfoLight))]
    public class UserGroupInfoLight
    {
        /// <summary>
        /// Private, so code outside the class cannot create an empty instance. DataContract
        /// deserialization does not call constructors, so it still works.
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

        /// <summary>
        /// Идентификатор
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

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
    }
}
