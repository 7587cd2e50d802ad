using System;
using System.Runtime.Serialization;
using daldeZa.Common;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Common.Data;
using jalneLio.Service.Contracts.Data.Settings;
using jalneLio.Service.Contracts.Properties;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Организация
    /// </summary>
    [DataContract]
    public class Organization : ICachedOrganization
    {
        /// <summary>
        /// ID организации
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Внешний ID (используется для совместимости с REST API, то есть в это поле передается в т.ч. RMS ID organization
        /// </summary>
        [DataMember(IsRequired = true)]
        public string ExternalId { get; set; }

        /// <summary>
        /// Name, EnglishName and FullName are kept as three separate strings, and nothing here
        /// derives one from another.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public string EnglishName { get; set; }

        [DataMember(IsRequired = true)]
        public string FullName { get; set; }

        /// <summary>
        /// Адрес
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Address { get; set; }

        [DataMember(IsRequired = true)]
        public string Phone { get; set; }

        [DataMember(IsRequired = true)]
        public string Email { get; set; }

        [DataMember(IsRequired = true)]
        public string Website { get; set; }

        [DataMember(IsRequired = false)]
        public string ImageUrl { get; set; }

        [DataMember(IsRequired = false)]
        public string SmallImageUrl { get; set; }

        /// <summary>
        /// Required link to the owning LegalEntity, by its Id.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid LegalEntityId { get; set; }

        [DataMember(IsRequired = false)]
        public string AdministratorName { get; set; }

        [DataMember(IsRequired = false)]
        public string AdministratorEmail { get; set; }

        [DataMember(IsRequired = false)]
        public bool IsTest { get; set; }

        [DataMember(IsRequired = false)]
        public string PromoImageUrl { get; set; }

        [DataMember(IsRequired = false)]
        public string CrmId { get; set; }

        [DataMember(IsRequired = false)]
        public string HardwareId { get; set; }

        /// <summary>
        /// Nullable, so an organization with no UocId stays null instead of becoming Guid.Empty.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid? UocId { get; set; }

        /// <summary>
        /// Declared as a DataMember, so it is serialized together with the rest of the
        /// organization.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string PasswordHash { get; set; }

        /// <summary>
        /// Plain DataMember, so it is optional on the wire and null if missing.
        /// </summary>
        [DataMember]
        public string CurrencyIsoName { get; set; }

        /// <summary>
        /// Широта
        /// </summary>
        [DataMember(IsRequired = true)]
        public decimal? Latitude { get; set; }

        /// <summary>
        /// Долгота
        /// </summary>
        [DataMember(IsRequired = true)]
        public decimal? Longitude { get; set; }

        /// <summary>
        /// Required on the wire, but nothing here checks that the value is a valid time zone id.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string TimeZoneId { get; set; }

        [DataMember]
        public string CultureName { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Stores the day entries in the format OrganizationWorkTime.ConvertWorkTime reads:
        /// ';'-separated "hh:mm-hh:mm".
        /// </summary>
        [DataMember]
        public string WorkTime { get; set; }

        [DataMember]
        public OrganizationType OrganizationType { get; set; }

        [DataMember]
        public string AverageCheque { get; set; }

        /// <summary>
        /// Отображать организацию в мобильном приложении
        /// </summary>
        [DataMember]
        public bool ShowInMobileApplication { get; set; }

        /// <summary>
        /// Использует внешнюю кассу
        /// </summary>
        [DataMember]
        public bool UsesExternalPayDesk { get; set; }

        /// <summary>
        /// IsActive, MarkedToDelete, Status and PosSyncMode are virtual, so a subclass can compute
        /// them instead of storing them.
        /// </summary>
        [DataMember]
        public virtual bool IsActive { get; set; }

        [DataMember]
        public virtual bool MarkedToDelete { get; set; }

        [DataMember]
        public TransitionStatus TransitionStatus { get; set; }

        [DataMember]
        public virtual OrganizationStatus Status { get; set; }

        /// <summary>
        /// Required, so a missing value fails deserialization instead of silently taking the enum
        /// default.
        /// </summary>
        [DataMember(IsRequired = true)]
        public GuestsCheckinMode GuestsCheckinMode { get; set; }

        /// <summary>
        /// Признак есть ли шифрование данных для организации
        /// </summary>
        [DataMember]
        public bool EncryptionEnabled { get; set; }

        [DataMember]
        public PersonalDataConsentStatus DefaultConsentStatus { get; set; }

        /// <summary>
        /// Режим использования клиентских карт midaRex
        /// </summary>
        [DataMember]
        public MidaRexUsage MidaRexUsage { get; set; }

        [DataMember]
        public virtual PosSyncMode PosSyncMode { get; set; }

        /// <summary>
        /// Способ использования масок категорий гостей на POS-станции
        /// </summary>
        [DataMember]
        public GuestCategoryMasksUsage GuestCategoryMasksUsage { get; set; }

        /// <summary>
        /// Признак того, что при нажатии на кнопку активации гостя необходимо требовать обязательну верификацию карты по коду. Если быстрая верификация возможна - делать ее, игнорируя признак обязательности авторизации
        /// </summary>
        [DataMember]
        public bool RequireGuestVerification { get; set; }

        /// <summary>
        /// Требовать верификацию гостя при создании заказа. В случае неудачной верификации заказ не создается
        /// </summary>
        [DataMember]
        public bool RequireCreateGuestVerification { get; set; }

        /// <summary>
        /// Признак того, что если верификация карты не проходит, то необходимо бросить исключение и не выполнять никаких операций с балансами.
        /// В случае неуспешной верификации по sms и коду - необходимо бросать исключение.
        /// </summary>
        [DataMember]
        public bool DenyAuthorizationOnVerificationFail { get; set; }

        /// <summary>
        /// Признак автоматического обновления ПО в РМС в организации
        /// </summary>
        [DataMember]
        public bool PosAutoUpdateEnabled { get; set; }

        /// <summary>
        /// Дополнительные пользовательские настройки организации
        /// </summary>
        [DataMember]
        public AdvancedOrganizationSettings AdvancedSettings { get; set; }
        
        /// <summary>
        /// Идентификатор компании, к которой относится ресторан
        /// </summary>
        [DataMember]
        public Int16 CompanyId { get; set; }
        
        /// <summary>
        /// ID паттерн-организации
        /// </summary>
        [DataMember]
        public Guid PatternOrganizationId { get; set; }

        /// <summary>
        /// CRM ID паттерн-организации
        /// </summary>
        [DataMember]
        public string PatternOrganizationCrmId { get; set; }

        /// <summary>
        /// Название паттерн-организации
        /// </summary>
        [DataMember]
        public string PatternOrganizationName { get; set; }

        /// <summary>
        /// ID сети, в которую входит организация
        /// </summary>
        [DataMember]
        public Guid? NetworkId { get; set; }

        /// <summary>
        /// Название сети, в которую входит организация
        /// </summary>
        [DataMember]
        public string NetworkName { get; set; }

        /// <summary>
        /// Признак паттерн-организации
        /// </summary>
        public bool IsPatternOrganization => PatternOrganizationId == Id;

        /// <summary>
        /// Same log format as LegalEntity, for example "id:&lt;guid&gt;,name:Cafe".
        /// </summary>
        public override string ToString()
        {
            return string.Format("id:{0},name:{1}", Id, Name);
        }
    }
}
