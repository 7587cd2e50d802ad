using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// Описывает полную информацию о пользователе: аккаунт и права пользователя для соответствующей организации.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public sealed class DaldeZaAccountAndRightsInfo
    {
// ReSharper disable once UnusedAutoPropertyAccessor.Global
// Usage in fact
        /// <summary>
        /// Информация об аккаунте
        /// </summary>
        [DataMember]
        [ProtoMember(1)]
        public DaldeZaAccountInfo Account { get; set; }

        /// <summary>
        /// Список организаций, к которым имеет доступ пользователь и список его прав в каждой
        /// </summary>
        [DataMember]
        [ProtoMember(2, IsRequired = true)]
        public IList<OrganizationUserBinding> UserRights { get; set; } = new List<OrganizationUserBinding>();
    }
}
