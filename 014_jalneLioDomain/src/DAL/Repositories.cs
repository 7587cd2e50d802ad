/*
 * Gives static access to the repositories of one IJalneLioRepositoryFactory, which is resolved
 * from the service locator on the first read of any property.
 * CommonServiceLocator.ServiceLocator.Current must therefore be configured before that first read,
 * and every later read goes to the same factory instance. Most getters return the factory member
 * of the same or a similar name unchanged. A few are aliases that read another property of this
 * class, and several use a name that differs from the factory member behind them.
 */
using System;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.DAL.ApplicationMarket;
using jalneLio.Domain.DAL.Api;
using jalneLio.Domain.DAL.AppleWallet;
using jalneLio.Domain.DAL.Archiving;
using jalneLio.Domain.DAL.Counter;
using jalneLio.Domain.DAL.Crm;
using jalneLio.Domain.DAL.GooglePay;
using jalneLio.Domain.DAL.BraratroWalletStatistics;
using jalneLio.Domain.DAL.Jobs;
using jalneLio.Domain.DAL.MetricEvent;
using jalneLio.Domain.DAL.Mobile;
using jalneLio.Domain.DAL.Monitoring;
using jalneLio.Domain.DAL.Nomenclature;
using jalneLio.Domain.DAL.Report;
using jalneLio.Domain.DAL.VirtualCardRequest;

namespace jalneLio.Domain.DAL
{
    public static class Repositories
    {
        /// <summary>
        /// The default Lazy mode lets only one thread run the delegate. If GetInstance throws, Lazy
        /// caches that exception and rethrows it on every later read of any property, so
        /// configuring the locator afterwards does not help in that process.
        /// </summary>
        private static readonly Lazy<IJalneLioRepositoryFactory> Instance = new Lazy<IJalneLioRepositoryFactory>(() => CommonServiceLocator.ServiceLocator.Current.GetInstance<IJalneLioRepositoryFactory>());

        /// <summary>
        /// Every getter here reads Instance.Value, so the first property read anywhere, this one
        /// included, triggers the one-time factory resolution. No getter caches or wraps what the
        /// factory returns.
        /// </summary>
        public static IGuestCategoryRepository GuestCategory
        {
            get
            {
                return Instance.Value.GuestCategory;
            }
        }

        public static ICorporateNutritionOrganizationRepository CorporateNutritionOrganization
        {
            get
            {
                return Instance.Value.CorporateNutritionOrganization;
            }
        }

        /// <summary>
        /// Typed as the generic IRepository of JalneLioLoginEntry rather than a dedicated
        /// interface, so callers get only the generic repository operations.
        /// </summary>
        public static IRepository<JalneLioLoginEntry> JalneLioLogin
        {
            get
            {
                return Instance.Value.JalneLioLogin;
            }
        }

        /// <summary>
        /// Written with the DAL.Api prefix, and the same prefix appears on the other Api repository
        /// properties further down.
        /// </summary>
        public static DAL.Api.IApiSpecificLoginTokenRepository ApiSpecificLoginToken
        {
            get
            {
                return Instance.Value.ApiSpecificLoginToken;
            }
        }

        public static IRestaurateurLoginRepository RestaurateurLogin
        {
            get
            {
                return Instance.Value.RestaurateurLogin;
            }
        }

        public static INetworkRepository Network
        {
            get
            {
                return Instance.Value.Network;
            }
        }

        public static ISpecificLoginInfoRepository SpecificLoginInfo
        {
            get
            {
                return Instance.Value.SpecificLoginInfo;
            }
        }

        public static IOrganizationNetworkBindingRepository OrganizationNetworkBinding
        {
            get
            {
                return Instance.Value.OrganizationNetworkBinding;
            }
        }

        public static IPatternOrganizationLinkRepository PatternOrganizationLink
        {
            get
            {
                return Instance.Value.PatternOrganizationLink;
            }
        }

        /// <summary>
        /// Also reached through the DaldeZaLoginEntry alias below, so a change to this getter
        /// changes both.
        /// </summary>
        public static IDaldeZaLoginRepository DaldeZaLogin
        {
            get
            {
                return Instance.Value.DaldeZaLogin;
            }
        }

        /// <summary>
        /// Second name for DaldeZaLogin; it goes through that property, so both always return
        /// whatever the factory returns for DaldeZaLogin.
        /// </summary>
        public static IDaldeZaLoginRepository DaldeZaLoginEntry
        {
            get
            {
                return DaldeZaLogin;
            }
        }

