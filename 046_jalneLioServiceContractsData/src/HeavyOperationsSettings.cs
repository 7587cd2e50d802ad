using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{

    /// <summary>
    /// Содержит в себе информацию о ресурсоинтенсивных единичных операциях, чтобы фронт мог отображать прогресс и делать их блокировку.
    /// </summary>
    [DataContract]
    public class HeavyOperationsSettings : jalneLio.Common.IBlockedNotificationFlags
    {
        /// <summary>
        /// Признак выполнения экспорт гостей.
        /// </summary>
        [DataMember]
        public bool ExchangeGuests { get; set; }

        /// <summary>
        /// Признак выполнения экспорт номенклатуры
        /// </summary>
        [DataMember]
        public bool ExchangeNomenclature { get; set; }

        /// <summary>
        /// Признак выполнения экспорта гостей
        /// </summary>
        [DataMember]
        public bool ShowGuests { get; set; }

        /// <summary>
        /// Признак выполнения экспорта транзакций
        /// </summary>
        [DataMember]
        public bool ShowTransactions { get; set; }

        /// <summary>
        /// признак выполнения экспорта событий
        /// </summary>
        [DataMember]
        public bool ShowEvents { get; set; }

        /// <summary>
        /// Признак выполнения экспорта отчетов
        /// </summary>
        [DataMember]
        public bool ShowReports { get; set; }

        /// <summary>
        /// Айдишники исключенных организаций (будет использовано потом)
        /// </summary>
        [DataMember]
        public string ExcludedOrganizationIds { get; set; }

        /// <summary>
        /// Призанк выполнения экспорта перечня городов
        /// </summary>
        [DataMember]
        public bool ExchangeCities { get; set; }


        /// <summary>
        /// ####################################################################
        /// Настройки блокировок рассылок сообщений (лучше всего рассылать с учетом этих признаков).
        /// </summary>
        [DataMember]
        public bool BlockedPushNotificationsAll { get; set; }

        /// <summary>
        /// Push has a single all-or-nothing flag, while SMS has a general flag plus separate flags
        /// for each kind of message.
        /// </summary>
        [DataMember]
        public bool BlockedSmsNotificationsAll { get; set; }

        /// <summary>
        /// Blocks SMS messages that fall outside the api, transaction, subscription and delivery
        /// categories below.
        /// </summary>
        [DataMember]
        public bool BlockedSmsNotificationsOther { get; set; }

        [DataMember]
        public bool BlockedSmsNotificationsApi { get; set; }

        [DataMember]
        public bool BlockedSmsNotificationsTransaction { get; set; }

        [DataMember]
        public bool BlockedSmsNotificationsSubscription { get; set; }

        /// <summary>
        /// These Blocked* flags are serialized with the other members, so they travel to clients
        /// together with the export progress flags.
        /// </summary>
        [DataMember]
        public bool BlockedSmsNotificationsDelivery { get; set; }
    }
}
