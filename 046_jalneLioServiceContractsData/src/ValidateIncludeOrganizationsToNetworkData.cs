using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Тело запроса на валидацию включения организаций в сеть
    /// </summary>
    [DataContract]
    public class ValidateIncludeOrganizationsToNetworkData
    {
        /// <summary>
        /// The argument is stored as-is without a copy, so later changes to the caller's array show
        /// up here. Null and duplicate CRM ids are not filtered.
        /// </summary>
        public ValidateIncludeOrganizationsToNetworkData(string[] crmId, Guid networkId)
        {
            CrmId = crmId;
            NetworkId = networkId;
        }

        /// <summary>
        /// Список CRM_ID организаций
        /// </summary>
        [DataMember(IsRequired = true)]
        public string[] CrmId { get; private set; }

        /// <summary>
        /// ID сети, в которую включаются организации
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid NetworkId { get; private set; }
    }
}