        /// <summary>
        /// Organization and network repositories are separate factory members; the bindings between
        /// them come from OrganizationNetworkBinding above.
        /// </summary>
        public static IOrganizationRepository Organization
        {
            get
            {
                return Instance.Value.Organization;
            }
        }

        public static IOrganizationPropertiesRepository OrganizationProperties
        {
            get
            {
                return Instance.Value.OrganizationProperties;
            }
        }

        public static ISmsTemplatesFrontRepository SmsTemplatesFront
        {
            get
            {
                return Instance.Value.SmsTemplatesFront;
            }
        }

        public static IJalneLioOrderRepository JalneLioOrder
        {
            get
            {
                return Instance.Value.JalneLioOrder;
            }
        }

        public static ICounteragentLegalEntityRepository CounterAgentLegalEntity
        {
            get
            {
                return Instance.Value.CounterAgentLegalEntity;
            }
        }

        public static ILegalEntityRepository LegalEntity
        {
            get
            {
                return Instance.Value.LegalEntity;
            }
        }

        public static ILegalEntityBalanceTransactionRepository LegalEntityBalanceTransaction
        {
            get
            {
                return Instance.Value.LegalEntityBalanceTransaction;
            }
        }

        public static IJalneLioPrivateLoginInfoRepository JalneLioPrivateLoginInfo
        {
            get
            {
                return Instance.Value.JalneLioPrivateLoginInfo;
            }
        }

        public static ICardsIssueRequestRepository CardsIssueRequest
        {
            get
            {
                return Instance.Value.CardsIssueRequest;
            }
        }

        /// <summary>
        /// Nomenclature and the products hierarchy are exposed separately, each straight from the
        /// factory.
        /// </summary>
        public static INomenclatureRepository Nomenclature
        {
            get
            {
                return Instance.Value.Nomenclature;
            }
        }

        /// <summary>
        /// The property name is singular while the factory member is the plural
        /// ProductsHierarchies, so a search for either name finds only one side.
        /// </summary>
        public static IProductsHierarchiesRepository ProductsHierarchy
        {
            get
            {
                return Instance.Value.ProductsHierarchies;
            }
        }

        public static IUserToOrganizationBindingRequestRepository UserToOrganizationBindingRequest
        {
            get
            {
                return Instance.Value.UserToOrganizationBindingRequest;
            }
        }

        /// <summary>
        /// The POS-related getters from here down to PosRmqCredential each forward to a factory
        /// member of the same name.
        /// </summary>
        public static IPosServerStateRepository PosServerState
        {
            get
            {
                return Instance.Value.PosServerState;
            }
        }

        public static IPosUpdateScheduleRepository PosUpdateSchedule
        {
            get
            {
                return Instance.Value.PosUpdateSchedule;
            }
        }

        public static IPosContractsVersionHistoryRepository PosContractsVersionHistory
        {
            get
            {
                return Instance.Value.PosContractsVersionHistory;
            }
        }

        public static IPosRmqCredentialRepository PosRmqCredential
        {
            get
            {
                return Instance.Value.PosRmqCredential;
            }
        }

        public static IMessagesSubscriptionRepository MessagesSubscription
        {
            get
            {
                return Instance.Value.MessagesSubscription;
            }
        }

        public static IGuestSubscriptionRepository GuestSubscription
        {
            get
            {
                return Instance.Value.GuestSubscription;
            }
        }

        public static IMagnetCardRepository MagnetCard
        {
            get
            {
                return Instance.Value.MagnetCard;
            }
        }

        public static DAL.Api.IApiClientLoginEntryRepository ApiClientLoginEntry
        {
            get
            {
                return Instance.Value.ApiClientLoginEntry;
            }
        }

        public static DAL.Api.IApiClientToOrganizationLinkRepository ApiClientToOrganizationLink
        {
            get
            {
                return Instance.Value.ApiClientToOrganizationLink;
            }
        }

        public static INotificationTransactionRepository NotificationTransaction
        {
            get
            {
                return Instance.Value.NotificationTransaction;
            }
        }

        /// <summary>
        /// Also read by the Transaction alias below, which goes through this property rather than
        /// the factory.
        /// </summary>
        public static IReadonlyTransactionRepository ReadonlyTransaction
        {
            get
            {
                return Instance.Value.ReadonlyTransaction;
            }
        }

        /// <summary>
        /// Alias of ReadonlyTransaction. Despite the plain name, its type is
        /// IReadonlyTransactionRepository, so it offers only what that interface offers.
        /// </summary>
        public static IReadonlyTransactionRepository Transaction
        {
            get
            {
                return ReadonlyTransaction;
            }
        }

