/*
 * Builds the fixed set of repositories that the POS data layer exposes through
 * IPosRepositoryFactory, creating each one directly except the order repository, which the caller
 * supplies. Several entity repositories are wrapped in caching or caching-with-notification
 * decorators around a plain Repository. After every property is assigned, the constructor uses
 * reflection to collect any property value implementing ICachingRepository into a private set.
 * ResetCachingRepositories then walks that set so all caches can be cleared with one call.
 */
#region Usings

using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Dal.Hibernate.GuestCounter;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.Coupon;
using Quarimex.Pos.Domain.BO.Counter;
using Quarimex.Pos.Domain.BO.Monitoring;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.DAL;
using Brarovo.Framework.Common;

#endregion

namespace Quarimex.Pos.Dal.Hibernate
{
    public sealed class PosRepositoryFactory : IPosRepositoryFactory
    {
        #region IPosRepositoryFactory Members

        public IRepository<DBVersion> DBVersion { get; }

        public IRepositoryWithNotification<PosSettings> PosSettings { get; }

        public IRepository<OrganizationSettings> OrganizationSettings { get; }

        public IGuestRepository Guest { get; }

        public IExchangeStateRepository ExchangeState { get; }

        public ITransactionExchangeStateRepository TransactionExchangeState { get; }

        public IMagnetCardRepository MagnetCard { get; }

        public IOrderRepository Order { get; }

        public IRepository<MarketingCampaign> MarketingCampaign { get; }

        public IWalletRepository Wallet { get; }

        public IUserWalletRepository UserWallet { get; }

        public ITransactionRepository Transaction { get; }

        public IRepository<GuestCategory> GuestCategory { get; }

        public IGuestCategoryBindingRepository GuestCategoryBinding { get; }

        public IMarketingCampaignToWalletBindingRepository MarketingCampaignToWalletBinding { get; }

        public IRepository<CertificateSeries> CertificateSeries { get; }

        public ICertificateRepository Certificate { get; }

        public ICouponRepository Coupon { get; }

        public IRepository<CouponSeries> CouponSeries { get; }

        public IRepository<ComboCategory> ComboCategory { get; }

        public ICounterRepository<decimal, Guest> GuestCounterNum { get; }

        public ICounterRepository<decimal, UserWallet> UserWalletCounterNum { get; }

        public IRepository<Program> Program { get; }

        public IRepository<MarketingCampaignAction> MarketingCampaignAction { get; }

        public IRepository<ApiClient> ApiClient { get; }

        public IRepository<CardMask> CardMask { get; }

        public IRepository<LoyaltyCounter> LoyaltyCounter { get; }

        public ILoyaltyCounterRepository<decimal> GuestLoyaltyCounterRepository { get; }

        public IPosClientInfoRepository PosClientInfo { get; }

        public IRepository<MonitoringEvent> MonitoringEvent { get; }

        public IGuestToPosLinkRepository GuestToPosLink { get; }

        #endregion

        #region Fields

        /// <summary>
        /// Filled once, at the end of the constructor, and read only by ResetCachingRepositories.
        /// Being a hash set, one instance exposed through two properties is stored and reset only
        /// once.
        /// </summary>
        private readonly ISet<ICachingRepository> cachingRepositories = new HashSet<ICachingRepository>();

        #endregion

        #region Constructors

        /// <summary>
        /// The order repository is the only dependency passed in. It is stored as given, and it
        /// joins the reset set only if it implements ICachingRepository.
        /// </summary>
        public PosRepositoryFactory(IOrderRepository orderRepository)
        {
            DBVersion = new Repository<DBVersion>();
            // Settings get the notifying caching wrapper, while organization settings and several
            // other entities further down use the plain caching wrapper. Both wrap a plain
            // Repository of the same entity type.
            PosSettings = new CachingRepositoryWithNotification<PosSettings>(new Repository<PosSettings>());
            OrganizationSettings = new CachingRepository<OrganizationSettings>(new Repository<OrganizationSettings>());
            Guest = new GuestRepository();
            ExchangeState = new ExchangeStateRepository();
            TransactionExchangeState = new TransactionExchangeStateRepository();
            MagnetCard = new MagnetCardRepository();
            // Assigned as given. A null argument leaves Order null, and the reflection step then
            // skips it, because OfType drops null values.
            Order = orderRepository;
            MarketingCampaign = new CachingRepository<MarketingCampaign>(new Repository<MarketingCampaign>());
            // WalletRepository takes an inner plain repository here, whereas most of the other
            // specialised repositories are built without arguments.
            Wallet = new WalletRepository(new Repository<Wallet>());
            UserWallet = new UserWalletRepository();
            Transaction = new TransactionRepository();
            GuestCategory = new CachingRepository<GuestCategory>(new Repository<GuestCategory>());
            GuestCategoryBinding = new GuestCategoryBindingRepository();
            MarketingCampaignToWalletBinding = new MarketingCampaignToWalletBindingRepository();
            CertificateSeries = new Repository<CertificateSeries>();
            Certificate = new CertificateRepository();
            Coupon = new CouponRepository();
            CouponSeries = new Repository<CouponSeries>();
            ComboCategory = new CachingRepository<ComboCategory>(new Repository<ComboCategory>());
            GuestCounterNum = new GuestCounterNumRepository();
            UserWalletCounterNum = new UserWalletCounterNumRepository();
            Program = new CachingRepository<Program>(new Repository<Program>());
            MarketingCampaignAction = new Repository<MarketingCampaignAction>();
            ApiClient = new CachingRepository<ApiClient>(new Repository<ApiClient>());
            CardMask = new Repository<CardMask>();
            LoyaltyCounter = new CachingRepository<LoyaltyCounter>(new Repository<LoyaltyCounter>());
            GuestLoyaltyCounterRepository = new GuestLoyaltyCounterRepository();
            PosClientInfo = new PosClientInfoRepository();
            MonitoringEvent = new Repository<MonitoringEvent>();
            GuestToPosLink = new GuestToPosLinkRepository();

            // Must stay the last statement: it reads every public property of this instance, so a
            // property assigned after it would not be collected. Nulls and values that do not
            // implement ICachingRepository are filtered out by OfType. Adding a new caching
            // property to the class needs no change here.
            cachingRepositories.AddRange(GetType().GetProperties().Select(p => p.GetValue(this)).OfType<ICachingRepository>());
        }

        #endregion

        #region Methods

        /// <summary>
        /// Calls Reset on each collected repository. Enumeration order follows the hash set, so no
        /// particular reset order is guaranteed. Repositories created after construction are never
        /// included.
        /// </summary>
        public void ResetCachingRepositories()
        {
            foreach (var cachingRepository in cachingRepositories)
            {
                cachingRepository.Reset();
            }
        }

        #endregion
    }
}
