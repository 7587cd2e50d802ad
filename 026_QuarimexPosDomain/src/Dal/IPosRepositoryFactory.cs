using System;

using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.Counter;
using Quarimex.Pos.Domain.BO.Coupon;
using Quarimex.Pos.Domain.BO.Monitoring;

namespace Quarimex.Pos.Domain.Dal
{
    /// <summary>
    /// Every repository of the POS database; <see cref="Repositories"/> hands them out.
    /// </summary>
    public interface IPosRepositoryFactory
    {
        IRepository<DBVersion> DBVersion { get; }

        IRepositoryWithNotification<PosSettings> PosSettings { get; }

        IRepository<OrganizationSettings> OrganizationSettings { get; }

        IGuestRepository Guest { get; }

        IExchangeStateRepository ExchangeState { get; }

        ITransactionExchangeStateRepository TransactionExchangeState { get; }

        IMagnetCardRepository MagnetCard { get; }

        IOrderRepository Order { get; }

        /// <summary>
        /// Read side of marketing campaigns, with active-campaign queries and a cache.
        /// MarketingCampaign below is the plain repository of the same entity.
        /// </summary>
        IReadonlyMarketingCampaignRepository ReadonlyMarketingCampaign { get; }

        IRepository<MarketingCampaign> MarketingCampaign { get; }

        IWalletRepository Wallet { get; }

        IUserWalletRepository UserWallet { get; }

        ITransactionRepository Transaction { get; }

        IRepository<GuestCategory> GuestCategory { get; }

        IGuestCategoryBindingRepository GuestCategoryBinding { get; }

        IMarketingCampaignToWalletBindingRepository MarketingCampaignToWalletBinding { get; }

        IRepository<CertificateSeries> CertificateSeries { get; }

        ICertificateRepository Certificate { get; }

        ICouponRepository Coupon { get; }

        IRepository<CouponSeries> CouponSeries { get; }

        IRepository<ComboCategory> ComboCategory { get; }

        /// <summary>
        /// Numeric counters of a guest. UserWalletCounterNum keeps the same kind of counter for a
        /// user wallet.
        /// </summary>
        ICounterRepository<decimal, Guest> GuestCounterNum { get; }

        ICounterRepository<decimal, UserWallet> UserWalletCounterNum { get; }

        IProgramRepository Program { get; }

        IRepository<MarketingCampaignAction> MarketingCampaignAction { get; }

        IRepository<ApiClient> ApiClient { get; }

        IRepository<CardMask> CardMask { get; }

        IRepository<LoyaltyCounter> LoyaltyCounter { get; }

        /// <summary>
        /// Loyalty counters of a guest with decimal values. LoyaltyCounter above is the plain
        /// repository of the counter entity.
        /// </summary>
        ILoyaltyCounterRepository<decimal> GuestLoyaltyCounterRepository { get; }

        IPosClientInfoRepository PosClientInfo { get; }

        IRepository<MonitoringEvent> MonitoringEvent { get; }

        IGuestToPosLinkRepository GuestToPosLink { get; }

        ICustomCounterSettingsRepository CustomCounterSettings { get; }

        /// <summary>
        /// Meant for the repositories that keep a cache, as ReadonlyMarketingCampaign does with its
        /// ResetCache.
        /// </summary>
        void ResetCachingRepositories();
    }
}