        /// <summary>
        /// No alias exists for the counter transaction repository, unlike the plain and certificate
        /// transaction repositories.
        /// </summary>
        public static IReadonlyCounterTransactionRepository ReadonlyCounterTransaction
        {
            get
            {
                return Instance.Value.ReadonlyCounterTransaction;
            }
        }

        /// <summary>
        /// Also read by the CertificateTransaction alias below.
        /// </summary>
        public static IReadonlyCertificateTransactionRepository ReadonlyCertificateTransaction
        {
            get
            {
                return Instance.Value.ReadonlyCertificateTransaction;
            }
        }

        /// <summary>
        /// Alias of ReadonlyCertificateTransaction, typed as the read-only certificate transaction
        /// repository.
        /// </summary>
        public static IReadonlyCertificateTransactionRepository CertificateTransaction
        {
            get
            {
                return ReadonlyCertificateTransaction;
            }
        }

        public static IRegionRepository Region
        {
            get
            {
                return Instance.Value.Region;
            }
        }

        public static ICouponSeriesRepository CouponSeries
        {
            get
            {
                return Instance.Value.CouponSeries;
            }
        }

        public static ICouponV2Repository CouponV2
        {
            get
            {
                return Instance.Value.CouponV2;
            }
        }

        public static ICertificateRepository Certificate
        {
            get
            {
                return Instance.Value.Certificate;
            }
        }

        public static ICertificateSeriesRepository CertificateSeries
        {
            get
            {
                return Instance.Value.CertificateSeries;
            }
        }

        public static IComboCategoryRepository ComboCategory
        {
            get
            {
                return Instance.Value.ComboCategory;
            }
        }

        public static ICardMaskRepository CardMask
        {
            get
            {
                return Instance.Value.CardMask;
            }
        }

        public static IGuestExtraDataRepository GuestExtraData
        {
            get
            {
                return Instance.Value.GuestExtraData;
            }
        }

        /// <summary>
        /// Uses a dedicated interface, while the messages subscription binding below uses the
        /// generic binding repository.
        /// </summary>
        public static IGuestCategoryToSpecificLoginInfoBindingRepository GuestCategoryToSpecificLoginInfoBinding
        {
            get
            {
                return Instance.Value.GuestCategoryToSpecificLoginInfoBinding;
            }
        }

        /// <summary>
        /// The generic IGuestCategoryBindingRepository is closed over BO.Crm.MessagesSubscription
        /// here, so its methods take and return that entity type.
        /// </summary>
        public static IGuestCategoryBindingRepository<BO.Crm.MessagesSubscription> GuestCategoryToMessagesSubscriptionBinding
        {
            get
            {
                return Instance.Value.GuestCategoryToMessagesSubscriptionBinding;
            }
        }

        public static IMarketingCampaignRepository MarketingCampaign
        {
            get
            {
                return Instance.Value.MarketingCampaign;
            }
        }

        public static IMarketingCampaignActionRepository MarketingCampaignAction
        {
            get
            {
                return Instance.Value.MarketingCampaignAction;
            }
        }

        /// <summary>
        /// Generic IRepository with no dedicated interface for execution info.
        /// </summary>
        public static IRepository<PeriodicMarketingCampaignActionExecutionInfo> PeriodicMarketingCampaignActionExecutionInfo
        {
            get
            {
                return Instance.Value.PeriodicMarketingCampaignActionExecutionInfo;
            }
        }

        public static IPeriodicActionsExecutionStatisticsRepository PeriodicActionsExecutionStatistics
        {
            get
            {
                return Instance.Value.PeriodicActionsExecutionStatistics;
            }
        }

        /// <summary>
        /// Generic company-linked repository closed over PeriodicActionsExecutionHistory, so
        /// company-scoped operations come from ICompanyLinkedEntityRepository.
        /// </summary>
        public static ICompanyLinkedEntityRepository<PeriodicActionsExecutionHistory> PeriodicActionsExecutionHistory
        {
            get
            {
                return Instance.Value.PeriodicActionsExecutionHistory;
            }
        }

        public static IMarketingCampaignActionConditionRepository MarketingCampaignActionCondition
        {
            get
            {
                return Instance.Value.MarketingCampaignActionCondition;
            }
        }

        public static IMarketingCampaignActionConditionBindingRepository MarketingCampaignActionConditionBinding
        {
            get
            {
                return Instance.Value.MarketingCampaignActionConditionBinding;
            }
        }

