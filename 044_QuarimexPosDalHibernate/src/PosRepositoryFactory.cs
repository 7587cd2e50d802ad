/*
 * Builds one repository instance per entity type when the factory is constructed and exposes each
 * through a get-only property, so every consumer of a given factory shares the same repositories.
 * The order repository is the only one supplied from outside; the rest are created here, several
 * of them wrapping a plain generic repository. After all properties are filled, reflection gathers
 * the ones whose values implement the caching interface into a set. ResetCachingRepositories then
 * walks that set, so all cached data can be dropped with one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Dal.Hibernate.GuestCounter;
using Quarimex.Pos.Domain.BO.Counter;
using Quarimex.Pos.Domain.BO.Monitoring;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.DAL;
using Brarovo.Framework.Common;

namespace Quarimex.Pos.Dal.Hibernate
{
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
		/// Filled once by the constructor's last statement and never changed afterwards. Because it
		/// is a set, an instance reachable through two properties is reset only once.
		/// </summary>
		private readonly ISet<ICachingRepository> cachingRepositories = new HashSet<ICachingRepository>();

		/// <summary>
		/// The order repository is the one dependency taken from the caller. It is stored as is, so
		/// it joins the reset set only if its own runtime type implements the caching interface.
		/// </summary>
		public PosRepositoryFactory(IOrderRepository orderRepository)
		{
			DBVersion = new Repository<jalneLio.Common.Domain.BO.DB.DBVersion>();
			PosSettings = new CachingRepositoryWithNotification<Domain.BO.PosSettings>(new Repository<Domain.BO.PosSettings>());
			OrganizationSettings = new CachingRepository<Domain.BO.OrganizationSettings>(new Repository<Domain.BO.OrganizationSettings>());
			Guest = new GuestRepository();
			ExchangeState = new ExchangeStateRepository();
			TransactionExchangeState = new TransactionExchangeStateRepository();
			MagnetCard = new MagnetCardRepository();
			Order = orderRepository;
			ReadonlyMarketingCampaign = new ReadonlyMarketingCampaignRepository();
			MarketingCampaign = new Repository<Domain.BO.MarketingCampaign>();
			Wallet = new WalletRepository(new Repository<Domain.BO.Wallet>());
			UserWallet = new UserWalletRepository();
			Transaction = new TransactionRepository();
			GuestCategory = new CachingRepository<Domain.BO.GuestCategory>(new Repository<Domain.BO.GuestCategory>());
			GuestCategoryBinding = new GuestCategoryBindingRepository();
			MarketingCampaignToWalletBinding = new MarketingCampaignToWalletBindingRepository();
			CertificateSeries = new Repository<Domain.BO.Certificate.CertificateSeries>();
			Certificate = new CertificateRepository();
			Coupon = new CouponRepository();
			CouponSeries = new Repository<Domain.BO.Coupon.CouponSeries>();
			ComboCategory = new CachingRepository<Domain.BO.ComboCategory>(new Repository<Domain.BO.ComboCategory>());
			GuestCounterNum = new GuestCounter.GuestCounterNumRepository();
			UserWalletCounterNum = new GuestCounter.UserWalletCounterNumRepository();
			// ProgramRepository derives from CachingRepository<Program> and is given the plain
			// repository as the one it wraps.
			Program = new ProgramRepository(new Repository<Domain.BO.Program>());
			MarketingCampaignAction = new Repository<Domain.BO.MarketingCampaignAction>();
			ApiClient = new CachingRepository<Domain.BO.ApiClient>(new Repository<Domain.BO.ApiClient>());
			CardMask = new Repository<Domain.BO.CardMask>();
			LoyaltyCounter = new CachingRepository<LoyaltyCounter>(new Repository<LoyaltyCounter>());
			this.GuestLoyaltyCounterRepository = new GuestLoyaltyCounterRepository();
			PosClientInfo = new PosClientInfoRepository();
			MonitoringEvent = new Repository<MonitoringEvent>();
			GuestToPosLink = new GuestToPosLinkRepository();
			CustomCounterSettings = new CustomCounterSettingsRepository(new Repository<Domain.BO.Counter.CustomCounterSettings>());
			// Must stay the last statement. It reads every public property through reflection, and
			// a property assigned after this line would still be null here, fail the type test,
			// and never be reset. The test checks runtime types, so a property declared with a
			// plain repository interface is still collected when its instance implements the
			// caching interface.
			CollectionHelper.AddRange(cachingRepositories, GetType().GetProperties().Select(p => p.GetValue(this)).Where(p => p is ICachingRepository).Cast<ICachingRepository>());
		}

		/// <summary>
		/// Takes no lock and touches only the set fixed at construction. Repositories are reset in
		/// the set's enumeration order, which is unspecified.
		/// </summary>
		public void ResetCachingRepositories()
		{
			foreach (ICachingRepository cachingRepository in cachingRepositories)
				cachingRepository.Reset();
		}
	}
}
