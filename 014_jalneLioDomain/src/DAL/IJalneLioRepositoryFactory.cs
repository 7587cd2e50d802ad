/*
 * Gathers the domain's repositories behind one interface, with one get-only property per entity or
 * group of entities, so a caller holds one dependency and picks the repository it needs. The
 * factory takes no session itself. Callers reach a repository through a property and then pass
 * their own NHibernate ISession to each of its methods, as every repository interface in this
 * document requires. Properties typed as plain IRepository<T> offer only the shared base
 * operations, while dedicated interfaces add queries for their entity. Several generic repository
 * interfaces are reused with different entity types, so one query surface serves more than one
 * entity.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.DAL.Api;
using jalneLio.Domain.DAL.ApplicationMarket;
using jalneLio.Domain.DAL.AppleWallet;
using jalneLio.Domain.DAL.Archiving;
using jalneLio.Domain.DAL.Counter;
using jalneLio.Domain.DAL.Crm;
using jalneLio.Domain.DAL.GooglePay;
using jalneLio.Domain.DAL.BraratroWalletStatistics;
using jalneLio.Domain.DAL.Jobs;
using jalneLio.Domain.DAL.Mobile;
using jalneLio.Domain.DAL.MetricEvent;
using jalneLio.Domain.DAL.Monitoring;
using jalneLio.Domain.DAL.Nomenclature;
using jalneLio.Domain.DAL.Report;
using jalneLio.Domain.DAL.VirtualCardRequest;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Counter;
using jalneLio.Domain.BO.Crm;
using jalneLio.Domain.BO.Email;
using jalneLio.Domain.BO.Exceptions;
using jalneLio.Domain.BO.GooglePay;
using jalneLio.Domain.BO.GuestCategory;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.BO.BraratroWalletStatistics;
using jalneLio.Domain.BO.Jobs;
using jalneLio.Domain.BO.Mobile;
using jalneLio.Domain.BO.Monitoring;
using jalneLio.Domain.BO.Nomenclature;
using jalneLio.Domain.BO.Push;
using jalneLio.Domain.BO.Report;
using jalneLio.Domain.BO.Sms;
using jalneLio.Domain.BO.Transaction;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.BO.ApplicationMarket;
using jalneLio.Domain.BO.AppleWallet;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Every member is a get-only property, so this interface fixes the set of repositories and
    /// gives callers no way to replace one.
    /// </summary>
    public interface IJalneLioRepositoryFactory
    {
        IGuestCategoryRepository GuestCategory { get; }

        ICorporateNutritionOrganizationRepository CorporateNutritionOrganization { get; }

        /// <summary>
        /// Typed as plain IRepository&lt;JalneLioLoginEntry&gt;, so only the base repository
        /// operations are available here, with no login-specific lookups.
        /// </summary>
        IRepository<JalneLioLoginEntry> JalneLioLogin { get; }

        IRestaurateurLoginRepository RestaurateurLogin { get; }

        INetworkRepository Network { get; }

        ISpecificLoginInfoRepository SpecificLoginInfo { get; }

        IGuestExtraDataRepository GuestExtraData { get; }

        IOrganizationNetworkBindingRepository OrganizationNetworkBinding { get; }

        IPatternOrganizationLinkRepository PatternOrganizationLink { get; }

        IDaldeZaLoginRepository DaldeZaLogin { get; }

        IOrganizationRepository Organization { get; }

        IOrganizationPropertiesRepository OrganizationProperties { get; }

        ISmsTemplatesFrontRepository SmsTemplatesFront { get; }

        IJalneLioOrderRepository JalneLioOrder { get; }

        ICounteragentLegalEntityRepository CounterAgentLegalEntity { get; }
        /// <summary>
        /// Returns ILegalEntityRepository, which adds permission checks for a DaldeZaLoginEntry,
        /// simplified listings and balance queries on top of the revision repository.
        /// </summary>
        ILegalEntityRepository LegalEntity { get; }

        /// <summary>
        /// Its two methods return an operation or subscription balance transaction, given an SMS
        /// cost, an optional minimum allocation and a custom-provider flag.
        /// </summary>
        ILegalEntityBalanceTransactionRepository LegalEntityBalanceTransaction { get; }

        IJalneLioPrivateLoginInfoRepository JalneLioPrivateLoginInfo { get; }

        ICardsIssueRequestRepository CardsIssueRequest { get; }

        IProductsHierarchiesRepository ProductsHierarchies { get; }

        INomenclatureRepository Nomenclature { get; }

        IUserToOrganizationBindingRequestRepository UserToOrganizationBindingRequest { get; }

        IMessagesSubscriptionRepository MessagesSubscription { get; }

        IGuestSubscriptionRepository GuestSubscription { get; }

        IMagnetCardRepository MagnetCard { get; }

        IApiClientLoginEntryRepository ApiClientLoginEntry { get; }

        IApiClientToOrganizationLinkRepository ApiClientToOrganizationLink { get; }

        ICouponV2Repository CouponV2 { get; }

        ICouponSeriesRepository CouponSeries { get; }

        ICertificateRepository Certificate { get; }
        ICertificateSeriesRepository CertificateSeries { get; }


        IRegionRepository Region { get; }

        IComboCategoryRepository ComboCategory { get; }

        ICardMaskRepository CardMask { get; }

        IGuestCategoryToSpecificLoginInfoBindingRepository GuestCategoryToSpecificLoginInfoBinding { get; }
        /// <summary>
        /// Reuses the generic guest-category binding repository closed over MessagesSubscription;
        /// the type argument, not a dedicated interface, fixes which entity is bound.
        /// </summary>
        IGuestCategoryBindingRepository<MessagesSubscription> GuestCategoryToMessagesSubscriptionBinding { get; }

        IMarketingCampaignRepository MarketingCampaign { get; }

        IMarketingCampaignActionRepository MarketingCampaignAction { get; }

        /// <summary>
        /// Plain IRepository&lt;T&gt;: no queries beyond the base operations exist for these
        /// execution records.
        /// </summary>
        IRepository<PeriodicMarketingCampaignActionExecutionInfo> PeriodicMarketingCampaignActionExecutionInfo { get; }

        IPeriodicActionsExecutionStatisticsRepository PeriodicActionsExecutionStatistics { get; }

        /// <summary>
        /// Shares ICompanyLinkedEntityRepository with LoyaltyCounter below; only the type argument
        /// differs, so both expose the same methods.
        /// </summary>
        ICompanyLinkedEntityRepository<PeriodicActionsExecutionHistory> PeriodicActionsExecutionHistory { get; }

        IMarketingCampaignActionConditionRepository MarketingCampaignActionCondition { get; }

        IMarketingCampaignActionConditionBindingRepository MarketingCampaignActionConditionBinding { get; }

        INotificationTransactionRepository NotificationTransaction { get; }

        IReadonlyTransactionRepository ReadonlyTransaction { get; }

        IReadonlyCounterTransactionRepository ReadonlyCounterTransaction { get; }

        IReadonlyCertificateTransactionRepository ReadonlyCertificateTransaction { get; }

        ICitiesRepository Cities { get; }

        IStreetsRepository Streets { get; }

        /// <summary>
        /// News and the two request entities that follow are typed as plain IRepository&lt;T&gt;,
        /// so they offer only the shared base operations.
        /// </summary>
        IRepository<News> News { get; }

        IRepository<ChangeUserPasswordRequest> ChangeUserPasswordRequest { get; }

        IRepository<NewUserRegistrationRequest> NewUserRegistrationRequest { get; }

        /// <summary>
        /// ImageInfo records go through IImageInfoRepository, whose own methods all take an
        /// Organization along with the caller's ISession.
        /// </summary>
        IImageInfoRepository ImageInfo { get; }

        IUploadImageQueueRepository UploadImageQueue { get; }

        IBirthdaysRemindSettingsRepository BirthdaysRemindSettings { get; }

        IBizUserPermissionsRepository BizUserPermissions { get; }

        ISystemEventRepository SystemEvent { get; }

        ISystemEventChangedEntityRepository SystemEventChangedEntity { get; }

        ISpecificEventRepository SpecificEvent { get; }


        IWalletRepository Wallet { get; }

        IUserWalletRepository UserWallet { get; }

        IRepository<EmailSentEvent> EmailSentEvent { get; }

        ICorporateNutritionOrganizationApplyToOrganizationRepository CorporateNutritionOrganizationApplyToOrganization { get; }

        ISmsSendRequestRepository SmsSendRequest { get; }
        IPushSendRequestRepository PushSendRequest { get; }

        IApiSpecificLoginTokenRepository ApiSpecificLoginToken { get; }

        IRmsExchangeProtocolRepository RmsExchangeProtocol { get; }

        /// <summary>
        /// Unlike most properties here, this name keeps the Repository suffix, and call sites must
        /// use it as it stands.
        /// </summary>
        IRmsCustomerToCompanyGuestBindingRepository RmsCustomerToCompanyGuestBindingRepository { get; }

        ISmsSentEventCallbackRepository SmsSentEventCallback { get; }
        IPushSentEventCallbackRepository PushSentEventCallback { get; }

        IOrganizationTransactionRepository OrganizationTransaction { get; }

        IApplicationRepository Application { get; }

        IAppMarketProductRepository AppMarketProduct { get; }

        ICrmProductRepository CrmProduct { get; }

        ICrmServiceContractItemRepository CrmServiceContractItem { get; }

        IAppMarketProductToApplicationLinkRepository AppMarketProductToApplicationLink { get; }

        /// <summary>
        /// This property and the next four also carry the Repository suffix in their names, as do
        /// the three sent-event properties further down.
        /// </summary>
        IGuestCounterNumRepository GuestCounterNumRepository { get; }

        IUserWalletCounterNumRepository UserWalletCounterNumRepository { get; }

        ICounterRecalculateRepository CounterRecalculateRepository { get; }

        ICounterHistoryCalculateRepository CounterHistoryCalculateRepository { get; }

        ICustomCounterSettingsRepository CustomCounterSettingsRepository { get; }

        IPosServerStateRepository PosServerState { get; }

        IPosUpdateScheduleRepository PosUpdateSchedule { get; }

        IPosContractsVersionHistoryRepository PosContractsVersionHistory { get; }

        IPosRmqCredentialRepository PosRmqCredential { get; }

        ICrmOrganizationRepository CrmOrganization { get; }

        IRepository<MergedOrganizationGuestRedirection> MergedOrganizationGuestRedirection { get; }

        IMidaRexMobileGroupRepository MidaRexMobileGroup { get; }

        IMidaRexMobileSettingsRepository MidaRexMobileSettings { get; }

        IRepository<MidaRexMobileMarketingAction> MidaRexMobileMarketingActions { get; }

        IRepository<SentryMessageFilter> SentryMessageFilter { get; }

        IGuestChangedSubscriptionRepository GuestChangedSubscription { get; }

        IConsistencyCheckRepository ConsistencyCheck { get; }
        /// <summary>
        /// Same company-linked repository interface as PeriodicActionsExecutionHistory, closed over
        /// LoyaltyCounter.
        /// </summary>
        ICompanyLinkedEntityRepository<LoyaltyCounter> LoyaltyCounter { get; }

        ICompanyRepository Company { get; }

        IGuestLoyaltyCounterRepository GuestLoyaltyCounter { get; }

        IRepository<HeavyOperationsSettings> HeavyOperationsSettings { get; }

        ISmsSentEventRepository SmsSentEventRepository { get; }

        /// <summary>
        /// Push sent events get only the base IRepository operations, while SMS and general message
        /// sent events have dedicated interfaces.
        /// </summary>
        IRepository<PushSentEvent> PushSentEventRepository { get; }

        IMessageSentEventRepository MessageSentEventRepository { get; }

        IPosSettingsRepository PosSettings { get; }

        IPosClientInfoRepository PosClientInfo { get; }
        
        IVirtualCardRequestRepository VirtualCardRequest { get; }

        IWalletCounterHistoryRepository WalletCounterHistory { get; }

        IRepository<ApplicationScreenshot> ApplicationScreenshot { get; }

        IScheduledTaskRepository ScheduledTask { get; }

        IScheduledTaskDataRepository ScheduledTaskData { get; }

        IAppleWalletProgramRepository AppleWalletProgram { get; }

        IPhysicalDeleteGuestsRepository PhysicalDeleteGuests { get; }

        IPhysicalDeleteCompanyRepository PhysicalDeleteCompany { get; }

        IBraratroWalletFormSettingsRepository BraratroWalletFormSettings { get; }

        IAppleWalletImageRepository AppleWalletImage { get; }

        IAppleWalletPassRepository AppleWalletPass { get; }

        IAppleWalletPassExtraRepository AppleWalletPassExtra { get; }

        IAppleWalletDeviceRepository AppleWalletDevice { get; }

        IGooglePayProgramVersionRepository GooglePayProgramVersion { get; }

        IGooglePayProgramRepository GooglePayProgram { get; }

        IGooglePayPassRepository GooglePayPass { get; }

        IRfmReportRepository RfmReport { get; }

        IRfmReportItemRepository RfmReportItem { get; }

        IReadonlyAnonymousTransactionRepository ReadonlyAnonymousTransaction { get; }

        /// <summary>
        /// ILicenseRepository finds licenses by a short company id and an int module id or by known
        /// revision, and it deletes them by company ids.
        /// </summary>
        ILicenseRepository License { get; }

        /// <summary>
        /// Uses the generic revision repository directly, the same base that ILegalEntityRepository
        /// extends, so ExceptionRule has no extra queries.
        /// </summary>
        IRevisionRepository<ExceptionRule> ExceptionRule { get; }

        /// <summary>
        /// This property and the next share ISpecificLoginInfoToPosIdLinkRepository. Confirmed and
        /// unconfirmed links differ only by their entity type argument, so both offer the same
        /// methods.
        /// </summary>
        ISpecificLoginInfoToPosIdLinkRepository<SpecificLoginInfoToPosIdLink> SpecificLoginInfoToPosIdLink { get; }
        
        ISpecificLoginInfoToPosIdLinkRepository<UnconfirmedSpecificLoginInfoToPosIdLink> UnconfirmedSpecificLoginInfoToPosIdLink { get; }

        IMetricEventRepository MetricEvent { get; }

        IRmsApiSettingsRepository RmsApiSetting { get; }

        /// <summary>
        /// BizSetting goes through the key and JSON value repository, so each setting is addressed
        /// by a string name and read either as a typed value or as raw JSON.
        /// </summary>
        IKeyJsonValueRepository<BizSetting> BizSetting { get; }

        IRepository<HoldMoneyTransactionCheckExecutionInfo> HoldMoneyTransactionCheckExecutionInfo { get; }

        IBraratroWalletStatisticsInfoRepository BraratroWalletStatisticsInfo { get; }

        IBlockedNotificationRepository BlockedNotification { get; }

        IGuestCategoryProgramLinkRepository GuestCategoryProgramLink { get; }

        /// <summary>
        /// Exposed through the generic IReadonlyRepository closed over
        /// ChangeGuestCategoryTransaction rather than through a dedicated interface.
        /// </summary>
        IReadonlyRepository<ChangeGuestCategoryTransaction> ReadonlyChangeGuestCategoryTransaction { get; }

        IBizUserPermissionsGroupRepository BizPermissionsGroup { get; }

        /// <summary>
        /// These group binding properties use BizPermissions names but are typed as IUserGroup
        /// binding repositories; go by the type when looking up their methods.
        /// </summary>
        IUserGroupToLoginEntryBindingRepository BizPermissionsGroupToLoginEntryBinding { get; }

        IUserGroupToOrganizationBindingRepository BizPermissionsGroupToOrganizationBinding { get; }

        ICorruptedRevisionRepository CorruptedRevision { get; }

        ICompanyExportRepository CompanyExport { get; }

        ICompanyImportRepository CompanyImport { get; }

        ICompanyImportMappingRepository CompanyImportMapping { get; }

        ICompanyExportRevisionRepository CompanyExportRevision { get; }

        ICompanyExportEntityRepository CompanyExportEntity { get; }

        ICompanyExportLinkedEntityRepository CompanyExportLinkedEntity { get; }

        ICompanyExportDeletedEntityRepository CompanyExportDeletedEntity { get; }
        
        IPosForFrontAvailabilityStateRepository PosForFrontAvailabilityState { get; }

        IArchiveGuestCounterNumRepository ArchiveGuestCounterNum { get; }

        ITransactionStatisticsRepository TransactionStatistics { get; }

        IStatisticsGatheringRepository StatisticsGathering { get; }

        IArchiveCountersCalculationRepository ArchiveCountersCalculation { get; }

        IArchiveDataDeletionRepository ArchiveDataDeletion { get; }

        ISystemSettingRepository SystemSetting { get; }

        IJobSettingsRepository JobSettings { get; }

        ICompanyToDeleteRepository CompanyToDelete { get; }

        IHealthCheckRepository HealthCheck { get; }
        
    }
}