        /// <summary>
        /// Singular property over the factory's plural Cities member.
        /// </summary>
        public static ICitiesRepository City
        {
            get
            {
                return Instance.Value.Cities;
            }
        }

        /// <summary>
        /// Singular property over the factory's plural Streets member.
        /// </summary>
        public static IStreetsRepository Street
        {
            get
            {
                return Instance.Value.Streets;
            }
        }

        public static IRepository<News> News
        {
            get
            {
                return Instance.Value.News;
            }
        }

        /// <summary>
        /// Both password-change and registration requests use the generic IRepository with types
        /// from the BO.DaldeZa namespace.
        /// </summary>
        public static IRepository<BO.DaldeZa.ChangeUserPasswordRequest> ChangeUserPasswordRequest
        {
            get
            {
                return Instance.Value.ChangeUserPasswordRequest;
            }
        }

        public static IRepository<BO.DaldeZa.NewUserRegistrationRequest> NewUserRegistrationRequest
        {
            get
            {
                return Instance.Value.NewUserRegistrationRequest;
            }
        }

        public static IImageInfoRepository ImageInfo
        {
            get
            {
                return Instance.Value.ImageInfo;
            }
        }

        public static IUploadImageQueueRepository UploadImageQueue
        {
            get
            {
                return Instance.Value.UploadImageQueue;
            }
        }

        public static IBirthdaysRemindSettingsRepository BirthdaysRemindSettings
        {
            get
            {
                return Instance.Value.BirthdaysRemindSettings;
            }
        }

        public static IBizUserPermissionsRepository BizUserPermissions
        {
            get
            {
                return Instance.Value.BizUserPermissions;
            }
        }

        /// <summary>
        /// The system event and changed entity repositories are separate members; nothing here
        /// links them.
        /// </summary>
        public static ISystemEventRepository SystemEvent
        {
            get
            {
                return Instance.Value.SystemEvent;
            }
        }

        public static ISystemEventChangedEntityRepository SystemEventChangedEntity
        {
            get
            {
                return Instance.Value.SystemEventChangedEntity;
            }
        }

        public static ISpecificEventRepository SpecificEvent
        {
            get
            {
                return Instance.Value.SpecificEvent;
            }
        }

        public static IWalletRepository Wallet
        {
            get
            {
                return Instance.Value.Wallet;
            }
        }

        public static IUserWalletRepository UserWallet
        {
            get
            {
                return Instance.Value.UserWallet;
            }
        }

        public static IRepository<BO.Email.EmailSentEvent> EmailSentEvent
        {
            get
            {
                return Instance.Value.EmailSentEvent;
            }
        }

        public static ICorporateNutritionOrganizationApplyToOrganizationRepository CorporateNutritionOrganizationApplyToOrganization
        {
            get
            {
                return Instance.Value.CorporateNutritionOrganizationApplyToOrganization;
            }
        }

        public static ISmsSendRequestRepository SmsSendRequest
        {
            get
            {
                return Instance.Value.SmsSendRequest;
            }
        }

        /// <summary>
        /// Named WebHookSendRequest but typed IPushSendRequestRepository and forwarding to the
        /// factory's PushSendRequest, so usages may appear under either name.
        /// </summary>
        public static IPushSendRequestRepository WebHookSendRequest
        {
            get
            {
                return Instance.Value.PushSendRequest;
            }
        }

        public static IRmsExchangeProtocolRepository RmsExchangeProtocol
        {
            get
            {
                return Instance.Value.RmsExchangeProtocol;
            }
        }

        /// <summary>
        /// Unlike most properties, the name keeps the Repository suffix, as the factory member
        /// does.
        /// </summary>
        public static IRmsCustomerToCompanyGuestBindingRepository RmsCustomerToCompanyGuestBindingRepository
        {
            get
            {
                return Instance.Value.RmsCustomerToCompanyGuestBindingRepository;
            }
        }

        /// <summary>
        /// The word order differs from the factory member SmsSentEventCallback that it forwards to.
        /// </summary>
        public static ISmsSentEventCallbackRepository SmsSentCallbackEvent
        {
            get
            {
                return Instance.Value.SmsSentEventCallback;
            }
        }

        /// <summary>
        /// Named for web hooks but forwards to the factory's PushSentEventCallback and is typed
        /// IPushSentEventCallbackRepository.
        /// </summary>
        public static IPushSentEventCallbackRepository WebHookSentCallbackEvent
        {
            get
            {
                return Instance.Value.PushSentEventCallback;
            }
        }

