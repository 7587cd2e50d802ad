/*
 * Static access point to every domain repository. Each property reads Instance.Value on every
 * access and returns the matching member of the IPosRepositoryFactory resolved from the service
 * locator, so this class stores no repository itself. ResetCachingRepositories forwards to the
 * factory.
 */
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.Counter;
using Quarimex.Pos.Domain.BO.Coupon;
using Quarimex.Pos.Domain.BO.Monitoring;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using System;

namespace Quarimex.Pos.Domain
{
	public static class Repositories
	{
		/// <summary>
		/// The factory is obtained through ResetLazyServiceLocator, whose lambda asks the locator
		/// for IPosRepositoryFactory; properties depend on the locator being configured before
		/// first use.
		/// </summary>
		private static readonly ResetLazyServiceLocator<IPosRepositoryFactory> Instance = new ResetLazyServiceLocator<IPosRepositoryFactory>(l => l.GetInstance<IPosRepositoryFactory>());

		public static IRepository<DBVersion> DBVersion => Instance.Value.DBVersion;

		public static IRepositoryWithNotification<PosSettings> PosSettings => Instance.Value.PosSettings;

		public static IRepository<OrganizationSettings> OrganizationSettings => Instance.Value.OrganizationSettings;

		public static IGuestRepository Guest => Instance.Value.Guest;

		public static IExchangeStateRepository ExchangeState => Instance.Value.ExchangeState;

		public static ITransactionExchangeStateRepository TransactionExchangeState => Instance.Value.TransactionExchangeState;

		public static IMagnetCardRepository MagnetCard => Instance.Value.MagnetCard;

		public static IOrderRepository Order => Instance.Value.Order;

		public static IReadonlyMarketingCampaignRepository ReadonlyMarketingCampaign => Instance.Value.ReadonlyMarketingCampaign;

		public static IRepository<MarketingCampaign> MarketingCampaign => Instance.Value.MarketingCampaign;

		public static IWalletRepository Wallet => Instance.Value.Wallet;

		public static IUserWalletRepository UserWallet => Instance.Value.UserWallet;

		public static ITransactionRepository Transaction => Instance.Value.Transaction;

		public static IRepository<GuestCategory> GuestCategory => Instance.Value.GuestCategory;

		public static IGuestCategoryBindingRepository GuestCategoryBinding => Instance.Value.GuestCategoryBinding;

		public static IMarketingCampaignToWalletBindingRepository MarketingCampaignToWalletBinding => Instance.Value.MarketingCampaignToWalletBinding;

		public static IRepository<CertificateSeries> CertificateSeries => Instance.Value.CertificateSeries;

		public static ICertificateRepository Certificate => Instance.Value.Certificate;

		public static ICouponRepository Coupon => Instance.Value.Coupon;

		public static IRepository<CouponSeries> CouponSeries => Instance.Value.CouponSeries;

		public static IRepository<ComboCategory> ComboCategory => Instance.Value.ComboCategory;

		/// <summary>
		/// Both numeric counter repositories store decimal values, one bound to Guest and one to
		/// UserWallet.
		/// </summary>
		public static ICounterRepository<decimal, Guest> GuestCounterNum => Instance.Value.GuestCounterNum;

		public static ICounterRepository<decimal, UserWallet> UserWalletCounterNum => Instance.Value.UserWalletCounterNum;

		public static IProgramRepository Program => Instance.Value.Program;

		public static IRepository<MarketingCampaignAction> MarketingCampaignAction => Instance.Value.MarketingCampaignAction;

		public static IRepository<ApiClient> ApiClient => Instance.Value.ApiClient;

		public static IRepository<LoyaltyCounter> LoyaltyCounter => Instance.Value.LoyaltyCounter;

		public static ILoyaltyCounterRepository<decimal> GuestLoyaltyCounterRepository => Instance.Value.GuestLoyaltyCounterRepository;

		public static IRepository<CardMask> CardMask => Instance.Value.CardMask;

		public static IPosClientInfoRepository PosClientInfo => Instance.Value.PosClientInfo;

		public static IRepository<MonitoringEvent> MonitoringEvent => Instance.Value.MonitoringEvent;

		public static IGuestToPosLinkRepository GuestToPosLink => Instance.Value.GuestToPosLink;

		public static ICustomCounterSettingsRepository CustomCounterSettings => Instance.Value.CustomCounterSettings;

		/// <summary>
		/// Delegates to the current factory instance; this class holds no caches of its own to
		/// reset.
		/// </summary>
		public static void ResetCachingRepositories()
		{
			Instance.Value.ResetCachingRepositories();
		}
	}
}
