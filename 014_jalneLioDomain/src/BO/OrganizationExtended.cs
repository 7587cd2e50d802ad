namespace jalneLio.Domain.BO
{
    #region Using Directives

    using System;
    using System.Linq;

    using Common;
    using Common.Domain;
    using Common.Domain.BO;
    using Common.Domain.BO.DB;
    using Common.Enums;
    using DAL;
    using jalneLio.Domain.BO.DaldeZa;
    using Brarovo.Framework.Common.Currency;

    using Service.Contracts.Data.Settings;

    #endregion

    /// <summary>
    /// Организация.
    /// </summary>
    public class OrganizationExtended : Organization, ILogicallyDeletable, IOrganization
    {
        /// <summary>
        /// Идентификатор временной зоны.
        /// </summary>
        private string timeZoneId;

        /// <summary>
        /// Имя текущей культуры.
        /// </summary>
        private string cultureName;

        /// <summary>
        /// Конструктор для NH.
        /// </summary>
        protected OrganizationExtended()
        {
        }

        /// <summary>
        /// Метод создания объекта на основе данных из кэша.
        /// использвуеться для оптимизации получения данных
        /// </summary> 
        /// <param name="source">Источник данных (на вход используеться его ID).</param> 
        /// <param name="company">Новая привязка к компании.</param>
        /// <returns>Объект организации или его иерархию.</returns> 
        public static OrganizationExtended CreateCachedReference(IOrganization source, Company company)
        {
            // Only the identity and a fixed set of flags and settings are copied from the source;
            // contact details, legal entity, time zone, culture and creation date stay at their
            // defaults, so the result is meant for lookups, not for saving back.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (company == null)
            {
                throw new ArgumentNullException(nameof(company));
            }

            // The parameterless constructor is used here, so WhenCreated is not set and
            // UseExternalNomenclatureService stays false, unlike a freshly created organization.
            return new OrganizationExtended()
            {
                Id = source.Id,
                Company = company,
                CrmId = source.CrmId,
                ExternalId = source.ExternalId,
                Name = source.Name,
                IsActive = source.IsActive,
                LegalEntityId = source.LegalEntityId,
                UocId = source.UocId,
                Revision = source.Revision,
                AdvancedSettings = source.AdvancedSettings,
                GuestCategoryMasksUsage = source.GuestCategoryMasksUsage,
                GuestsCheckinMode = source.GuestsCheckinMode,
                MidaRexUsage = source.MidaRexUsage,
                MinRequiredPosContractsVersion = source.MinRequiredPosContractsVersion,
                PosSyncMode = source.PosSyncMode,
                EncryptionEnabled = source.EncryptionEnabled,
                UsesExternalPayDesk = source.UsesExternalPayDesk,
                MetricsEnabled = source.MetricsEnabled,
                UseReleaseCandidatePos = source.UseReleaseCandidatePos,
                IsCloud = source.IsCloud,
                TransitionStatus = source.TransitionStatus,
                RequestNewGuestsDataFromMain = source.RequestNewGuestsDataFromMain,
            };
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="externalId">Внешний идентификатор организации.</param>
        /// <param name="administratorName">Имя администратора организации.</param>
        /// <param name="administratorEmail">Email администратора организации.</param>
        /// <param name="company">Компания.</param>
        /// <param name="legalEntity">Данные юр. лица.</param>
        public OrganizationExtended(
            string externalId,
            string administratorName,
            string administratorEmail,
            Company company,
            LegalEntity legalEntity)
        {
            // WhenCreated comes from SystemTime rather than DateTime directly, so tests that fix
            // SystemTime also fix this value.
            WhenCreated = SystemTime.Now;
            ExternalId = externalId;
            AdministratorName = administratorName;
            AdministratorEmail = administratorEmail;
            Company = company;

            // New organizations default to the external nomenclature service; instances loaded by
            // NHibernate or built by CreateCachedReference get their value elsewhere.
            UseExternalNomenclatureService = true;

            // UpdateLegalEntity reads legalEntity.Id, so a null legal entity throws here and the
            // organization cannot be built without one.
            UpdateLegalEntity(legalEntity);

            // The company is stamped with this organization's Id only when it has none yet. This
            // runs after all the other assignments, so it sees whatever Id exists at that moment;
            // if the Id is still empty, the company keeps Guid.Empty.
            if (Company.OrganizationOrNetworkId == Guid.Empty)
            {
                Company.OrganizationOrNetworkId = Id;
            }
        }

        #region IOrganization Members

        #region Properties

        /// <summary>
        /// Дополнительные настройки организации.
        /// </summary>
        public virtual string AdvancedSettingsJson
        {
            // This is the column NHibernate maps. The JSON is rebuilt from AdvancedSettings on
            // every read, so edits made directly on the AdvancedSettings object reach the database
            // without any further step.
            get => AdvancedSettings?.ToJson();
            // Assigning null clears AdvancedSettings instead of failing to deserialize.
            protected set => AdvancedSettings = value != null ? value.FromJson<AdvancedOrganizationSettings>() : null;
        }

        /// <summary>
        /// Дополнительные настройки организации - IDepotSettings.
        /// </summary>
        [CompanyExportIgnore]
        public virtual AdvancedOrganizationSettings AdvancedSettings { get; set; }

        /// <summary>
        /// Название организации на английском языке.
        /// </summary>
        public virtual string EnglishName { get; set; }

        /// <summary>
        /// Полное название организации.
        /// </summary>
        public virtual string FullName { get; set; }

        /// <summary>
        /// Адрес.
        /// </summary>
        public virtual string Address { get; set; }

        /// <summary>
        /// Телефон.
        /// </summary>
        public virtual string Phone { get; set; }

        /// <summary>
        /// Email.
        /// </summary>
        public virtual string Email { get; set; }

        /// <summary>
        /// Веб-сайт.
        /// </summary>
        public virtual string Website { get; set; }

        /// <summary>
        /// URL на url логотипа для мобильных устройств
        /// </summary>
        public virtual string ImageUrl { get; set; }

        /// <summary>
        /// URL малого логотипа ресторана.
        /// </summary>
        public virtual string SmallImageUrl { get; set; }

        /// <summary>
        /// URL промо-логотипа ресторана.
        /// </summary>
        public virtual string PromoImageUrl { get; set; }

        /// <summary>
        /// Приоритет организации в таблице сравнения скидок.
        /// </summary>
        public virtual int? Priority { get; set; }

        /// <summary>
        /// Дата создания.
        /// </summary>
        public virtual DateTime WhenCreated { get; set; }

        /// <summary>
        /// Описание организации.
        /// </summary>
        public virtual string Description { get; set; }

        /// <summary>
        /// Расписание работы организации в формате json.
        /// </summary>
        public virtual string WorkTime { get; set; }

        /// <summary>
        /// Тип организации.
        /// </summary>
        public virtual OrganizationType OrganizationType { get; set; }

        /// <summary>
        /// Средний чек организации
        /// </summary>
        public virtual string AverageCheque { get; set; }

        /// <summary>
        /// Признак того, что отображать ресторан в списке
        /// ресторанов мобильного приложения.
        /// </summary>
        public virtual bool ShowInMobileApplication { get; set; }

        /// <summary>
        /// Юр. лицо.
        /// </summary>
        public virtual LegalEntity LegalEntity { get; protected set; }

        /// <summary>
        /// Признак того, что организация является тестовой.
        /// </summary>
        public virtual bool IsTest { get; set; }

        /// <summary>
        /// Момент окончания тестового использования организации.
        /// </summary>
        public virtual DateTime? WhenTestEnded { get; set; }

        /// <summary>
        /// Идентификатор оборудования.
        /// </summary>
        public virtual string HardwareId { get; set; }

        /// <summary>
        /// Географическая широта расположения организации, хранящаяся в виде десятичной дроби значения в градусах
        /// </summary>
        public virtual decimal? Latitude { get; set; }

        /// <summary>
        /// Географическая долгота расположения организации, хранящаяся в виде десятичной дроби значения в градусах
        /// </summary>
        public virtual decimal? Longitude { get; set; }

        /// <summary>
        /// Идентификатор временной зоны.
        /// </summary>
        [CompanyExportIgnore]
        public virtual string TimeZoneId
        {
            // An unset time zone falls back to the current default on every read, so a null stored
            // value follows later changes to that default.
            get { return timeZoneId ?? OverrideSettings.CurrentDefaultTimeZoneId; }
            set { timeZoneId = value; }
        }

        /// <summary>
        /// Имя текущей культуры.
        /// </summary>
        [CompanyExportIgnore]
        public virtual string CultureName
        {
            // Same pattern as TimeZoneId: null in storage means the default culture, resolved when
            // the value is read.
            get { return cultureName ?? Util.DefaultCultureName; }
            protected set { cultureName = value; }
        }

        /// <summary>
        /// Устанавливает культуру.
        /// </summary>
        public virtual void SetCultureName(string newCultureName)
        {
            // Null or unknown culture names are ignored without an error, so callers cannot tell
            // whether the change took effect.
            if (newCultureName != null && CultureHelper.AvailableCultures.Contains(newCultureName))
            {
                CultureName = newCultureName;
            }
        }

        /// <summary>
        /// Временная зона.
        /// </summary>
        [CompanyExportIgnore]
        public virtual TimeZoneInfo TimeZone => TimeZoneInfo.FindSystemTimeZoneById(TimeZoneId);

        /// <summary>
        /// Базовое смещение в минутах для текущей временной зоны (без учета Daylight Saving Time).
        /// </summary>
        [CompanyExportIgnore]
        public virtual int UtcTimeZoneOffsetInMinutes => (int)TimeZone.BaseUtcOffset.TotalMinutes;

        /// <summary>
        /// Использование масок организации в скидках/авторизации
        /// </summary>
        public virtual GuestCategoryMasksUsage GuestCategoryMasksUsage { get; set; }

        /// <summary>
        /// Статус организации
        /// </summary>
        public virtual jalneLio.Domain.BO.OrganizationTransaction.OrganizationStatus Status { get; set; }

        /// <summary>
        /// Фамилия и имя администратора организации.
        /// </summary>
        public virtual string AdministratorName { get; set; }

        /// <summary>
        /// Email администратора организации.
        /// </summary>
        public virtual string AdministratorEmail { get; set; }


        /// <summary>
        /// Минимально необходимая версия бэк-офиса.
        /// </summary>
        public virtual int MinRequiredPosContractsVersion { get; set; }

        /// <summary>
        /// Режим синхронизации с серверами. Отражает, насколько быстро на фронт улетают изменения справочников и заказов.
        /// Существует 3 режима: нормальный(Normal), ускоренный(Replica), гарантированной доставки(Guaranteed).<br/>
        /// Гарантированная доставка - максимальное время передачи заказа.<br/>
        /// Ускоренный режим - очень быстрая доставка заказов. Применяется в случае подключения резервного сервера.<br/>
        /// Нормальный режим - стандартный режим. Режим включается когда сбой заканчивается.<br/>
        /// </summary>
        public virtual PosSyncMode PosSyncMode { get; set; }

        /// <summary>
        /// Режим заезда гостей
        /// </summary>
        public virtual GuestsCheckinMode GuestsCheckinMode { get; set; }

        /// <summary>
        /// Шифрование данных в транспошлюзе включено
        /// </summary>
        public virtual bool EncryptionEnabled { get; set; }

        /// <summary>
        /// Обязателен внешний платежный терминал
        /// </summary>
        public virtual bool UsesExternalPayDesk { get; set; }

        /// <summary>
        /// По умолчанию в ресторанной сети установлено или не установлено согласие о персональных данных
        /// </summary>
        public virtual PersonalDataConsentStatus DefaultConsentStatus { get; set; }

        /// <summary>
        /// Статус использования карт evreRia 5 в организации.
        /// </summary>
        public virtual MidaRexUsage MidaRexUsage { get; set; }

        /// <summary>
        /// Признак, что при удалении гостя стирать данные физически.
        /// </summary>
        public virtual bool GuestsDeletedPhysically { get; set; }

        /// <summary>
        /// Требовать верификацию гостей
        /// </summary>
        public virtual bool RequireGuestVerification { get; set; }
        /// <summary>
        /// Требовать верификацию создаваемых гостей
        /// </summary>
        public virtual bool RequireCreateGuestVerification { get; set; }
        /// <summary>
        /// Отказывать клиенту в авторизации в случае провала верификации данных гостя
        /// </summary>
        public virtual bool DenyAuthorizationOnVerificationFail { get; set; }

        /// <summary>
        /// Настройки формирования отчетов в банковские системы
        /// </summary>
        public virtual string ReportSettings { get; set; }

        /// <summary>
        /// Признак того, что разрешено автоматически обновлять braratroFront.
        /// </summary>
        public virtual bool PosAutoUpdateEnabled { get; set; }

        /// <summary>
        /// Признак того, что в организации должны собираться метрики производительности.
        /// </summary>
        public virtual bool MetricsEnabled { get; set; }

        #endregion

        #region ILogicallyDeletable Members

        /// <summary>
        /// Признак того, что организация удалена.
        /// Conformist Policy для ILogicallyDeletable.
        /// </summary>
        public virtual bool IsDeleted { get; set; }

        /// <summary>
        /// Дата и время когда была выполнена логическая
        /// операция удаления.
        /// Conformist Policy для ILogicallyDeletable.
        /// </summary>
        [CompanyExportIgnore]
        public virtual DateTime? WhenDeleted { get; set; }

        #endregion

        /// <summary>
        /// Признак того, что номенклатуру будет отдавать внешний сервис номенклатуры.
        /// </summary>
        public virtual bool UseExternalNomenclatureService { get; set; }

        /// <summary>
        /// Признак использования релизной презентации и последнего релиза braratroFront
        /// </summary>
        public virtual bool UseReleaseCandidatePos { get; set; }

        /// <summary>
        /// Признак того что эта организация является облачной
        /// </summary>
        public virtual bool IsCloud { get; set; }

        /// <summary>
        /// Признак того что эта организация является облачной и находится на хостинге (то есть не в локальном облаке, запускаемом из бекалки локально в тестовом окружении)
        /// </summary>
        public virtual bool IsHosted { get; set; }

        /// <summary>
        /// Тип плавного перехода
        /// </summary>
        [CompanyExportIgnore]
        public virtual TransitionStatus TransitionStatus { get; set; }

        /// <summary>
        /// Запрашивать данные гостей из мастер-организации
        /// </summary>
        public virtual bool RequestNewGuestsDataFromMain { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Обновляет данные юр. лица.
        /// </summary>
        /// <param name="newLegalEntity">Новые данные юр. лица.</param>
        public virtual void UpdateLegalEntity(LegalEntity newLegalEntity)
        {
            // The navigation property and the id column are always set together here, so they
            // cannot point to different legal entities.
            LegalEntity = newLegalEntity;
            LegalEntityId = newLegalEntity.Id;
        }

        /// <summary>
        /// Получает валюту организации
        /// </summary>
        /// <returns>Объект, содержащий сведения о валюте</returns>
        public virtual ICurrency GetCurrency()
        {
            // The currency is looked up through the DAL by LegalEntityId rather than through the
            // loaded LegalEntity property, so it reflects what is in the database. This also works
            // on cached references where only the id was copied.
            var legalEntity = DALs.LegalEntity.TryGetById(LegalEntityId);

            // Returns null when the legal entity is missing or has no currency ISO name.
            return legalEntity?.CurrencyIsoName != null
                ? JalneLioCurrencyHelper.GetCurrencyByIsoName(legalEntity.CurrencyIsoName)
                : null;
        }

        /// <summary>
        /// Обновить конфигурацию смтп и сохранить в БД
        /// </summary>
        /// <param name="smtpConfig">конфигурация</param>
        public virtual void UpdateSmtpConfig(SmtpConfig smtpConfig)
        {
            // Must run first, because the lines below dereference AdvancedSettings without a null
            // check.
            InitAdvancedSettingsJsonIfNull();

            // The stored password is captured before the config is replaced, so that an empty
            // password in the incoming config does not erase it.
            var savedPassword = AdvancedSettings.SmtpConfig?.SmtpPassword;

            AdvancedSettings.SmtpConfig = smtpConfig;
            if (AdvancedSettings.SmtpConfig != null && String.IsNullOrEmpty(AdvancedSettings.SmtpConfig.SmtpPassword))
            {
                // The saved password is written into the caller's SmtpConfig object itself,
                // because that object is now held by the settings.
                AdvancedSettings.SmtpConfig.SmtpPassword = savedPassword;
            }

            // Assigning the serialized JSON round-trips it through deserialization, so
            // AdvancedSettings becomes a fresh copy and no longer references the argument objects.
            AdvancedSettingsJson = AdvancedSettings.ToJson();
        }

        /// <summary>
        /// Обновляет настройки пересчета счетчиков и сохраняет в БД.
        /// </summary>
        /// <param name="recalculateCountersSettings">Конфигурация</param>
        public virtual void UpdateRecalculateCountersSettings(RecalculateCountersSettings recalculateCountersSettings)
        {
            InitAdvancedSettingsJsonIfNull();

            AdvancedSettings.RecalculateCounters = recalculateCountersSettings;

            AdvancedSettingsJson = AdvancedSettings.ToJson();
        }

        /// <summary>
        /// Меняет Id веб-точки разодсылки по умолчанию.
        /// </summary>
        /// <param name="defaultEndpointId">Id новой точки.</param>
        public virtual void UpdateDefaultWebHookEndpointId(Guid? defaultEndpointId)
        {
            InitAdvancedSettingsJsonIfNull();

            AdvancedSettings.DefaultPushEndpointId = defaultEndpointId;

            AdvancedSettingsJson = AdvancedSettings.ToJson();
        }

        /// <summary>
        /// Обновить флаг запрета регистрации гостя в случае отсутствия соответсвий ожидаемых категорий
        /// </summary>
        /// <param name="value"></param>
        public virtual void UpdateAllowOnlyMatchingGuestsAuthorization(bool value)
        {
            InitAdvancedSettingsJsonIfNull();

            AdvancedSettings.AllowRegistrationOnlyForCardMasksMatchingGuests = value;

            AdvancedSettingsJson = AdvancedSettings.ToJson();
        }

        #endregion

        #region Object Members

        /// <summary>
        /// Получить строковое представление текущего объекта.
        /// </summary>
        /// <returns>Строковое представление текущего объекта.</returns>
        public override string ToString()
        {
            // Uses CompanyId, not Company.Id.
            return string.Format("id:{0},extId:{1},crmId:{2},name:{3},companyId:{4}", Id, ExternalId, CrmId, Name, CompanyId);
        }

        /// <summary>
        /// Получить строковое представление текущего объекта с помощью базовой реализации.
        /// </summary>
        /// <returns>Строковое представление текущего объекта.</returns>
        public virtual string ToStringSimple()
        {
            return base.ToString();
        }

        #endregion

        /// <summary>
        /// Reading AdvancedSettingsJson is null exactly when AdvancedSettings is null, so this
        /// guarantees that a settings object exists for the update methods.
        /// </summary>
        private void InitAdvancedSettingsJsonIfNull()
        {
            if (AdvancedSettingsJson != null)
            {
                return;
            }

            var settings = new AdvancedOrganizationSettings();
            AdvancedSettingsJson = settings.ToJson();
        }
    }
}
