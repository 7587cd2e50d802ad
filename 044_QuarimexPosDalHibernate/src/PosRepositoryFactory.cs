using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quarimex.Pos.Dal.Hibernate.GuestCounter;
using Quarimex.Pos.Domain.BO.Counter;
using Quarimex.Pos.Domain.BO.Monitoring;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.DAL;
using Brarovo.Framework.Common;

namespace Quarimex.Pos.Dal.Hibernate
{
	/// <summary>
	/// Builds every repository the point-of-sale data layer uses and keeps track of the ones that
	/// cache, so their caches can be dropped together.
	/// </summary>
	public sealed class PosRepositoryFactory : IPosRepositoryFactory
	{
		public IRepository<jalneLio.Common.Domain.BO.DB.DBVersion> DBVersion { get; }

		public IRepositoryWithNotification<Domain.BO.PosSettings> PosSettings { get; }

		public IRepository<Domain.BO.OrganizationSettings> OrganizationSettings { get; }

		public IGuestRepository Guest { get; }

		public IExchangeStateRepository ExchangeState { get; }

		public ITransactionExchangeStateRepository TransactionExchangeState { get; }

		public IMagnetCardRepository MagnetCard { get; }

		public IOrderRepository Order { get; }

		public IReadonlyMarketingCampaignRepository ReadonlyMarketingCampaign { get; }

		public IRepository<Domain.BO.MarketingCampaign> MarketingCampaign { get; }

		public IWalletRepository Wallet { get; }

		public IUserWalletRepository UserWallet { get; }

		public ITransactionRepository Transaction { get; }

		public IRepository<Domain.BO.GuestCategory> GuestCategory { get; }

		public IGuestCategoryBindingRepository GuestCategoryBinding { get; }

		public IMarketingCampaignToWalletBindingRepository MarketingCampaignToWalletBinding { get; }

		public IRepository<Domain.BO.Certificate.CertificateSeries> CertificateSeries { get; }

		public ICertificateRepository Certificate { get; }

		public ICouponRepository Coupon { get; }

		public IRepository<Domain.BO.Coupon.CouponSeries> CouponSeries { get; }

		public IRepository<Domain.BO.ComboCategory> ComboCategory { get; }

		public ICounterRepository<Decimal, Domain.BO.Guest> GuestCounterNum { get; }

		public ICounterRepository<Decimal, Domain.BO.UserWallet> UserWalletCounterNum { get; }

		public IProgramRepository Program { get; }

		public IRepository<Domain.BO.MarketingCampaignAction> MarketingCampaignAction { get; }

		public IRepository<Domain.BO.ApiClient> ApiClient { get; }

		public IRepository<Domain.BO.CardMask> CardMask { get; }

		public IRepository<LoyaltyCounter> LoyaltyCounter { get; }

		public ILoyaltyCounterRepository<Decimal> GuestLoyaltyCounterRepository { get; }

		public IPosClientInfoRepository PosClientInfo { get; }

		public IRepository<MonitoringEvent> MonitoringEvent { get; }

		public IGuestToPosLinkRepository GuestToPosLink { get; }

		public ICustomCounterSettingsRepository CustomCounterSettings { get; }

		/// <summary>
		/// Filled once at the end of the constructor; only repositories reachable through a public
		/// property of this class end up here.
		/// </summary>
		private readonly ISet<ICachingRepository> cachingRepositories = (ISet<ICachingRepository>) new HashSet<ICachingRepository>();