        public static IOrganizationTransactionRepository OrganizationTransaction
        {
            get
            {
                return Instance.Value.OrganizationTransaction;
            }
        }

        /// <summary>
        /// The application market getters from here to AppMarketProductToApplicationLink each
        /// forward to a same-named factory member.
        /// </summary>
        public static IApplicationRepository Application
        {
            get
            {
                return Instance.Value.Application;
            }
        }

        public static ICrmOrganizationRepository CrmOrganization
        {
            get
            {
                return Instance.Value.CrmOrganization;
            }
        }

        public static IAppMarketProductRepository AppMarketProduct
        {
            get
            {
                return Instance.Value.AppMarketProduct;
            }
        }

        public static ICrmProductRepository CrmProduct
        {
            get
            {
                return Instance.Value.CrmProduct;
            }
        }

        public static ICrmServiceContractItemRepository CrmServiceContractItem
        {
            get
            {
                return Instance.Value.CrmServiceContractItem;
            }
        }

        public static IAppMarketProductToApplicationLinkRepository AppMarketProductToApplicationLink
        {
            get
            {
                return Instance.Value.AppMarketProductToApplicationLink;
            }
        }

        /// <summary>
        /// The factory member carries a Repository suffix, GuestCounterNumRepository, that this
        /// property drops; the next four counter getters follow the same pattern.
        /// </summary>
        public static IGuestCounterNumRepository GuestCounterNum
        {
            get
            {
                return Instance.Value.GuestCounterNumRepository;
            }
        }

        /// <summary>
        /// Forwards to UserWalletCounterNumRepository on the factory.
        /// </summary>
        public static IUserWalletCounterNumRepository UserWalletCounterNum
        {
            get
            {
                return Instance.Value.UserWalletCounterNumRepository;
            }
        }

        /// <summary>
        /// Forwards to CounterRecalculateRepository on the factory.
        /// </summary>
        public static ICounterRecalculateRepository CounterRecalculate
        {
            get
            {
                return Instance.Value.CounterRecalculateRepository;
            }
        }

        /// <summary>
        /// Forwards to CounterHistoryCalculateRepository on the factory.
        /// </summary>
        public static ICounterHistoryCalculateRepository CounterHistoryCalculate
        {
            get
            {
                return Instance.Value.CounterHistoryCalculateRepository;
            }
        }

        /// <summary>
        /// Forwards to CustomCounterSettingsRepository on the factory.
        /// </summary>
        public static ICustomCounterSettingsRepository CustomCounterSettings
        {
            get
            {
                return Instance.Value.CustomCounterSettingsRepository;
            }
        }

        /// <summary>
        /// Generic IRepository of MergedOrganizationGuestRedirection, with no dedicated interface.
        /// </summary>
        public static IRepository<MergedOrganizationGuestRedirection> MergedOrganizationGuestRedirection
        {
            get
            {
                return Instance.Value.MergedOrganizationGuestRedirection;
            }
        }

        public static IMidaRexMobileGroupRepository MidaRexMobileGroup
        {
            get
            {
                return Instance.Value.MidaRexMobileGroup;
            }
        }

        public static IMidaRexMobileSettingsRepository MidaRexMobileSettings
        {
            get
            {
                return Instance.Value.MidaRexMobileSettings;
            }
        }

        /// <summary>
        /// The property name is plural and the value is the generic IRepository of
        /// BO.Mobile.MidaRexMobileMarketingAction.
        /// </summary>
        public static IRepository<BO.Mobile.MidaRexMobileMarketingAction> MidaRexMobileMarketingActions
        {
            get
            {
                return Instance.Value.MidaRexMobileMarketingActions;
            }
        }

        public static IRepository<SentryMessageFilter> SentryMessageFilter
        {
            get
            {
                return Instance.Value.SentryMessageFilter;
            }
        }

        public static IGuestChangedSubscriptionRepository GuestChangedSubscription
        {
            get
            {
                return Instance.Value.GuestChangedSubscription;
            }
        }

        public static IConsistencyCheckRepository ConsistencyCheck
        {
            get
            {
                return Instance.Value.ConsistencyCheck;
            }
        }

        /// <summary>
        /// The loyalty counter uses the generic company-linked repository, while
        /// GuestLoyaltyCounter below has its own interface.
        /// </summary>
        public static ICompanyLinkedEntityRepository<BO.Counter.LoyaltyCounter> LoyaltyCounter
        {
            get
            {
                return Instance.Value.LoyaltyCounter;
            }
        }

