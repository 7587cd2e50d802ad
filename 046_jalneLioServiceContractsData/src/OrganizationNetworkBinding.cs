using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Привязка сети/организации
    /// </summary>
    [DataContract]
    public class OrganizationNetworkBinding
    {
        /// <summary>
        /// ID организации
        /// </summary>
        [DataMember(IsRequired = true)] public Guid OrganizationId { get; set; }

        /// <summary>
        /// Внешний ID организации
        /// </summary>
        [DataMember(IsRequired = true)] public string OrganizationExternalId { get; set; }

        /// <summary>
        /// Название организации
        /// </summary>
        [DataMember(IsRequired = true)] public string OrganizationName { get; set; }

        /// <summary>
        /// ID сети
        /// </summary>
        [DataMember(IsRequired = true)] public Guid NetworkId { get; set; }

        /// <summary>
        /// Внешний ID сети (для совместимости с REST API)
        /// </summary>
        [DataMember(IsRequired = true)] public string NetworkExternalId { get; set; }

        /// <summary>
        /// Название сети
        /// </summary>
        [DataMember(IsRequired = true)] public string NetworkName { get; set; }

        /// <summary>
        /// Признак паттерн-организации
        /// </summary>
        [DataMember(IsRequired = true)] public bool IsPattern { get; set; }

        /// <summary>
        /// CRM ID организации
        /// </summary>
        [DataMember(IsRequired = true)] public string CrmId { get; set; }
    }
}
