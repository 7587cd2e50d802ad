using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Истекшая карта магнит.
    /// Запись на длаке ссылается на две компании, организацию и ресторан.
    /// </summary>
    [DataContract]
    public class ExpiredMagnetCard
    {
        /// <summary>
        /// Id истёкшей карты
        /// </summary>
        [DataMember]
        public Guid CardId { get; set; }

        /// <summary>
        /// Id компании (организации или ресторана), которой принадлежит просроченная транзакция.
        /// </summary>
        [DataMember]
        public short CompanyId { get; set; }
    }
}