		public PosRepositoryFactory(IOrderRepository orderRepository)
		{
			DBVersion = (IRepository<jalneLio.Common.Domain.BO.DB.DBVersion>) new Repository<jalneLio.Common.Domain.BO.DB.DBVersion>();
			// Settings, organization settings, guest categories, combo categories, API clients and
			// loyalty counters are wrapped in caching decorators, so reads of them can return
			// stale data until ResetCachingRepositories runs.
			PosSettings = (IRepositoryWithNotification<Domain.BO.PosSettings>) new CachingRepositoryWithNotification<Domain.BO.PosSettings>((IRepository<Domain.BO.PosSettings>) new Repository<Domain.BO.PosSettings>());
			OrganizationSettings = (IRepository<Domain.BO.OrganizationSettings>) new CachingRepository<Domain.BO.OrganizationSettings>((IRepository<Domain.BO.OrganizationSettings>) new Repository<Domain.BO.OrganizationSettings>());
			Guest = (IGuestRepository) new GuestRepository();
			ExchangeState = (IExchangeStateRepository) new ExchangeStateRepository();
			TransactionExchangeState = (ITransactionExchangeStateRepository) new TransactionExchangeStateRepository();
			MagnetCard = (IMagnetCardRepository) new MagnetCardRepository();
			// The order repository comes from the caller; it is included in the cache reset only
			// if the passed instance itself implements ICachingRepository.
			Order = orderRepository;
			ReadonlyMarketingCampaign = (IReadonlyMarketingCampaignRepository) new ReadonlyMarketingCampaignRepository();
			MarketingCampaign = (IRepository<Domain.BO.MarketingCampaign>) new Repository<Domain.BO.MarketingCampaign>();
			// The wallet repository wraps a plain repository, so whether it caches depends on
			// WalletRepository itself.
			Wallet = (IWalletRepository) new WalletRepository((IRepository<Domain.BO.Wallet>) new Repository<Domain.BO.Wallet>());
			UserWallet = (IUserWalletRepository) new UserWalletRepository();
			Transaction = (ITransactionRepository) new TransactionRepository();
			GuestCategory = (IRepository<Domain.BO.GuestCategory>) new CachingRepository<Domain.BO.GuestCategory>((IRepository<Domain.BO.GuestCategory>) new Repository<Domain.BO.GuestCategory>());
			GuestCategoryBinding = (IGuestCategoryBindingRepository) new GuestCategoryBindingRepository();
			MarketingCampaignToWalletBinding = (IMarketingCampaignToWalletBindingRepository) new MarketingCampaignToWalletBindingRepository();
			CertificateSeries = (IRepository<Domain.BO.Certificate.CertificateSeries>) new Repository<Domain.BO.Certificate.CertificateSeries>();
			Certificate = (ICertificateRepository) new CertificateRepository();
			Coupon = (ICouponRepository) new CouponRepository();
			CouponSeries = (IRepository<Domain.BO.Coupon.CouponSeries>) new Repository<Domain.BO.Coupon.CouponSeries>();
			ComboCategory = (IRepository<Domain.BO.ComboCategory>) new CachingRepository<Domain.BO.ComboCategory>((IRepository<Domain.BO.ComboCategory>) new Repository<Domain.BO.ComboCategory>());
			GuestCounterNum = (ICounterRepository<Decimal, Domain.BO.Guest>) new GuestCounter.GuestCounterNumRepository();
			UserWalletCounterNum = (ICounterRepository<Decimal, Domain.BO.UserWallet>) new GuestCounter.UserWalletCounterNumRepository();
			// ProgramRepository derives from CachingRepository, so programs are cached and get
			// reset with the others.
			Program = (IProgramRepository) new ProgramRepository((IRepository<Domain.BO.Program>) new Repository<Domain.BO.Program>());
			MarketingCampaignAction = (IRepository<Domain.BO.MarketingCampaignAction>) new Repository<Domain.BO.MarketingCampaignAction>();
			ApiClient = (IRepository<Domain.BO.ApiClient>) new CachingRepository<Domain.BO.ApiClient>((IRepository<Domain.BO.ApiClient>) new Repository<Domain.BO.ApiClient>());
			CardMask = (IRepository<Domain.BO.CardMask>) new Repository<Domain.BO.CardMask>();
			LoyaltyCounter = (IRepository<LoyaltyCounter>) new CachingRepository<LoyaltyCounter>((IRepository<LoyaltyCounter>) new Repository<LoyaltyCounter>());
			this.GuestLoyaltyCounterRepository = (ILoyaltyCounterRepository<Decimal>) new GuestLoyaltyCounterRepository();
			PosClientInfo = (IPosClientInfoRepository) new PosClientInfoRepository();
			MonitoringEvent = (IRepository<MonitoringEvent>) new Repository<MonitoringEvent>();
			GuestToPosLink = (IGuestToPosLinkRepository) new GuestToPosLinkRepository();
			CustomCounterSettings = (ICustomCounterSettingsRepository) new CustomCounterSettingsRepository((IRepository<Domain.BO.Counter.CustomCounterSettings>) new Repository<Domain.BO.Counter.CustomCounterSettings>());
			// Reflects over the public properties after all assignments, so this must stay the
			// last statement; a property set after it, or one that is still null here, is not
			// picked up. Adding a new caching repository needs only a public property, not an edit
			// here.
			CollectionHelper.AddRange<ICachingRepository, ICachingRepository>(cachingRepositories, Enumerable.Cast<ICachingRepository>(Enumerable.Where<object>(Enumerable.Select<PropertyInfo, object>(GetType().GetProperties(), (Func<PropertyInfo, object>) (p => p.GetValue((object) this))), (Func<object, bool>) (p => p is ICachingRepository))));
		}

		/// <summary>
		/// Clears every caching repository found by the constructor;
		/// ReadonlyMarketingCampaignRepository is reset only through its own ResetCache, since it
		/// is a plain Repository.
		/// </summary>
		public void ResetCachingRepositories()
		{
			foreach (ICachingRepository cachingRepository in cachingRepositories)
				cachingRepository.Reset();
		}
	}
}
