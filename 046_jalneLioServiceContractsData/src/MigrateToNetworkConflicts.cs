using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Список конфликтов при миграции в сеть
    /// </summary>
    [DataContract]
    public class MigrateToNetworkConflicts
    {
        /// <summary>
        /// Конфликты пинкодов сегментов
        /// </summary>
        [DataMember(IsRequired = true)]
        public IList<GuestTrackConflict> GuestTrackConflicts { get; set; } = new List<GuestTrackConflict>(0);

        /// <summary>
        /// Конфликты сертификатов
        /// </summary>
        [DataMember(IsRequired = true)]
        public IList<string> CertificateNumberConflicts { get; set; } = new List<string>(0);

        /// <summary>
        /// Конфликты согласий на обработку ПД
        /// </summary>
        [DataMember(IsRequired = true)]
        public IList<string> CounteragentConflicts { get; set; } = new List<string>(0);
    }
}