        public static ICompanyRepository Company
        {
            get
            {
                return Instance.Value.Company;
            }
        }

        public static IGuestLoyaltyCounterRepository GuestLoyaltyCounter
        {
            get
            {
                return Instance.Value.GuestLoyaltyCounter;
            }
        }

        public static IRepository<BO.DaldeZa.HeavyOperationsSettings> HeavyOperationsSettings
        {
            get
            {
                return Instance.Value.HeavyOperationsSettings;
            }
        }

        /// <summary>
        /// The name keeps the Repository suffix, matching the factory member
        /// SmsSentEventRepository.
        /// </summary>
        public static ISmsSentEventRepository SmsSentEventRepository
        {
            get
            {
                return Instance.Value.SmsSentEventRepository;
            }
        }

        /// <summary>
        /// Named for web hooks but forwards to PushSentEventRepository and is typed as the generic
        /// IRepository of BO.Push.PushSentEvent.
        /// </summary>
        public static IRepository<BO.Push.PushSentEvent> WebHookSentEventRepository
        {
            get
            {
                return Instance.Value.PushSentEventRepository;
            }
        }

        /// <summary>
        /// Drops the Repository suffix of the factory member MessageSentEventRepository.
        /// </summary>
        public static IMessageSentEventRepository MessageSentEvent
        {
            get
            {
                return Instance.Value.MessageSentEventRepository;
            }
        }

        public static IPosSettingsRepository PosSettings
        {
            get
            {
                return Instance.Value.PosSettings;
            }
        }

        public static IPosClientInfoRepository PosClientInfo
        {
            get
            {
                return Instance.Value.PosClientInfo;
            }
        }

        public static IVirtualCardRequestRepository VirtualCardRequest
        {
            get
            {
                return Instance.Value.VirtualCardRequest;
            }
        }

        public static IRepository<BO.ApplicationMarket.ApplicationScreenshot> ApplicationScreenshot
        {
            get
            {
                return Instance.Value.ApplicationScreenshot;
            }
        }

        public static IWalletCounterHistoryRepository WalletCounterHistory
        {
            get
            {
                return Instance.Value.WalletCounterHistory;
            }
        }

        /// <summary>
        /// Scheduled tasks and their data are separate factory members; nothing here keeps them in
        /// step.
        /// </summary>
        public static IScheduledTaskRepository ScheduledTask
        {
            get
            {
                return Instance.Value.ScheduledTask;
            }
        }

        public static IScheduledTaskDataRepository ScheduledTaskData
        {
            get
            {
                return Instance.Value.ScheduledTaskData;
            }
        }

        /// <summary>
        /// The two physical delete repositories are separate members, one for guests and one for
        /// companies.
        /// </summary>
        public static IPhysicalDeleteGuestsRepository PhysicalDeleteGuests
        {
            get
            {
                return Instance.Value.PhysicalDeleteGuests;
            }
        }

        public static IPhysicalDeleteCompanyRepository PhysicalDeleteCompany
        {
            get
            {
                return Instance.Value.PhysicalDeleteCompany;
            }
        }

        public static IBraratroWalletFormSettingsRepository BraratroWalletFormSettings
        {
            get
            {
                return Instance.Value.BraratroWalletFormSettings;
            }
        }

        /// <summary>
        /// The Apple wallet getters from here to AppleWalletDevice each forward to a same-named
        /// factory member.
        /// </summary>
        public static IAppleWalletProgramRepository AppleWalletProgram
        {
            get
            {
                return Instance.Value.AppleWalletProgram;
            }
        }

        public static IAppleWalletImageRepository AppleWalletImage
        {
            get
            {
                return Instance.Value.AppleWalletImage;
            }
        }

        public static IAppleWalletPassRepository AppleWalletPass
        {
            get
            {
                return Instance.Value.AppleWalletPass;
            }
        }

        public static IAppleWalletPassExtraRepository AppleWalletPassExtra
        {
            get
            {
                return Instance.Value.AppleWalletPassExtra;
            }
        }

        public static IAppleWalletDeviceRepository AppleWalletDevice
        {
            get
            {
                return Instance.Value.AppleWalletDevice;
            }
        }

        /// <summary>
        /// Google Pay getters are split around AnonymousTransaction; GooglePayPass comes after it.
        /// </summary>
        public static IGooglePayProgramRepository GooglePayProgram
        {
            get
            {
                return Instance.Value.GooglePayProgram;
            }
        }

