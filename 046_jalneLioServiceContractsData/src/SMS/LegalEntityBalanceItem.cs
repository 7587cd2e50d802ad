using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Exceptions;

namespace jalneLio.Service.Contracts.Data.SMS
{
    /// <summary>
    /// Баланс юр. лица
    /// </summary>
    [DataContract]
    public sealed class LegalEntityBalanceItem
    {
        /// <summary>
        /// Ид. юр. лица
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid LegalEntityId { get; set; }

        /// <summary>
        /// Наименование юр. лица
        /// </summary>
        [DataMember]
        public string LegalEntityName { get; set; }

        /// <summary>
        /// Кол-во организаций в юр. лице
        /// </summary>
        [DataMember]
        public int OrganizationCount { get; set; }

        /// <summary>
        /// Кол-во смс в юр. лице
        /// </summary>
        [DataMember]
        public int SmsBalance { get; set; }

        /// <summary>
        /// Имя отправителя при подписке
        /// </summary>
        [DataMember]
        public string SubscriptionSmsSenderName { get; set; }

        /// <summary>
        /// Имя отправителя при доставке
        /// </summary>
        [DataMember]
        public string DeliverySmsSenderName { get; set; }

        /// <summary>
        /// Имя отправителя сервисных смс
        /// </summary>
        [DataMember]
        public string ServiceSmsSenderName { get; set; }

        /// <summary>
        /// Email юр. лица
        /// </summary>
        [DataMember]
        public string LegalEntityEmail { get; set; }

        /// <summary>
        /// Провайдер SMS
        /// </summary>
        [DataMember]
        public SmsProviders SmsProvider { get; set; }

        /// <summary>
        /// Использовать кастомную конфигурацию из <see cref="SmsServiceConfiguration"/>
        /// </summary>
        [DataMember]
        public bool UseCustomProviderConfiguration { get; set; }

        /// <summary>
        /// Конфигурация для отправки SMS
        /// </summary>
        [DataMember]
        public SmsServiceConfigurationWrapper SmsServiceConfiguration { get; set; }
    }
}
