using System;
using System.Runtime.Serialization;
using ProtoBuf;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// Информация о привязке пользователя к организации
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class UserToOrganizationBindingResult
    {
        /// <summary>
        /// Ид запроса привязки пользователя к организации
        /// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(1, IsRequired = false)]
        public Guid RequestId { get; set; }

        /// <summary>
        /// Признак нового пользователя
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public bool IsNewUser { get; set; }
    }
}