        public static IGooglePayProgramVersionRepository GooglePayProgramVersion
        {
            get
            {
                return Instance.Value.GooglePayProgramVersion;
            }
        }

        /// <summary>
        /// Forwards to ReadonlyAnonymousTransaction on the factory; unlike the other read-only
        /// transaction repositories, this class has no Readonly-prefixed property for it.
        /// </summary>
        public static IReadonlyAnonymousTransactionRepository AnonymousTransaction
        {
            get
            {
                return Instance.Value.ReadonlyAnonymousTransaction;
            }
        }

        public static IGooglePayPassRepository GooglePayPass
        {
            get
            {
                return Instance.Value.GooglePayPass;
            }
        }

        public static ILicenseRepository License
        {
            get
            {
                return Instance.Value.License;
            }
        }

        /// <summary>
        /// The same generic link repository interface serves both confirmed and unconfirmed links,
        /// closed over a different BO.DaldeZa entity type in each property.
        /// </summary>
        public static ISpecificLoginInfoToPosIdLinkRepository<BO.DaldeZa.SpecificLoginInfoToPosIdLink> SpecificLoginInfoToPosIdLink
        {
            get
            {
                return Instance.Value.SpecificLoginInfoToPosIdLink;
            }
        }

        /// <summary>
        /// The unconfirmed counterpart of SpecificLoginInfoToPosIdLink, a separate factory member
        /// with its own entity type.
        /// </summary>
        public static ISpecificLoginInfoToPosIdLinkRepository<BO.DaldeZa.UnconfirmedSpecificLoginInfoToPosIdLink> UnconfirmedSpecificLoginInfoToPosIdLink
        {
            get
            {
                return Instance.Value.UnconfirmedSpecificLoginInfoToPosIdLink;
            }
        }

        public static IRfmReportRepository RfmReport
        {
            get
            {
                return Instance.Value.RfmReport;
            }
        }

        public static IRfmReportItemRepository RfmReportItem
        {
            get
            {
                return Instance.Value.RfmReportItem;
            }
        }

        public static IMetricEventRepository MetricEvent
        {
            get
            {
                return Instance.Value.MetricEvent;
            }
        }

        public static IRmsApiSettingsRepository RmsApiSetting
        {
            get
            {
                return Instance.Value.RmsApiSetting;
            }
        }

        /// <summary>
        /// Key and JSON value repository closed over BizSetting.
        /// </summary>
        public static IKeyJsonValueRepository<BizSetting> BizSetting
        {
            get
            {
                return Instance.Value.BizSetting;
            }
        }

        /// <summary>
        /// Revision repository closed over BO.Exceptions.ExceptionRule.
        /// </summary>
        public static IRevisionRepository<BO.Exceptions.ExceptionRule> ExceptionRule
        {
            get
            {
                return Instance.Value.ExceptionRule;
            }
        }

        public static IRepository<HoldMoneyTransactionCheckExecutionInfo> HoldMoneyTransactionCheckExecutionInfo
        {
            get
            {
                return Instance.Value.HoldMoneyTransactionCheckExecutionInfo;
            }
        }

        public static IBraratroWalletStatisticsInfoRepository BraratroWalletStatisticsInfo
        {
            get
            {
                return Instance.Value.BraratroWalletStatisticsInfo;
            }
        }

        public static IBlockedNotificationRepository BlockedNotification
        {
            get
            {
                return Instance.Value.BlockedNotification;
            }
        }

        /// <summary>
        /// Also read by the ChangeGuestCategoryTransaction alias below.
        /// </summary>
        public static IReadonlyRepository<BO.GuestCategory.ChangeGuestCategoryTransaction> ReadonlyChangeGuestCategoryTransaction
        {
            get
            {
                return Instance.Value.ReadonlyChangeGuestCategoryTransaction;
            }
        }

        /// <summary>
        /// Alias of ReadonlyChangeGuestCategoryTransaction; both expose only the
        /// IReadonlyRepository operations.
        /// </summary>
        public static IReadonlyRepository<BO.GuestCategory.ChangeGuestCategoryTransaction> ChangeGuestCategoryTransaction
        {
            get
            {
                return ReadonlyChangeGuestCategoryTransaction;
            }
        }

        public static IGuestCategoryProgramLinkRepository GuestCategoryProgramLink
        {
            get
            {
                return Instance.Value.GuestCategoryProgramLink;
            }
        }

