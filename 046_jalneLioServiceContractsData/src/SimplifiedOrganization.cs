using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Упрощенная информация об организации
    /// </summary>
    [DataContract]
    public sealed class SimplifiedOrganization
    {
        /// <summary>
        /// ID организации
        /// </summary>
        [DataMember] 
        public Guid Id { get; set; }

        /// <summary>
        /// RMS ID организации
        /// </summary>
        [DataMember] 
        public string CrmId { get; set; }

        /// <summary>
        /// Название организации
        /// </summary>
        [DataMember] 
        public string Name { get; set; }

        /// <summary>
        /// Ссылка на изображение
        /// </summary>
        [DataMember] 
        public string ImageUrl { get; set; }

        /// <summary>
        /// Идентификатор ЮЛ
        /// </summary>
        [DataMember] 
        public Guid LegalEntityId { get; set; }

        /// <summary>
        /// Имя ЮЛ
        /// </summary>
        [DataMember] 
        public string LegalEntityName { get; set; }

        /// <summary>
        /// Код валюты в формате iso
        /// </summary>
        [DataMember] 
        public string CurrencyIsoName { get; set; }

        /// <summary>
        /// Идентификатор компании, к которой относится ресторан
        /// </summary>
        [DataMember] 
        public Int16 CompanyId { get; set; }

        /// <summary>
        /// Сеть, в которую входит организация
        /// </summary>
        [DataMember]
        public string NetworkName { get; set; }

        /// <summary>
        /// Признак того, что организация активна
        /// </summary>
        [DataMember] 
        public bool IsActive { get; set; }

        /// <summary>
        /// Признак того, что организация запущена в работу
        /// </summary>
        [DataMember]
        public bool HasLicense { get; set; }

        /// <summary>
        /// Признак того, что организация для запланирована для удаления
        /// </summary>
        [DataMember]
        public bool MarkedToDelete { get; set; }

        /// <summary>
        /// Признак того, что организация проходит переход в сеть
        /// </summary>
        [DataMember]
        public TransitionStatus TransitionStatus { get; set; }

        /// <summary>
        /// ID подключения к braratroCore
        /// </summary>
        [DataMember]
        public Guid? UocId { get; set; }
    }
}
