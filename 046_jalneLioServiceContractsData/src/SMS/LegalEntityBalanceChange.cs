using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.SMS
{
    /// <summary>
    /// Изменение баланса юр. лица
    /// </summary>
    [DataContract]
    public sealed class LegalEntityBalanceChange
    {
        /// <summary>
        /// Идентификатор юр. лица
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid LegalEntityId { get; set; }

        /// <summary>
        /// Изменение баланса
        /// </summary>
        [DataMember(IsRequired = true)]
        public int BalanceChange { get; set; }

        /// <summary>
        /// Комментарий
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Comment { get; set; }
    }
}
