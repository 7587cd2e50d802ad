/*
 * Binds one organization Guid to a DaldeZaPermissions mask that both serializers carry, and
 * renders the pair as text, which UserBindingRequest.ToString appends for each binding.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// Связь аккаунта с организацией, права пользователя в организации
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class OrganizationUserBinding
    {
        /// <summary>
        /// Private, so only serializers create an instance without arguments.
        /// </summary>
        private OrganizationUserBinding()
        { }

        /// <summary>
        /// There are no checks, so Guid.Empty and None are accepted as given.
        /// </summary>
        public OrganizationUserBinding(Guid organizationId, DaldeZaPermissions permissions)
        {
            Permissions = permissions;
            OrganizationId = organizationId;
        }

        /// <summary>
        /// Права
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public DaldeZaPermissions Permissions { get; set; }

        /// <summary>
        /// Ид организации
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public Guid OrganizationId { get; set; }

        public override string ToString()
        {
            return $"Rights:{Permissions}, OrganizationId:{OrganizationId}";
        }
    }
}
