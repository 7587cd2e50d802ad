using System;
using Newtonsoft.Json;
using jalneLio.Common;

namespace RmsApi.Contracts.Internal
{
    /// <summary>
    /// Информация об организации
    /// </summary>
    public class OrganizationInfo
    {
        /// <summary>
        /// Stamps creation time so the cached data's age can be judged.
        /// </summary>
        public OrganizationInfo()
        {
            CacheTime = SystemTime.Now;
        }

        /// <summary>
        /// Время когда данные были сформированы
        /// </summary>
        [JsonIgnore]
        private DateTime CacheTime { get; }

        /// <summary>
        /// The external CRM id is kept as a string beside the GUID.
        /// </summary>
        public Guid Id { get; set; }
        public string CrmId { get; set; }

        /// <summary>
        /// Признак того, что организация активна.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Признак того, что это облачная организация
        /// </summary>
        public bool IsCloud { get; set; }
    }
}
