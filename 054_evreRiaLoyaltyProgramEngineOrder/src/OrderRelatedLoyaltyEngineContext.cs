/*
 * Holds the order-level state and data access that the loyalty engine reads and changes while it
 * evaluates campaign bindings for one order. The constructor converts the order's items into
 * loyalty items, sums their payable amounts and keeps the operators used for counters, wallets,
 * magnet cards and not-yet-sent transactions. Guest dates, balances and counters are fetched
 * through those operators on demand, and the overdraft limits and balances are cached per context
 * instance. GetCopy builds a separate context with its own copies of items, sums and sets. Engine
 * checks then run on that copy, so what-if calculations leave this context's items and sums
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AutoMapper;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using jalneLio.Service.Contracts.LoyaltyProgram;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Actions.Payment;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Counter;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Exceptions;
using LoyaltyProgramEngine.Operations;

namespace evreRia.LoyaltyProgramEngine.Orders
{
	/// <summary>
	/// Ограниченный контекст для лояльности по заказу - с необходимыми интерфейсами из сборки LoyaltyProgramEngine для использования в ядре лояльности.
	/// </summary>
	[Serializable]
	public class OrderRelatedLoyaltyEngineContext : IOrderItemActionContext, IMultiCampaignsContext
	{
		/// <summary>
		/// Logger name constants that are exposed publicly and are not read anywhere in this class.
		/// </summary>
		public const string LoggerName = "LoyaltyProgramEngine";
		public const string LoyaltyTraceLoggerName = "LoyaltyTrace";

		#region Конструкторы

		public OrderRelatedLoyaltyEngineContext(IMagnetCardOperator magnetCardOperator,
			IWalletOperator walletOperator,
			ITransactionsOperator transactionsOperator,
			ICounterOperator<CounterMetric, decimal> counterGuestOperator,
			ICounterOperator<Guid, decimal> counterGuestLoyaltyOperator,
			ICounterOperator<CounterMetric, decimal> counterUserWalletOperator,
			IEnumerable<Guid> activatedManualConditions,
			Organization organization, Order order, IList<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> bindings,
			IList<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> overdraftBindings, ILog log,
			ILog loyaltyTraceLog, HashSet<Coupon> coupons, Guest guest, Delivery delivery, HashSet<Guid> campaignsAvailableForPayment,
			ChequeGenerationMode chequeGenerationMode, DiscountsMode discountsMode, Func<OfflineStatus> offlineStatusFunc,
			Certificate certificate, Guest referrer, ILoyaltyEnginePrintService loyaltyEnginePrintService,
			Action<FailedPaymentReason> logEventFunc, bool isLoyaltyTraceEnabled, bool isInfoEnabled, bool isExternal, bool isClosingOrder, Dictionary<Guid, decimal> dynamicDiscounts)
		{
			// Each of the six operators must be non-null, or construction fails here. Other
			// reference arguments are stored as given without checks.
			this.magnetCardOperator = magnetCardOperator ?? throw new ArgumentNullException(nameof(magnetCardOperator));
			this.transactionsOperator = transactionsOperator ?? throw new ArgumentNullException(nameof(transactionsOperator));
			this.walletOperator = walletOperator ?? throw new ArgumentNullException(nameof(walletOperator));
			this.counterGuestOperator = counterGuestOperator ?? throw new ArgumentNullException(nameof(counterGuestOperator));
			this.counterGuestLoyaltyOperator = counterGuestLoyaltyOperator ?? throw new ArgumentNullException(nameof(counterGuestLoyaltyOperator));
			this.counterUserWalletOperator = counterUserWalletOperator ?? throw new ArgumentNullException(nameof(counterUserWalletOperator));
			this.isClosingOrder = isClosingOrder;
			// The binding lists are copied with ToList, so later changes to the caller's lists do
			// not reach this context.
			this.bindings = bindings.ToList();
			this.overdraftBindings = overdraftBindings.ToList();

			IsExternal = isExternal;

			var marketingCampaignsMetaInfo = bindings.Select(amc => amc.CampaignInfo).ToList();
			// This uses the log parameter, because the Log property is only assigned below. When
			// there are no bindings, the message prints "<null>" and not an empty list.
			log.DebugFormat("Marketing campaigns are used: {0}.", marketingCampaignsMetaInfo.Any() ? marketingCampaignsMetaInfo.Select(mc => mc.ToString()).Distinct().Join(", ") : "<null>");

			Log = log;
			LoyaltyTraceLog = loyaltyTraceLog;
			Log.IsInfoEnabled = isInfoEnabled;
			Organization = organization;
			ActivatedManualConditions = new HashSet<Guid>(activatedManualConditions);
			ProcessedMarketingCampaigns = new List<MarketingCampaignInfo>();
			WorkedMarketingCampaigns = new List<MarketingCampaignInfo>();
			Order = order;
			// Loyalty items are built with the organization's minimum denomination, so
			// Organization must be non-null before this line.
			OrderItems = LoyaltyOrderItemConverter.Convert(order.Items, Organization.MinimumDenomination);
			// SumForPayment starts as the sum of the converted items' payable amounts, and
			// SumAfterDiscount starts at the same value. SumForDiscounts is taken separately from
			// the order's own SumAfterDiscount.
			SumForPayment = OrderItems.Sum(i => i.SumForPayment);
			SumAfterDiscount = SumForPayment;
			SumForDiscounts = order.SumAfterDiscount;
			// This collects the distinct combo source ids of items that carry combo information.
			// Items without combo information are skipped.
			CombosInOrder = OrderItems.Where(oi => oi.ComboInformation != null).Select(oi => oi.ComboInformation.ComboSourceId).Distinct().ToHashSet();
			// The rounder starts with a rounded amount of 0. The copy constructor carries the
			// current rounded amount forward instead.
			Rounder = new PriceRounder(Organization.MinimumDenomination, 0);

			Coupons = coupons;

			Guest = guest;
			Referrer = referrer;
			LoyaltyEnginePrintService = loyaltyEnginePrintService;
			Delivery = delivery;

			CampaignsAvailableForPayment = campaignsAvailableForPayment;

			ChequeGenerationMode = chequeGenerationMode;
			DiscountsMode = discountsMode;
			OfflineStatusFunc = offlineStatusFunc;
			LogEventFunc = logEventFunc;
			Certificate = certificate;
			IsLoyaltyTraceEnabled = isLoyaltyTraceEnabled;

			RefillWalletOperations = new Dictionary<Guid, IList<AddMoneyInWalletOperation>>();
			DynamicDiscounts = dynamicDiscounts;
		}

		/// <summary>
		/// Copy constructor used by GetCopy. The collections an engine pass may change are copied:
		/// bindings, activated manual conditions, coupons, campaign lists, order items, combos and
		/// payment campaigns. Order, Guest, Organization, the operators and the delegates are
		/// shared by reference.
		/// </summary>
		private OrderRelatedLoyaltyEngineContext(OrderRelatedLoyaltyEngineContext context)
		{
			magnetCardOperator = context.magnetCardOperator;
			transactionsOperator = context.transactionsOperator;
			walletOperator = context.walletOperator;
			counterGuestOperator = context.counterGuestOperator;
			counterGuestLoyaltyOperator = context.counterGuestLoyaltyOperator;
			counterUserWalletOperator = context.counterUserWalletOperator;
			bindings = context.bindings.ToList();
			overdraftBindings = context.overdraftBindings.ToList();
			isClosingOrder = context.isClosingOrder;
			IsExternal = context.IsExternal;
			Log = context.Log;
			LoyaltyTraceLog = context.LoyaltyTraceLog;
			Organization = context.Organization;
			// The manual-condition set is copied without a null check, so the source context must
			// have a non-null set.
			ActivatedManualConditions = context.ActivatedManualConditions.ToHashSet();
			Certificate = context.Certificate;
			Coupons = context.Coupons.ToHashSet();
			Guest = context.Guest;
			Referrer = context.Referrer;
			Delivery = context.Delivery;
			WorkedMarketingCampaigns = context.WorkedMarketingCampaigns.ToList();
			ProcessedMarketingCampaigns = context.ProcessedMarketingCampaigns.ToList();
			Order = context.Order;
			// Each item is copied through GetCopy, so price changes made on the copy's items leave
			// this context's items as they are.
			OrderItems = context.OrderItems.Select(i => i.GetCopy()).ToList();
			SumAfterDiscount = context.SumAfterDiscount;
			SumForPayment = context.SumForPayment;
			SumForDiscounts = context.SumForDiscounts;
			CombosInOrder = context.CombosInOrder.ToHashSet();
			// The null-conditional keeps a null set null, and null means "no payment restriction"
			// in NeedApplyAction.
			CampaignsAvailableForPayment = context.CampaignsAvailableForPayment?.ToHashSet();
			ChequeGenerationMode = context.ChequeGenerationMode;
			DiscountsMode = context.DiscountsMode;
			OfflineStatusFunc = context.OfflineStatusFunc;
			LogEventFunc = context.LogEventFunc;
			// A fresh rounder carries over the source rounder's accumulated rounded amount.
			Rounder = new PriceRounder(Organization.MinimumDenomination, context.Rounder.RoundedAmount);
			LoyaltyEnginePrintService = context.LoyaltyEnginePrintService;
			DynamicDiscounts = context.DynamicDiscounts;

			// The same refill dictionary instance is assigned here. Refill operations added
			// through a copy therefore also appear in the source context. The overdraft and
			// balance caches start empty, because they are field initializers.
			RefillWalletOperations = context.RefillWalletOperations;
		}
		#endregion

		#region readonly fields

		private readonly IList<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> bindings;

		private readonly IList<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> overdraftBindings;

		private readonly IWalletOperator walletOperator;
		private readonly ITransactionsOperator transactionsOperator;
		private readonly IMagnetCardOperator magnetCardOperator;
		private readonly ICounterOperator<CounterMetric, decimal> counterGuestOperator;
		private readonly ICounterOperator<Guid, decimal> counterGuestLoyaltyOperator;
		private readonly ICounterOperator<CounterMetric, decimal> counterUserWalletOperator;
		/// <summary>
		/// When true, NeedApplyAction lets SMS, push and guest-category actions run. Otherwise it
		/// suppresses them.
		/// </summary>
		private readonly bool isClosingOrder;

		/// <summary>
		/// Overdraft limits cached per campaign id. A computed null is stored as well, so a null
		/// result is also computed only once per context.
		/// </summary>
		private readonly Dictionary<Guid, decimal?> marketingCampaignInfoOverdraftCache = new Dictionary<Guid, decimal?>();
		/// <summary>
		/// Balance sources cached per wallet id or certificate id. GetBalanceInfo and
		/// GetCertificateBalanceInfo share this one dictionary.
		/// </summary>
		private readonly Dictionary<Guid, IPaymentBalanceInfo> paymentBalances = new();
		#endregion

		#region IOperationsContext

		public ILog Log { get; }
		public bool IsLoyaltyTraceEnabled { get; }
		public ILog LoyaltyTraceLog { get; set; }

		public bool IsExternal { get; }

		public ILogInfo IfInfo => Log.IfInfo;
		public ILogDebug IfDebug => Log.IfDebug;

		public PriceRounder Rounder { get; }

		public DateTime? GuestBirthday => Guest?.Birthday;

		/// <summary>
		/// Returns the later of the guest's stored last visit and the date of an order that has not
		/// been sent yet. For example, a stored value of the 3rd and an unsent order on the 5th
		/// gives the 5th. Either value alone is returned as is, and there is no result without a
		/// guest.
		/// </summary>
		public DateTimeOffset? GuestLastVisitDate
		{
			get
			{
				if (Guest == null)
					return null;

				var notSentLastOrderDate = transactionsOperator.GetNotSentLastOrderDate(Guest.Id);
				if (!notSentLastOrderDate.HasValue)
					return Guest.LastVisitDate;
				if (!Guest.LastVisitDate.HasValue)
					return notSentLastOrderDate;

				return DateTimeUtils.Max(Guest.LastVisitDate.Value, notSentLastOrderDate.Value.DateTime);
			}
		}

		public DateTimeOffset? GuestRegisteredDate => Guest?.RegisteredDate;

		/// <summary>
		/// Returns the earlier of the guest's stored first order date and the first unsent order
		/// date. For example, a stored value of the 5th and an unsent order on the 3rd gives the
		/// 3rd.
		/// </summary>
		public DateTimeOffset? GuestFirstOrderDate
		{
			get
			{
				if (Guest == null)
					return null;

				var notSentFirstOrderDate = transactionsOperator.GetNotSentFirstOrderDate(Guest.Id);
				if (!notSentFirstOrderDate.HasValue)
					return Guest.FirstOrderDate;
				if (!Guest.FirstOrderDate.HasValue)
					return notSentFirstOrderDate;

				return DateTimeUtils.Min(Guest.FirstOrderDate.Value, notSentFirstOrderDate.Value.DateTime);
			}
		}

		/// <summary>
		/// With no guest or referrer these return false, and no category lookup is made.
		/// </summary>
		public bool GuestHasCategory(Guid categoryId) => Guest?.Categories.ContainsKey(categoryId) ?? false;
		public bool ReferrerHasCategory(Guid categoryId) => Referrer?.Categories.ContainsKey(categoryId) ?? false;

		public SourceOfChange RegistrationSource => Guest?.RegistrationSource ?? default(SourceOfChange);

		public IEnumerable<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> Bindings => bindings;

		public IEnumerable<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> OverdraftBindings
			=> overdraftBindings;

		public IList<MarketingCampaignInfo> ProcessedMarketingCampaigns { get; }
		public IList<MarketingCampaignInfo> WorkedMarketingCampaigns { get; }

		public Order Order { get; }

		IList<LoyaltyOrderItem> IBaseOrderContext.AvailableOrderItems => AvailableOrderItems;

		public IReadOnlyCollection<LoyaltyOrderItem> OrderItems { get; }
		public IReadOnlyCollection<LoyaltyOrderItem> AllOrderItems => OrderItems;
		/// <summary>
		/// This builds a new list on each access and leaves out items already claimed by an action.
		/// </summary>
		private IList<LoyaltyOrderItem> AvailableOrderItems => OrderItems.Where(i => !i.Claimed).ToList();

		public ISet<Guid> CombosInOrder { get; }

		/// <summary>
		/// The item-action and condition views see only unclaimed items. The plain order-action
		/// view below sees every item, including claimed ones.
		/// </summary>
		IList<LoyaltyOrderItem> IOrderItemActionContext.OrderItems => OrderItems.Where(i => !i.Claimed).ToList();
		IList<LoyaltyOrderItem> IOrderConditionContext.OrderItems => OrderItems.Where(i => !i.Claimed).ToList();
		IList<LoyaltyOrderItem> IOrderActionContext.OrderItems => OrderItems.ToList();

		public decimal SumForPayment { get; set; }

		public decimal SumForDiscounts { get; set; }

		public decimal SumAfterDiscount { get; set; }

		/// <summary>
		/// Without a guest, the transactions operator is queried only for gift certificate
		/// programs. In every other case the result is 0 and holdSum stays 0.
		/// </summary>
		public decimal GetPayFromWalletTransactionsSumOrCount(ProgramType? programType, Guid? walletId, bool includeHoldSum, out decimal holdSum)
		{
			holdSum = 0;

			return GuestId != null || programType == ProgramType.GiftCertificates ? transactionsOperator.GetPayFromWalletTransactionsSumOrCount(
								Order.Id, programType, walletId,
								includeHoldSum, out holdSum)
							: 0;
		}

		public decimal? GetOverdraftLimit(MarketingCampaignInfo mcInfo)
		{
			if (!marketingCampaignInfoOverdraftCache.TryGetValue(mcInfo.Id, out decimal? result))
			{
				// A binding counts if it belongs to this campaign, or if this campaign's
				// BaseCampaignId equals the binding's campaign id.
				var bindings = OverdraftBindings.Where(b => b.CampaignInfo == mcInfo || mcInfo.BaseCampaignId.HasValue && mcInfo.BaseCampaignId == b.CampaignInfo.Id);

				result = OrderLoyaltyEngine.CalculateOverdraftLimit(this, bindings);

				marketingCampaignInfoOverdraftCache[mcInfo.Id] = result;
			}

			return result;
		}

		/// <summary>
		/// Payment and certificate payment actions run only when CampaignsAvailableForPayment is
		/// null, or when it contains the campaign id or, for a campaign that can hold money, its
		/// hold campaign id. SMS, push and guest-category actions run only when the order is being
		/// closed. All other actions always run.
		/// </summary>
		public bool NeedApplyAction(MarketingCampaignInfo campaignInfo, IAction action)
		{
			if (action is PaymentAction || action is CertificatePaymentAction)
			{
				var isExecutionAllowed = CampaignsAvailableForPayment == null
					|| CampaignsAvailableForPayment.Contains(campaignInfo.Id)
					|| (campaignInfo.CanHoldMoney && CampaignsAvailableForPayment.Contains(campaignInfo.HoldCampaignId.Value));

				if (!isExecutionAllowed && Log.IsDebugEnabled)
				{
					LogSkippedMarketingCampaigns(campaignInfo, CampaignsAvailableForPayment);
				}

				return isExecutionAllowed;
			}

			return !(action is SendSmsAction || action is SendPushAction || action is SetGuestCategoryAction || action is RemoveGuestCategoryAction) || isClosingOrder;
		}

		/// <summary>
		/// This builds a debug line naming the skipped campaign, its hold campaign if it has one,
		/// and every campaign id allowed for this payment type.
		/// </summary>
		private void LogSkippedMarketingCampaigns(
			MarketingCampaignInfo campaignInfo, HashSet<Guid> campaignsAvailableForPayment)
		{
			var skippedMcMessage =
				new System.Text.StringBuilder("Payment action from MC ").Append(campaignInfo.Id.ToString());
			if (campaignInfo.CanHoldMoney)
			{
				skippedMcMessage.Append("(").Append(campaignInfo.HoldCampaignId.ToString()).Append(")");
			}
			skippedMcMessage
				.Append(" is skipped due to selected MCs in the payment type: ")
				.Append(string.Join(" ", campaignsAvailableForPayment));
			Log.Debug(skippedMcMessage.ToString());
		}
		#endregion

		#region Источники операций

		public IDictionary<Guid, IList<AddMoneyInWalletOperation>> RefillWalletOperations { get; set; }

		/// <summary>
		/// Operations are grouped by wallet id. The first operation for a wallet creates that
		/// wallet's list, and later ones are appended in call order.
		/// </summary>
		public void AddRefillWalletOperation(AddMoneyInWalletOperation operation)
		{
			if (!RefillWalletOperations.ContainsKey(operation.Wallet.Id))
				RefillWalletOperations[operation.Wallet.Id] = new List<AddMoneyInWalletOperation>();

			RefillWalletOperations[operation.Wallet.Id].Add(operation);
		}

		#endregion

		#region Функции OperatorsContext

		public Delivery Delivery
		{
			get;
		}

		public Guest Guest { get; }

		public Guid? GuestId => Guest?.Id;

		public Guest Referrer { get; }

		public ILoyaltyEnginePrintService LoyaltyEnginePrintService { get; }

		/// <summary>
		/// This comes from the guest's ReferrerId, not from the Referrer object, so it can have a
		/// value while Referrer is null.
		/// </summary>
		public Guid? ReferrerId => Guest?.ReferrerId;

		public Certificate Certificate { get; set; }

		public Guid? CertificateId => Certificate?.Id;

		public Organization Organization { get; set; }

		public HashSet<Coupon> Coupons { get; }

		private HashSet<Guid> ActivatedManualConditions { get; }

		public Dictionary<Guid, decimal> DynamicDiscounts { get; set; }

		public ChequeGenerationMode ChequeGenerationMode { get; }

		public Func<OfflineStatus> OfflineStatusFunc { get; }

		/// <summary>
		/// With no offline status delegate the context counts as online. Otherwise the delegate is
		/// called on every read.
		/// </summary>
		public bool IsOffline => OfflineStatusFunc != null && OfflineStatusFunc().IsOffline;

		public Action<FailedPaymentReason> LogEventFunc { get; }

		/// <summary>
		/// Returns a separate working context. CalcActionMultiplierWithDiscount and
		/// IsOrderItemActionStillActual use it to re-run binding checks without changing this one.
		/// </summary>
		public OrderRelatedLoyaltyEngineContext GetCopy()
		{
			return new OrderRelatedLoyaltyEngineContext(this);
		}

		public decimal GetDecimalCounterValue(CounterParentEntityType parentEntityType, Guid parentEntityId, CounterMetric metric, CounterPeriod period)
		{
			// Only guest and user wallet counters are supported. Any other parent entity type
			// throws ArgumentOutOfRangeException.
			return parentEntityType switch
			{
				CounterParentEntityType.GUEST => counterGuestOperator.GetCounterValue(parentEntityId, metric, period),
				CounterParentEntityType.USER_WALLET => counterUserWalletOperator.GetCounterValue(parentEntityId, metric, period),
				_ => throw new ArgumentOutOfRangeException(nameof(parentEntityType), parentEntityType, null),
			};
		}

		public decimal GetLoyaltyCounterValue(Guid guestId, Guid metricId)
		{
			// Loyalty metrics are always read over the whole period (ALL_TIME).
			return counterGuestLoyaltyOperator.GetCounterValue(guestId, metricId, CounterPeriod.ALL_TIME);
		}

		public WalletInfo GetWalletInfo(Guid walletId)
		{
			return walletOperator.GetWalletInfo(walletId);
		}

		public string GetSmsText(string template)
		{
			return LoyaltyEnginePrintService.GetSmsText(this, template);
		}

		public string GetPushText(string template)
		{
			return LoyaltyEnginePrintService.GetPushText(this, template);
		}

		public string GetUpsellingTipText(string template)
		{
			return LoyaltyEnginePrintService.GetUpsellingSuggestion(this, template);
		}
		public IList<WalletInfo> GetWallets()
		{
			return walletOperator.GetWallets();
		}

		/// <summary>
		/// Throws when no guest id is given. Otherwise the operator is queried once per wallet id,
		/// and later calls for that wallet return the cached balance source.
		/// </summary>
		public IPaymentBalanceInfo GetBalanceInfo(Guid? guestId, Guid walletId)
		{
			if (guestId == null)
				throw new LoyaltyProgramEngineException("Guest and is null while call to GetBalanceInfo");

			return DictionaryHelper.GetOrAdd(paymentBalances, walletId, 
				wId => walletOperator.GetBalanceSource(walletId, guestId, CertificateId));
		}

		/// <summary>
		/// This requires a certificate on the context and caches the result under the certificate
		/// id. The operator call uses the context's CertificateId, not the certificateId argument.
		/// </summary>
		public IPaymentBalanceInfo GetCertificateBalanceInfo(Guid? guestId, Guid certificateId, Guid walletId)
		{
			if (Certificate == null)
				throw new LoyaltyProgramEngineException("Certificate is null while call to GetCertificateBalanceInfo");

			return DictionaryHelper.GetOrAdd(paymentBalances, certificateId, 
				wId => walletOperator.GetBalanceSource(walletId, guestId, CertificateId));
		}

		public IList<IPaymentBalanceInfo> GetBalanceInfos(bool includeInactive)
		{
			if (Guest == null)
				throw new LoyaltyProgramEngineException("Guest is null while call to GetBalanceInfos");

			return walletOperator.GetUserWallets(Guest.Id, includeInactive);
		}

		public IList<MagnetCard> GetMagnetCards()
		{
			if (Guest == null)
				throw new LoyaltyProgramEngineException("Guest is null while call to GetMagnetCards");

			return magnetCardOperator.GetMagnetCards(Guest.Id);
		}

		/// <summary>
		/// Without a guest, both unsent-order queries return 0 without calling the operator.
		/// </summary>
		public decimal GetNotSentOrdersSum(CounterPeriod counterPeriod)
		{
			return GuestId.HasValue ? transactionsOperator.GetNotSentCloseOrderTransactionsSum(GuestId.Value, counterPeriod) : 0;
		}

		public int GetNotSentOrdersCount(CounterPeriod counterPeriod)
		{
			return GuestId.HasValue ? transactionsOperator.GetNotSentCloseOrderTransactionsCount(GuestId.Value, counterPeriod) : 0;
		}

		public int GetNotSentRefillCount(Guid userWalletId)
		{
			return transactionsOperator.GetNotSentRefillWalletFromOrderTransactionsCount(userWalletId);
		}

		public IDictionary<CounterPeriod, TransactionsSumInfo> GetNotSentPayFromWalletTransactions(Guid userWalletId)
		{
			return transactionsOperator.GetNotSentPayFromWalletTransactions(userWalletId);
		}

		public bool IsCurrentOrderClosed()
		{
			return transactionsOperator.IsOrderClosed(Order.Id);
		}

		/// <summary>
		/// Throws if the manual-condition set or the order is missing. Otherwise it reports whether
		/// the id was among those passed in at construction.
		/// </summary>
		public bool GetManualConditionActivated(Guid manualConditionId)
		{
			if (ActivatedManualConditions == null)
				throw new LoyaltyProgramEngineException("Call to GetManualConditionActivated method while it is not supported.");
			if (Order == null)
				throw new LoyaltyProgramEngineException("Order is null while call to GetManualConditionActivated.");

			return ActivatedManualConditions.Contains(manualConditionId);
		}

		public HashSet<Guid> CampaignsAvailableForPayment { get; private set; }

		public string ActivatedManualConditionsAsStr => ActivatedManualConditions.AsString();

		public DiscountsMode DiscountsMode { get; private set; }

		#endregion

		#region Лог

		/// <summary>
		/// Logs a warning listing the distinct combo source ids on order items that no
		/// BaseComboAction in any binding has as its id. An order with no items is skipped.
		/// </summary>
		public void CheckComboSources()
		{
			if (Order.Items.Any())
			{
				var comboActions = Bindings.SelectMany(x => x.Actions).OfType<BaseComboAction>().Select(s => s.Id).ToList();

				var comboSourceIdsWithoutActions = Order.Items
					.Where(x =>
					{
						var hasSource = x.ComboInformation != null;
						return hasSource && comboActions.Contains(x.ComboInformation.ComboSourceId) == false;
					})
					.Select(x => x.ComboInformation.ComboSourceId)
					.Distinct()
					.ToList();

				if (comboSourceIdsWithoutActions.Any())
				{
					Log.Warn(string.Format("Wrong ComboSourceId(s) [{0}] in order {1}. ", string.Join(", ", comboSourceIdsWithoutActions), Order.Id));
				}
			}
		}

		public string GetMarketingCampaignName(Guid campaignId)
		{
			// Single throws unless exactly one processed campaign has this id. When the campaign's
			// name is blank, its id is returned instead.
			var campaignInfo = ProcessedMarketingCampaigns.Single(wmc => wmc.Id == campaignId);

			return string.IsNullOrWhiteSpace(campaignInfo.Name) ? campaignInfo.Id.ToString() : campaignInfo.Name;
		}

		#endregion

		/// <summary>
		/// Re-runs the binding check on a copy with one item repriced, and returns the multiplier
		/// of the satisfied binding that contains the action, or 0 if there is none. For example,
		/// an item with SumForDiscounts 500 and newPrice 400 lowers the copy's SumForDiscounts by
		/// 100. The copy's SumForPayment total is not changed.
		/// </summary>
		public int CalcActionMultiplierWithDiscount(LoyaltyOrderItem affectedOrderItem, decimal newPrice, IAction action)
		{
			var copy = GetCopy();

			var item = copy.OrderItems.Single(i => i.Id == affectedOrderItem.Id);

			copy.SumForDiscounts -= (item.SumForDiscounts - newPrice);
			// Both of the item's discount base and payable sum are set to the new price, on the
			// copy only.
			item.SumForDiscounts = item.SumForPayment = newPrice;

			// SingleOrDefault throws if more than one satisfied binding contains an action with
			// this id.
			var binding = OrderLoyaltyEngine.CheckActionsConditionsBindings(copy).SatisfiedBindings.Values
				.SingleOrDefault(acb => acb.Actions.Any(a => a.Id == action.Id));

			return binding?.Multiplier ?? 0;
		}

		/// <summary>
		/// Re-evaluates every binding against a fresh copy of the current state. It reports whether
		/// any satisfied binding still contains the given action id.
		/// </summary>
		public bool IsOrderItemActionStillActual(Guid actionId)
		{
			var copy = GetCopy();

			var result = OrderLoyaltyEngine.CheckActionsConditionsBindings(copy);

			var actions = result.SatisfiedBindings.Values.SelectMany(b => b.Actions);

			return actions.Any(a => a.Id == actionId);
		}
	}
}