        /// <summary>
        /// The property says BizUserPermissionsGroup, while the factory member is
        /// BizPermissionsGroup.
        /// </summary>
        public static IBizUserPermissionsGroupRepository BizUserPermissionsGroup
        {
            get
            {
                return Instance.Value.BizPermissionsGroup;
            }
        }

        /// <summary>
        /// Typed as IUserGroupToLoginEntryBindingRepository while the name speaks of permission
        /// groups; it forwards to BizPermissionsGroupToLoginEntryBinding.
        /// </summary>
        public static IUserGroupToLoginEntryBindingRepository BizPermissionsGroupToLoginEntryBinding
        {
            get
            {
                return Instance.Value.BizPermissionsGroupToLoginEntryBinding;
            }
        }

        /// <summary>
        /// The property adds User to the factory member name
        /// BizPermissionsGroupToOrganizationBinding, and the type is
        /// IUserGroupToOrganizationBindingRepository.
        /// </summary>
        public static IUserGroupToOrganizationBindingRepository BizUserPermissionsGroupToOrganizationBinding
        {
            get
            {
                return Instance.Value.BizPermissionsGroupToOrganizationBinding;
            }
        }

        public static ICorruptedRevisionRepository CorruptedRevision
        {
            get
            {
                return Instance.Value.CorruptedRevision;
            }
        }

        /// <summary>
        /// The export and import getters from here to CompanyExportDeletedEntity each forward to
        /// their own factory member; none is derived from another here.
        /// </summary>
        public static ICompanyExportRepository CompanyExport
        {
            get
            {
                return Instance.Value.CompanyExport;
            }
        }

        public static ICompanyImportRepository CompanyImport
        {
            get
            {
                return Instance.Value.CompanyImport;
            }
        }

        public static ICompanyImportMappingRepository CompanyImportMapping
        {
            get
            {
                return Instance.Value.CompanyImportMapping;
            }
        }

        public static ICompanyExportRevisionRepository CompanyExportRevision
        {
            get
            {
                return Instance.Value.CompanyExportRevision;
            }
        }

        public static ICompanyExportEntityRepository CompanyExportEntity
        {
            get
            {
                return Instance.Value.CompanyExportEntity;
            }
        }

        public static ICompanyExportLinkedEntityRepository CompanyExportLinkedEntity
        {
            get
            {
                return Instance.Value.CompanyExportLinkedEntity;
            }
        }

        public static ICompanyExportDeletedEntityRepository CompanyExportDeletedEntity
        {
            get
            {
                return Instance.Value.CompanyExportDeletedEntity;
            }
        }

        public static IPosForFrontAvailabilityStateRepository PosForFrontAvailabilityState
        {
            get
            {
                return Instance.Value.PosForFrontAvailabilityState;
            }
        }

        /// <summary>
        /// The archive getters, ArchiveGuestCounterNum, ArchiveCountersCalculation and
        /// ArchiveDataDeletion, are separate factory members, with statistics repositories between
        /// them.
        /// </summary>
        public static IArchiveGuestCounterNumRepository ArchiveGuestCounterNum
        {
            get
            {
                return Instance.Value.ArchiveGuestCounterNum;
            }
        }

        public static ITransactionStatisticsRepository TransactionStatistics
        {
            get
            {
                return Instance.Value.TransactionStatistics;
            }
        }

        public static IStatisticsGatheringRepository StatisticsGathering
        {
            get
            {
                return Instance.Value.StatisticsGathering;
            }
        }

        public static IArchiveCountersCalculationRepository ArchiveCountersCalculation
        {
            get
            {
                return Instance.Value.ArchiveCountersCalculation;
            }
        }

        public static IArchiveDataDeletionRepository ArchiveDataDeletion
        {
            get
            {
                return Instance.Value.ArchiveDataDeletion;
            }
        }

        /// <summary>
        /// This is the factory's SystemSetting repository, reached like every other property,
        /// through the lazily resolved factory.
        /// </summary>
        public static ISystemSettingRepository SystemSetting
        {
            get
            {
                return Instance.Value.SystemSetting;
            }
        }

        public static IJobSettingsRepository JobSettings
        {
            get
            {
                return Instance.Value.JobSettings;
            }
        }

        public static ICompanyToDeleteRepository CompanyToDelete
        {
            get
            {
                return Instance.Value.CompanyToDelete;
            }
        }

        /// <summary>
        /// Reading this getter resolves the factory like any other, so it throws if the service
        /// locator cannot supply the factory.
        /// </summary>
        public static IHealthCheckRepository HealthCheck
        {
            get
            {
                return Instance.Value.HealthCheck;
            }
        }
    }
}
