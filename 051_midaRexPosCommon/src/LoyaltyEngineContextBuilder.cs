/*
 * Builds the loyalty engine context for one POS order. The constructor reads the organization
 * settings and creates the session-bound loyalty operators once. Setting Order stores the order
 * and takes a snapshot of its guest id. Get then converts the order, the guest and referrer,
 * coupons, certificate and bindings into engine types and wraps them in a new
 * OrderRelatedLoyaltyEngineContext. Order must be set before Get is called. Every lookup uses the
 * NHibernate session given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Domain;
using evreRia.LoyaltyProgramEngine.Orders;
using midaRex.Pos.Common.LoyaltyOperators;
using midaRex.Pos.Common.Services;
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Actions.Payment;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using Brarovo.Framework.Common;
using Quarimex.Pos.Domain.BO;
using Iesi.Collections.Generic;
using DiscountsMode = LoyaltyProgramEngine.Context.DiscountsMode;

namespace midaRex.Pos.Common
{
	/// <summary>
	/// Строит контекст двигла позиционной программы лояльности для гостя и заказа
	/// </summary>
	internal class LoyaltyEngineContextBuilder
	{
		/// <summary>
		/// These two loggers are passed into every context built here, the first as the engine log
		/// and the second as the trace log.
		/// </summary>
		private static readonly ILog Log = DaldeZaLogManager.GetLogger("LoyaltyProgramEngine", "LoyaltyEngine");
		private static readonly ILog LoyaltyTraceLog = DaldeZaLogManager.GetLogger("LoyaltyTrace", null);

		private readonly NHibernate.ISession session;
		private readonly IOfflineStatusChecker offlineStatusChecker;
		private readonly PosMonitoringService posMonitoringService;
		private Guid? guestId;
		private PosOrder order;
		private readonly Quarimex.Pos.Contracts.Data.ChequeGenerationMode chequeGenerationMode;
		private readonly LoyaltyProgramEngine.ILoyaltyEnginePrintService loyaltyEnginePrintService;
		private readonly HashSet<Guid> applicableMarketingCampaignIds;
		private readonly OrganizationSettings organizationSettings;
		private readonly LoyaltyOperatorsContainer loyaltyOperatorsContainer;
		/// <summary>
		/// This is never null after construction, because a null argument is replaced with an empty
		/// set.
		/// </summary>
		private readonly ISet<Guid> activatedManualConditions;
		private readonly bool isLoyaltyTraceEnabled;
		private readonly bool isClosingOrder;

		/// <summary>
		/// Как часто писать в лог суммы заказов.
		/// Управляется конфигурационным параметром.
		/// </summary>
		public static CounterPeriodsMask? PeriodsToLogOrderSumsLazy;
		/// <summary>
		/// Reads the configuration service on the first access and caches the result in the public
		/// static field, so later builders skip the service locator. The field can be set in
		/// advance to bypass the lookup. There is no lock, so two threads reading it first may both
		/// query the service, and the last write wins.
		/// </summary>
		public static CounterPeriodsMask PeriodsToLogOrderSums
		{
			get
			{
				if (PeriodsToLogOrderSumsLazy != null)
				{
					return PeriodsToLogOrderSumsLazy.Value;
				}

				var result = CommonServiceLocator.ServiceLocator.Current.GetInstance<QuarimexPosConfigurationService>().PeriodToLogOrderSums;

				PeriodsToLogOrderSumsLazy = result;

				return result;
			}
		}

		public LoyaltyEngineContextBuilder(
			NHibernate.ISession session,
			IOfflineStatusChecker offlineStatusChecker,
			Quarimex.Pos.Contracts.Data.ChequeGenerationMode chequeGenerationMode,
			IEnumerable<Guid> applicableMarketingCampaignIds,
			DiscountsMode discountsMode,
			IEnumerable<Guid> activatedManualConditions,
			LoyaltyProgramEngine.ILoyaltyEnginePrintService loyaltyEnginePrintService,
			PosMonitoringService posMonitoringService,
			bool isLoyaltyTraceEnabled,
			bool isClosingOrder = false)
		{
			this.session = session;
			this.offlineStatusChecker = offlineStatusChecker;
			this.chequeGenerationMode = chequeGenerationMode;
			this.loyaltyEnginePrintService = loyaltyEnginePrintService;
			this.applicableMarketingCampaignIds = applicableMarketingCampaignIds.ToHashSetIfRequired();
			// A null list of manual conditions becomes an empty set, so the context always
			// receives a set.
			this.activatedManualConditions = activatedManualConditions?.ToHashSetIfRequired() ?? new HashSet<Guid>();
			this.posMonitoringService = posMonitoringService;
			this.isLoyaltyTraceEnabled = isLoyaltyTraceEnabled;
			this.isClosingOrder = isClosingOrder;

			// Settings are loaded once per builder and reused by Get for both the organization
			// conversion and the order conversion.
			organizationSettings = OrganizationSettingsManager.GetSettings(session);
			var walletOperator = new QuarimexPosWalletOperator(session);
			var transactionsOperator = new QuarimexPosTransactionsOperator(session);
			var guestCounterOperator = new QuarimexPosGuestCounterOperator(session);
			var loyaltyProgramCounterOperator = new QuarimexPosGuestLoyaltyCounterOperator(session);
			var userWalletCounterOperator = new QuarimexPosUserWalletCounterOperator(session);
			var magnetCardOperator = new QuarimexPosMagnetCardOperator(session);
			var customCounterSettingsOperator = new QuarimexPosCustomCounterSettingsOperator(session);

			// All operators share the constructor's session, so their reads and writes go through
			// the same unit of work as the rest of the builder.
			loyaltyOperatorsContainer = new LoyaltyOperatorsContainer(
				walletOperator,
				transactionsOperator,
				guestCounterOperator,
				loyaltyProgramCounterOperator,
				userWalletCounterOperator,
				customCounterSettingsOperator,
				magnetCardOperator);

			// This is only the initial value; callers may change DiscountsMode through the
			// property before calling Get.
			DiscountsMode = discountsMode;
		}

		/// <summary>
		/// Заказ, для которого строится контекст
		/// </summary>
		public PosOrder Order
		{
			private get => order;
			// The setter dereferences the value, so assigning null throws. The guest id is copied
			// here, so a later change to the order's GuestId is not seen until Order is assigned
			// again.
			set
			{
				order = value;
				guestId = order.GuestId;
			}
		}

		/// <summary>
		/// Режим работы со скидками
		/// </summary>
		public DiscountsMode DiscountsMode { get; set; }

		/// <summary>
		/// Установленные ручные признаки.
		/// </summary>
		public virtual ISet<Guid> ActivatedManualConditions => activatedManualConditions;

		/// <summary>
		/// Барьерные скидки. Позволяют обнулить суммы начислений и списаний.
		/// Ключ - id скидки, значение - скидка. Значение барьерной скидки
		///	от 0.00 до 1.00, то есть 0.20 --- означает, что для движка ПЛ
		/// установлена барьерная скидка в 20 % на заказ
		/// </summary>
		public Dictionary<Guid, decimal> DynamicDiscounts { get; set; }

		/// <summary>
		/// Each call reloads the bindings, guest, referrer, coupons and certificate from the
		/// session and creates a fresh OrderLoyaltyEngine, so repeated calls do not share engine
		/// state.
		/// </summary>
		public OrderRelatedLoyaltyEngineContext Get()
		{
			if (Order == null)
			{
				throw new InvalidOperationException("Order must be initialized before calling to Get()");
			}

			// Биндинги для условий и действий
			var bindings = PosToEngineConverter.GetBindings(session, Order.OpenTime.LocalDateTime.Date, true);

			// With no guest id, both the guest and the referrer passed to the context are null.
			var guest = guestId.HasValue ? Repositories.Guest.GetById(session, guestId.Value) : null;

			// The offline status is passed as a delegate, so it is evaluated when the engine
			// invokes it rather than while the context is built. The referrer is loaded only when
			// the guest has a ReferrerId. DynamicDiscounts is passed as it stands and is null if
			// never assigned.
			return new OrderRelatedLoyaltyEngineContext(
				loyaltyOperatorsContainer,
				activatedManualConditions,
				PosToEngineConverter.ConvertOrganization(organizationSettings),
				PosToEngineConverter.ConvertOrder(Order, organizationSettings),
				bindings[Section.Order],
				bindings[Section.Overdraft],
				new OrderLoyaltyEngine(),
				Log,
				LoyaltyTraceLog,
				ConvertCoupons(),
				(guest != null ? PosToEngineConverter.ConvertGuest(session, guest) : null),
				PosToEngineConverter.GetDelivery(Order),
				applicableMarketingCampaignIds,
				PosToEngineConverter.ConvertChequeGenerationMode(chequeGenerationMode),
				DiscountsMode,
				() => GetOfflineStatus(session),
				ConvertCertificate(),
				guest?.ReferrerId != null ? PosToEngineConverter.ConvertGuest(session, Repositories.Guest.GetById(session, guest.ReferrerId.Value)) : null,
				loyaltyEnginePrintService,
				posMonitoringService.LogFailedPayment,
				isLoyaltyTraceEnabled,
				true,
				false,
				isClosingOrder,
				DynamicDiscounts,
				false,
				PeriodsToLogOrderSums);
		}

		/// <summary>
		/// Returns null when the order has no certificate; otherwise the certificate's series id is
		/// optional and may be null.
		/// </summary>
		private LoyaltyProgramEngine.Context.Certificate ConvertCertificate()
		{
			if (order.CertificateId == null)
			{
				return null;
			}

			var certificate = Repositories.Certificate.GetById(session, order.CertificateId.Value);

			return new LoyaltyProgramEngine.Context.Certificate(certificate.Id, certificate.Number, certificate.Series?.Id);
		}

		/// <summary>
		/// Returns coupons in the same order as order.CouponIds, not in the order the repository
		/// returns them. Example: CouponIds [B, A] gives the map {B:0, A:1}, so a repository result
		/// of A, B is sorted to B, A. The method is virtual so it can be overridden.
		/// </summary>
		protected virtual LinkedHashSet<LoyaltyProgramEngine.Context.Coupon> ConvertCoupons()
		{
			var result = new LinkedHashSet<LoyaltyProgramEngine.Context.Coupon>();

			// Null or empty coupon ids yield an empty set without querying the repository.
			if (EnumerableExtensions.IsNullOrEmpty(order.CouponIds))
			{
				return result;
			}

			// ToDictionary throws ArgumentException if CouponIds contains the same id twice.
			var idOrder = order.CouponIds.Select((id, index) => new {id, index}).ToDictionary(x => x.id, x => x.index);

			foreach (var c in Repositories.Coupon.GetByIds(session, order.CouponIds, false).OrderBy(c => idOrder[c.Id]))
			{
				// LinkedHashSet keeps insertion order, which preserves the sorting above.
				result.Add(new LoyaltyProgramEngine.Context.Coupon(c.Number, c.Series.Id));
			}

			return result;
		}

		private OfflineStatus GetOfflineStatus(NHibernate.ISession session) => offlineStatusChecker.GetOfflineStatus(session);
	}
}
