using System;
using System.Runtime.Serialization;
using daldeZa.Common;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Сеть
    /// </summary>
    [DataContract]
    public sealed class Network
    {
        /// <summary>
        /// ID сети
        /// </summary>
        [DataMember(IsRequired = true)] public Guid Id { get; set; }

        /// <summary>
        /// Название сети
        /// </summary>
        [DataMember(IsRequired = true)] public string Name { get; set; }

        /// <summary>
        /// Внешний ID (для совместимости с REST API)
        /// </summary>
        [DataMember(IsRequired = true)] public string ExternalId { get; set; }

        /// <summary>
        /// ID паттерн-организации
        /// </summary>
        [DataMember(IsRequired = true)] public Guid PatternOrganizationId { get; set; }

        /// <summary>
        /// CRM ID
        /// </summary>
        [DataMember(IsRequired = false)] public string CrmId { get; set; }

        /// <summary>
        /// Признак принудительной синхронизации настроек для добавляемых организаций(игнорирует флаг обнновления данных сессии)
        /// </summary>
        [DataMember(IsRequired = true)] public bool ForcedSyncForAddedOrganizations { get; set; }

        /// <summary>
        /// Required, so a payload that omits it fails DataContract deserialization instead of
        /// falling back to the enum default.
        /// </summary>
        [DataMember(IsRequired = true)] public TransitionStatus TransitionStatus { get; set; }
    }

    /// <summary>
    /// Сеть вместе с организациями
    /// </summary>
    [DataContract]
    public sealed class NetworkWithOrganizations
    {
        /// <summary>
        /// The network's own PatternOrganizationId is repeated at the top level below; code that
        /// builds this object has to keep the two equal.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Network Network { get; set; }

        /// <summary>
        /// Required only means the member must be present in the payload; an empty list still
        /// passes.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Collections.Generic.IList<Organization> Organizations { get; set; }

        /// <summary>
        /// Паттерн-организация сети
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid PatternOrganizationId { get; set; }
    }
}
