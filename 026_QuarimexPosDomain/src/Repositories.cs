/*
 * Exposes each POS repository as a static property that forwards to one IPosRepositoryFactory,
 * resolved lazily through the common service locator. Each property reads Instance.Value, so the
 * service locator must be configured before the first access to any repository. After that first
 * access the same factory answers every property. ResetCachingRepositories passes the reset
 * request on to the factory, which decides which repositories it affects.
 */
using CommonServiceLocator;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.Dal;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Counter;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.Coupon;
using Quarimex.Pos.Domain.BO.Monitoring;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain
{
	public static class Repositories
	{
		/// <summary>
		/// The lambda runs only when Value is first read, not when the class loads, so merely
		/// referencing Repositories does not need a configured locator.
		/// </summary>
		private static readonly ResetLazyServiceLocator<IPosRepositoryFactory> Instance =
			new ResetLazyServiceLocator<IPosRepositoryFactory>(locator => locator.GetInstance<IPosRepositoryFactory>());

		/// <summary>
		/// Each property returns whatever instance the factory holds; no repository is built or
		/// cached in this class.
		/// </summary>
		public static IRepository<DBVersion> DBVersion
		{
			get { return Instance.Value.DBVersion; }
		}

		/// <summary>
		/// The type is IRepositoryWithNotification, unlike the plain IRepository used for most
		/// entities.
		/// </summary>
		public static IRepositoryWithNotification<PosSettings> PosSettings
		{
			get { return Instance.Value.PosSettings; }
		}

		/// <summary>
		/// OrganizationSettingsManager.UpdateSettings calls Add or Update on this repository,
		/// passing its own session.
		/// </summary>
		public static IRepository<OrganizationSettings> OrganizationSettings
		{
			get { return Instance.Value.OrganizationSettings; }
		}

		public static IGuestRepository Guest
		{
			get { return Instance.Value.Guest; }
		}

		public static IExchangeStateRepository ExchangeState
		{
			get { return Instance.Value.ExchangeState; }
		}

		public static ITransactionExchangeStateRepository TransactionExchangeState
		{
			get { return Instance.Value.TransactionExchangeState; }
		}

		public static IMagnetCardRepository MagnetCard
		{
			get { return Instance.Value.MagnetCard; }
		}

		/// <summary>
		/// DbCleaner uses this repository for BackupAndDeleteDataBase and BackupOldDatabaseFiles,
		/// outside the normal session-based calls.
		/// </summary>
		public static IOrderRepository Order
		{
			get { return Instance.Value.Order; }
		}

		public static IRepository<MarketingCampaign> MarketingCampaign
		{
			get { return Instance.Value.MarketingCampaign; }
		}

		public static IWalletRepository Wallet
		{
			get { return Instance.Value.Wallet; }
		}

		public static IUserWalletRepository UserWallet
		{
			get { return Instance.Value.UserWallet; }
		}

		public static ITransactionRepository Transaction
		{
			get { return Instance.Value.Transaction; }
		}

		public static IRepository<GuestCategory> GuestCategory
		{
			get { return Instance.Value.GuestCategory; }
		}

		public static IGuestCategoryBindingRepository GuestCategoryBinding
		{
			get { return Instance.Value.GuestCategoryBinding; }
		}

		public static IMarketingCampaignToWalletBindingRepository MarketingCampaignToWalletBinding
		{
			get { return Instance.Value.MarketingCampaignToWalletBinding; }
		}

		public static IRepository<CertificateSeries> CertificateSeries
		{
			get { return Instance.Value.CertificateSeries; }
		}

		public static ICertificateRepository Certificate
		{
			get { return Instance.Value.Certificate; }
		}

		public static ICouponRepository Coupon
		{
			get { return Instance.Value.Coupon; }
		}

		public static IRepository<CouponSeries> CouponSeries
		{
			get { return Instance.Value.CouponSeries; }
		}

		public static IRepository<ComboCategory> ComboCategory
		{
			get { return Instance.Value.ComboCategory; }
		}

		/// <summary>
		/// The counter repositories use decimal as their first type argument, for guests here and
		/// user wallets below.
		/// </summary>
		public static ICounterRepository<decimal, Guest> GuestCounterNum
		{
			get { return Instance.Value.GuestCounterNum; }
		}

		public static ICounterRepository<decimal, UserWallet> UserWalletCounterNum
		{
			get { return Instance.Value.UserWalletCounterNum; }
		}

		public static IRepository<Program> Program
		{
			get { return Instance.Value.Program; }
		}

		public static IRepository<MarketingCampaignAction> MarketingCampaignAction
		{
			get { return Instance.Value.MarketingCampaignAction; }
		}

		public static IRepository<ApiClient> ApiClient
		{
			get { return Instance.Value.ApiClient; }
		}

		public static IRepository<LoyaltyCounter> LoyaltyCounter
		{
			get { return Instance.Value.LoyaltyCounter; }
		}

		/// <summary>
		/// Typed only by decimal, unlike the two counter repositories above, which also name the
		/// owning entity.
		/// </summary>
		public static ILoyaltyCounterRepository<decimal> GuestLoyaltyCounterRepository
		{
			get { return Instance.Value.GuestLoyaltyCounterRepository; }
		}

		public static IRepository<CardMask> CardMask
		{
			get { return Instance.Value.CardMask; }
		}

		public static IPosClientInfoRepository PosClientInfo
		{
			get { return Instance.Value.PosClientInfo; }
		}

		public static IRepository<MonitoringEvent> MonitoringEvent
		{
			get { return Instance.Value.MonitoringEvent; }
		}

		public static IGuestToPosLinkRepository GuestToPosLink
		{
			get { return Instance.Value.GuestToPosLink; }
		}

		/// <summary>
		/// Goes through Instance.Value, so calling it before any repository access also resolves
		/// the factory.
		/// </summary>
		public static void ResetCachingRepositories()
		{
			Instance.Value.ResetCachingRepositories();
		}
	}
}
