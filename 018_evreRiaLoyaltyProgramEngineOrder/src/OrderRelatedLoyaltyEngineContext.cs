/*
 * Holds the state the loyalty engine works on for one order and answers its queries about that
 * order. The constructor converts the order's items into loyalty order items, seeds the running
 * sums, and keeps the guest, referrer, certificate, coupons and the action/condition bindings.
 * Counter, wallet, transaction and magnet-card lookups are delegated to operators taken from the
 * operators container. Overdraft limits and payment balances are cached per instance. GetCopy
 * clones the item state, so the engine can re-check bindings against a changed price or claim
 * state without altering this instance. ReallocateWalletPayments spreads existing wallet payments
 * back over the items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using Iesi.Collections.Generic;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Actions.Payment;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Counter;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Exceptions;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;

namespace evreRia.LoyaltyProgramEngine.Orders {
	/// <summary>
	/// Serves as every listed context interface at once, but the OrderItems views differ: the
	/// item-action and condition interfaces see only unclaimed items, while IOrderActionContext
	/// sees all items, claimed ones included.
	/// </summary>
	[Serializable]
	public class OrderRelatedLoyaltyEngineContext :
		IOrderItemActionContext, IBaseOrderContext, ILoyaltyEngineContext, IGuestExtendedNotificationsContext,
		IGuestContext, ILoyaltyContext, IOrderActionContext, ICounterContext, IChequeCounterContext,
		IOverdraftContext, IGuestCounterLoyaltyContext, IOrderConditionContext, IHoldMoneyContext,
		IManualConditionsContext, IMultiCampaignsContext {
		public const string LoggerName = "LoyaltyProgramEngine";

		public const string LoyaltyTraceLoggerName = "LoyaltyTrace";

		/// <summary>
		/// Bindings that are checked for the order; the caller's list is copied, so later changes
		/// to it do not reach this context.
		/// </summary>
		private readonly IList<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> bindings;

		/// <summary>
		/// Read only by GetOverdraftLimit, which passes the subset for one campaign to the engine.
		/// </summary>
		private readonly IList<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> overdraftBindings;

		private readonly OrderLoyaltyEngine orderLoyaltyEngine;

		/// <summary>
		/// Per-campaign overdraft results; null limits are stored as well, so TryGetValue hits and
		/// a null result is not computed again. A copy made by GetCopy starts with an empty cache.
		/// </summary>
		private readonly Dictionary<Guid, decimal?> marketingCampaignInfoOverdraftCache =
			new Dictionary<Guid, decimal?>();

		/// <summary>
		/// One cache shared by GetBalanceInfo (keyed by wallet id) and GetCertificateBalanceInfo
		/// (keyed by certificate id); a copy starts empty.
		/// </summary>
		private readonly IDictionary<Guid, IPaymentBalanceInfo> paymentBalances = new Dictionary<Guid, IPaymentBalanceInfo>();

		private readonly ILoyaltyOperatorsContainer loyaltyOperatorsContainer;

		/// <summary>
		/// Lets NeedApplyAction apply SMS, webhook and guest-category actions only while the order
		/// is being closed.
		/// </summary>
		private readonly bool isClosingOrder;

		public bool IsCheckAllConditions { get; }

		/// <summary>
		/// Throws ArgumentException when the operators container is null. The sums are seeded from
		/// the converted items, and the manual conditions are copied into a new set.
		/// </summary>
		public OrderRelatedLoyaltyEngineContext(
			ILoyaltyOperatorsContainer loyaltyOperatorsContainer,
			IEnumerable<Guid> activatedManualConditions,
			Organization organization,
			Order order,
			IList<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> bindings,
			IList<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>>
				overdraftBindings,
			OrderLoyaltyEngine orderLoyaltyEngine,
			ILog log,
			ILog loyaltyTraceLog,
			LinkedHashSet<Coupon> coupons,
			Guest guest,
			Delivery delivery,
			HashSet<Guid> campaignsAvailableForPayment,
			ChequeGenerationMode chequeGenerationMode,
			DiscountsMode discountsMode,
			Func<OfflineStatus> offlineStatusFunc,
			Certificate certificate,
			Guest referrer,
			ILoyaltyEnginePrintService loyaltyEnginePrintService,
			Action<FailedPaymentReason> logEventFunc,
			bool isLoyaltyTraceEnabled,
			bool isInfoEnabled,
			bool isExternal,
			bool isClosingOrder,
			Dictionary<Guid, decimal> dynamicDiscounts,
			bool isCheckAllConditions = false,
			CounterPeriodsMask periodsToLogOrderSums = CounterPeriodsMask.None) {
			this.loyaltyOperatorsContainer =
				loyaltyOperatorsContainer ?? throw new ArgumentException("loyaltyOperatorsContainer");
			this.isClosingOrder = isClosingOrder;
			this.bindings = bindings.ToList();
			this.overdraftBindings = overdraftBindings.ToList();
			this.orderLoyaltyEngine = orderLoyaltyEngine;
			IsExternal = isExternal;
			// Lists each distinct campaign once for the debug line; an empty join is logged as
			// "<null>".
			string campaigns = bindings.Select(amc => amc.CampaignInfo).Distinct().Select(mc => mc.ToString()).Join(", ");
			log.DebugFormat("Marketing campaigns are used: {0}.", campaigns.Length > 0 ? campaigns : "<null>");
			Log = log;
			LoyaltyTraceLog = loyaltyTraceLog;
			// Sets the flag on the supplied log object itself, so every other holder of that log
			// sees the change.
			Log.IsInfoEnabled = isInfoEnabled;
			Organization = organization;
			ActivatedManualConditions = new HashSet<Guid>(activatedManualConditions);
			ProcessedMarketingCampaigns = new List<MarketingCampaignInfo>();
			WorkedMarketingCampaigns = new List<MarketingCampaignInfo>();
			Order = order;
			// Item amounts are converted with the organization's minimum denomination and decimal
			// part length, and these are the same two values the Rounder uses.
			OrderItems = LoyaltyOrderItemConverter.Convert(
				order.Items,
				Organization.MinimumDenomination,
				organization.DecimalPartLength
			);
			// SumForPayment and SumAfterDiscount start as the total of the converted items.
			// SumForDiscounts is taken from the order's own SumAfterDiscount, not from the items.
			SumForPayment = this.OrderItems.Sum(i => i.SumForPayment);
			SumAfterDiscount = SumForPayment;
			SumForDiscounts = order.SumAfterDiscount;
			// Collects the combo source ids of the items that carry combo information.
			CombosInOrder = OrderItems
				.Where(oi => oi.ComboInformation != null)
				.Select(oi => oi.ComboInformation!.ComboSourceId)
				.ToHashSetOrNull();

			Rounder = new PriceRounder(this.Organization.MinimumDenomination, organization.DecimalPartLength);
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
			IsCheckAllConditions = isCheckAllConditions;
			PeriodsToLogOrderSums = periodsToLogOrderSums;
		}

		/// <summary>
		/// Used by GetCopy. Lists, sets and order items are copied, so claims, prices and sums
		/// changed on the copy stay there. Order, Guest, Organization, DynamicDiscounts and
		/// RefillWalletOperations are shared by reference.
		/// </summary>
		private OrderRelatedLoyaltyEngineContext(OrderRelatedLoyaltyEngineContext context) {
			loyaltyOperatorsContainer = context.loyaltyOperatorsContainer;
			bindings = context.bindings.ToList();
			overdraftBindings = context.overdraftBindings.ToList();
			orderLoyaltyEngine = context.orderLoyaltyEngine;
			isClosingOrder = context.isClosingOrder;
			IsExternal = context.IsExternal;
			Log = context.Log;
			LoyaltyTraceLog = context.LoyaltyTraceLog;
			Organization = context.Organization;
			ActivatedManualConditions = context.ActivatedManualConditions.ToHashSetOrNull();
			Certificate = context.Certificate;
			Coupons = context.Coupons.ToLinkedHashSetOrEmpty();
			Guest = context.Guest;
			Referrer = context.Referrer;
			Delivery = context.Delivery;
			WorkedMarketingCampaigns = context.WorkedMarketingCampaigns.ToList();
			ProcessedMarketingCampaigns = context.ProcessedMarketingCampaigns.ToList();
			Order = context.Order;
			// Each item is cloned through GetCopy, which is what lets
			// CalcActionMultiplierWithDiscount change a price on the copy.
			OrderItems = context.OrderItems.Select(i => i.GetCopy()).ToList();
			SumAfterDiscount = context.SumAfterDiscount;
			SumForPayment = context.SumForPayment;
			SumForDiscounts = context.SumForDiscounts;
			CombosInOrder = context.CombosInOrder.ToHashSetOrNull();
			CampaignsAvailableForPayment = context.CampaignsAvailableForPayment?.ToHashSetOrNull();
			ChequeGenerationMode = context.ChequeGenerationMode;
			DiscountsMode = context.DiscountsMode;
			OfflineStatusFunc = context.OfflineStatusFunc;
			LogEventFunc = context.LogEventFunc;
			// Carries over the rounded amount the original rounder had built up, so the copy
			// continues from the same rounding state.
			Rounder = new PriceRounder(Organization.MinimumDenomination, Organization.DecimalPartLength, context.Rounder.RoundedAmount);
			LoyaltyEnginePrintService = context.LoyaltyEnginePrintService;
			DynamicDiscounts = context.DynamicDiscounts;
			// The same dictionary instance, so AddOperation on a copy also records into the
			// original.
			RefillWalletOperations = context.RefillWalletOperations;
		}

		public bool IsLoyaltyTraceEnabled { get; }

		public bool IsExternal { get; }

		public PriceRounder Rounder { get; }
		public ILog Log { get; }

		public ILog LoyaltyTraceLog { get; set; }

		public ILogInfo IfInfo => Log.IfInfo;

		public ILogDebug IfDebug => Log.IfDebug;

		public DateTime? GuestBirthday => this.Guest?.Birthday;

		/// <summary>
		/// Takes the later of the stored last visit and the last order not yet sent. For example, a
		/// stored visit on the 3rd and an unsent order on the 5th give the 5th; if only one of the
		/// two exists, that one is returned.
		/// </summary>
		public DateTimeOffset? GuestLastVisitDate {
			get {
				if (this.Guest == null) {
					return null;
				}
				var notSentLastOrderDate = this.TransactionsOperator.GetNotSentLastOrderDate(this.Guest.Id);
				return notSentLastOrderDate == null
					? (DateTimeOffset?)this.Guest.LastVisitDate
					: this.Guest.LastVisitDate == null
						? notSentLastOrderDate
						: DateTimeUtils.Max(this.Guest.LastVisitDate.Value, notSentLastOrderDate.Value.DateTime);
			}
		}

		public DateTimeOffset? GuestRegisteredDate => this.Guest?.RegisteredDate;

		/// <summary>
		/// Mirrors GuestLastVisitDate but takes the earlier date, so an unsent order placed before
		/// the stored first order wins.
		/// </summary>
		public DateTimeOffset? GuestFirstOrderDate {
			get {
				if (this.Guest == null) {
					return null;
				}
				var notSentFirstOrderDate = this.TransactionsOperator.GetNotSentFirstOrderDate(this.Guest.Id);
				return notSentFirstOrderDate == null
					? (DateTimeOffset?)this.Guest.FirstOrderDate
					: this.Guest.FirstOrderDate == null
						? notSentFirstOrderDate
						: DateTimeUtils.Min(this.Guest.FirstOrderDate.Value, notSentFirstOrderDate.Value.DateTime);
			}
		}

		/// <summary>
		/// False when the order has no guest.
		/// </summary>
		public bool GuestHasCategory(Guid categoryId) {
			return this.Guest?.Categories.ContainsKey(categoryId) ?? false;
		}

		public bool ReferrerHasCategory(Guid categoryId) {
			return this.Referrer?.Categories.ContainsKey(categoryId) ?? false;
		}

		public SourceOfChange RegistrationSource => this.Guest?.RegistrationSource ?? SourceOfChange.Unknown;

		public IEnumerable<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> Bindings => this.bindings;

		public IEnumerable<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> OverdraftBindings => this.overdraftBindings;

		public IList<MarketingCampaignInfo> ProcessedMarketingCampaigns { get; private set; }

		public IList<MarketingCampaignInfo> WorkedMarketingCampaigns { get; private set; }

		public Order Order { get; }

		IList<LoyaltyOrderItem> IBaseOrderContext.AvailableOrderItems => AvailableOrderItems;

		public IReadOnlyCollection<LoyaltyOrderItem> OrderItems { get; }

		/// <summary>
		/// Finds the single binding whose conditions include the id. It throws
		/// InvalidOperationException when no binding matches, and SingleOrDefault throws when more
		/// than one does. Actions are filtered by type name before the cast.
		/// </summary>
		public IReadOnlyCollection<IAction> GetPresentBonusActions(Guid conditionId)
		{
			var binding = Bindings.SingleOrDefault(b => b.Conditions.Any(c => c.Id == conditionId));
			if (binding == null)
			{
				throw new InvalidOperationException($"Binding is not found with condition with {conditionId}");
			}
			return binding.Actions.Where(a => a.TypeName == nameof(PresentBonusOrderAction))
				.Cast<PresentBonusOrderAction>()
				.ToList();
		}

		public IReadOnlyCollection<LoyaltyOrderItem> AllOrderItems => OrderItems;

		/// <summary>
		/// Builds a new list of unclaimed items on each read.
		/// </summary>
		private IList<LoyaltyOrderItem> AvailableOrderItems => OrderItems.Where(i => !i.Claimed).ToList();

		public ISet<Guid> CombosInOrder { get; }

		IList<LoyaltyOrderItem> IOrderItemActionContext.OrderItems => OrderItems.Where(i => !i.Claimed).ToList();

		IList<LoyaltyOrderItem> IOrderConditionContext.OrderItems => OrderItems.Where(i => !i.Claimed).ToList();

		/// <summary>
		/// Unlike the other interface views, this one includes claimed items.
		/// </summary>
		IList<LoyaltyOrderItem> IOrderActionContext.OrderItems => OrderItems.ToList();

		public decimal SumForPayment { get; set; }
		public decimal SumForDiscounts { get; set; }
		public decimal SumAfterDiscount { get; set; }

		/// <summary>
		/// Rebuilds how wallet payments of the given program types are split across the items. Each
		/// type's per-item paid sums are first reset to zero. Then each pay-from-wallet transaction
		/// is spread over the items its payment actions allow, with items listed in refillItemIds
		/// first and then in descending order of SumForDiscounts.
		/// </summary>
		public void ReallocateWalletPayments(IReadOnlyDictionary<ProgramType, HashSet<Guid>> refillItemIds) {
			// Only transactions of program types present in refillItemIds are redistributed; other
			// types keep their current per-item sums.
			var payTransactions = TransactionsOperator
				.GetPayFromWalletTransactions(Order.Id)
				.Where(t => refillItemIds.ContainsKey(t.ProgramType))
				.ToList();

			var items = OrderItems.ToList();

			// Zeroing before distributing stops sums from a previous run from piling up on top of
			// the new ones.
			foreach (var programType in refillItemIds.Keys) {
				foreach (var item in items)
				{
					SetSumPaidFromWallet(item, programType, 0);
				}
			}

			foreach (var transaction in payTransactions)
			{
				var paymentActionsSettings = GetPaymentActionsSettings(transaction);

				// With no payment settings (no campaign, or a campaign without payment actions),
				// the transaction can cover any item. Otherwise it is the union of products
				// allowed by each setting, with duplicates removed.
				var allowedOrderItems = paymentActionsSettings.Count == 0
						? items
						: paymentActionsSettings.SelectMany(s => s.WhatToPay.GetAllowedProducts(
								s.MaskItems, items, null,
								transaction.ProgramType, false))
							.Distinct();

				// Uses the highest rate among the campaign's settings, or 1 when there are none or
				// the transaction has rates disabled.
				var exchangeRate = transaction.IsExchangeRateEnabled
					? paymentActionsSettings
					      .Select(s => s.ExchangeRate)
					      .DefaultIfEmpty(1)
					      .Max()
					: 1;

				// The transaction sum is divided by the rate only when the rate exceeds 1. For
				// example, Sum 300 at rate 2 leaves 150 to spread.
				var remainingTransactionSum = exchangeRate > 1
					? transaction.Sum / exchangeRate
					: transaction.Sum;

				// Throws KeyNotFoundException only in theory, because the transactions were
				// already filtered to keys of this dictionary.
				var refillItems = refillItemIds[transaction.ProgramType];

				// Worked example: 150 to spread, refill item A with SumForPayment 100 and item B
				// with 200. A takes min(150, 100) = 100, leaving 50, and then B takes 50.
				foreach (var item in allowedOrderItems.OrderByDescending(i => refillItems.Contains(i.Id))
					.ThenByDescending(i => i.SumForDiscounts))
				{
					if (remainingTransactionSum <= 0)
					{
						break;
					}

					var sumPaidFromWalletByItem = GetSumPaidFromWallet(item, transaction.ProgramType);
					// An item can take at most its SumForPayment minus what this program type has
					// already paid on it, so several transactions of one type never overpay an
					// item.
					var sumPaidFromWalletByCampaign = Math.Min(remainingTransactionSum, item.SumForPayment - sumPaidFromWalletByItem);

					if (sumPaidFromWalletByCampaign <= 0)
					{
						continue;
					}
					SetSumPaidFromWallet(item, transaction.ProgramType, sumPaidFromWalletByItem + sumPaidFromWalletByCampaign);
					remainingTransactionSum -= sumPaidFromWalletByCampaign;
				}
			}
		}

		/// <summary>
		/// Returns the current settings of every PaymentAction in the bindings of the transaction's
		/// campaign, or an empty list when the transaction names no campaign.
		/// </summary>
		private IReadOnlyList<PaymentActionSettings> GetPaymentActionsSettings(PayFromWalletTransactionInfo transaction) {
			if (transaction.MarketingCampaignId == null) {
				return System.Array.Empty<PaymentActionSettings>();
			}

			return this.bindings
				.Where(b => b.CampaignInfo.Id == transaction.MarketingCampaignId.Value)
				.SelectMany(b => b.Actions)
				.OfType<PaymentAction>()
				.Select(a => a.Settings.CurrentSettings)
				.ToList();
		}
		/// <summary>
		/// Money maps to the money-wallet sum; every other program type maps to the bonuses sum.
		/// </summary>
		private static decimal GetSumPaidFromWallet(LoyaltyOrderItem item, ProgramType programType) {
			return programType == ProgramType.Money
				? item.SumPayedByMoneyWallet
				: item.SumPayedByBonuses;
		}

		private static void SetSumPaidFromWallet(LoyaltyOrderItem item, ProgramType programType, decimal sum) {
			if (programType == ProgramType.Money) {
				item.SumPayedByMoneyWallet = sum;
			}
			else {
				item.SumPayedByBonuses = sum;
			}
		}

		/// <summary>
		/// Without a guest, only certificate payments are looked up; any other type returns 0 with
		/// a hold sum of 0.
		/// </summary>
		public decimal GetPayFromWalletTransactionsSumOrCount(
			ProgramType? programType,
			Guid? walletId,
			bool includeHoldSum,
			out decimal holdSum) {
			holdSum = 0;
			if (this.GuestId != null ||
			    programType == ProgramType.Certificate) {
				return TransactionsOperator.GetPayFromWalletTransactionsSumOrCount(
					Order.Id,
					programType,
					walletId,
					includeHoldSum,
					out holdSum
				);
			}
			return 0;
		}

		/// <summary>
		/// Computes the limit from the overdraft bindings of this campaign or of its base campaign,
		/// then caches the result by campaign id for the lifetime of this context.
		/// </summary>
		public decimal? GetOverdraftLimit(MarketingCampaignInfo mcInfo) {
			decimal? result;
			if (marketingCampaignInfoOverdraftCache.TryGetValue(mcInfo.Id, out result)) {
				return result;
			}
			result = orderLoyaltyEngine.CalculateOverdraftLimit(
				this,
				OverdraftBindings.Where(b => b.CampaignInfo == mcInfo ||
				                             mcInfo.BaseCampaignId != null &&
				                             mcInfo.BaseCampaignId == b.CampaignInfo.Id));
			marketingCampaignInfoOverdraftCache[mcInfo.Id] = result;
			return result;
		}

		/// <summary>
		/// Payment and certificate-payment actions apply when no payment restriction is set (null),
		/// when the campaign is allowed, or when a hold-capable campaign's hold campaign is
		/// allowed. Notification and guest-category actions apply only while closing. Every other
		/// action applies.
		/// </summary>
		public bool NeedApplyAction(MarketingCampaignInfo campaignInfo, IAction action) {
			if (action is PaymentAction || action is CertificatePaymentAction) {
				bool needApplyMarketingCampaign = this.CampaignsAvailableForPayment == null ||
				                                  this.CampaignsAvailableForPayment.Contains(campaignInfo.Id) ||
				                                  campaignInfo.CanHoldMoney &&
				                                  this.CampaignsAvailableForPayment.Contains(campaignInfo.HoldCampaignId!.Value);

				// The skip message is built only when debug logging is on.
				if (!needApplyMarketingCampaign && this.Log.IsDebugEnabled) {
					this.LogSkippedMarketingCampaigns(campaignInfo, this.CampaignsAvailableForPayment);
				}
				return needApplyMarketingCampaign;
			}

			if (action is SendSmsAction or SendWebHookAction or SetGuestCategoryAction or RemoveGuestCategoryAction) {
				return this.isClosingOrder;
			}

			return true;
		}

		/// <summary>
		/// Writes the campaign id, the hold campaign id in brackets when the campaign can hold
		/// money, and the allowed campaign ids separated by spaces.
		/// </summary>
		private void LogSkippedMarketingCampaigns(MarketingCampaignInfo campaignInfo, HashSet<Guid> campaignsAvailableForPayment) {
			var skipInfo = new StringBuilder("Payment action from MC ").Append(campaignInfo.Id.ToString());
			if (campaignInfo.CanHoldMoney) {
				skipInfo.Append("(").Append(campaignInfo.HoldCampaignId.ToString()).Append(")");
			}
			skipInfo.Append(" is skipped due to selected MCs in the payment type: ").Join(" ", campaignsAvailableForPayment);
			this.Log.Debug(skipInfo.ToString());
		}

		/// <summary>
		/// Refill operations grouped by wallet id, filled by AddOperation.
		/// </summary>
		public IDictionary<Guid, IList<AddMoneyInWalletOperation>> RefillWalletOperations { get; set; }

		public decimal
			SumPaidByBonuses => OrderItems.Sum(oi => oi.SumPayedByBonuses);

		/// <summary>
		/// Only AddMoneyInWalletOperation is recorded; any other operation is ignored. A list is
		/// created on the first refill for a wallet.
		/// </summary>
		public void AddOperation(BaseOperation operation) {
			if (operation is AddMoneyInWalletOperation addMoneyOperation) {
				if (!this.RefillWalletOperations.ContainsKey(addMoneyOperation.Wallet.Id)) {
					this.RefillWalletOperations[addMoneyOperation.Wallet.Id] = new List<AddMoneyInWalletOperation>();
				}
				this.RefillWalletOperations[addMoneyOperation.Wallet.Id].Add(addMoneyOperation);
			}
		}

		public Delivery Delivery { get; }

		public Guest Guest { get; }

		public Guid? GuestId => this.Guest?.Id;

		public Guest? Referrer { get; }

		public ILoyaltyEnginePrintService LoyaltyEnginePrintService { get; }

		/// <summary>
		/// Taken from the guest's ReferrerId, not from the Referrer object.
		/// </summary>
		public Guid? ReferrerId => this.Guest?.ReferrerId;

		public Certificate? Certificate { get; set; }

		public Guid? CertificateId => this.Certificate?.Id;

		public Organization Organization { get; set; }

		public LinkedHashSet<Coupon> Coupons { get; }

		private HashSet<Guid> ActivatedManualConditions { get; }

		public Dictionary<Guid, decimal> DynamicDiscounts { get; set; }

		public bool IsSplitBill => Order.IsSplitBill;

		public Guid? PriceCategoryId => this.Order.PriceCategoryId;

		public ChequeGenerationMode ChequeGenerationMode { get; }

		public Func<OfflineStatus> OfflineStatusFunc { get; }

		/// <summary>
		/// False when no status function was given; otherwise the function is called on every read.
		/// </summary>
		public bool IsOffline => OfflineStatusFunc != null && OfflineStatusFunc().IsOffline;

		public Action<FailedPaymentReason> LogEventFunc { get; }

		public OrderRelatedLoyaltyEngineContext GetCopy() => new(this);

		/// <summary>
		/// Only guest and user-wallet counters are supported; any other entity type throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public decimal GetDecimalCounterValue(CounterParentEntityType parentEntityType,
			Guid parentEntityId, CounterMetric metric, CounterPeriod period) {
			return parentEntityType switch {
				CounterParentEntityType.Guest => CounterGuestOperator.GetCounterValue(parentEntityId, metric,
				                                                                      period),
				CounterParentEntityType.UserWallet => CounterUserWalletOperator.GetCounterValue(parentEntityId, metric, period),
				_ => throw new ArgumentOutOfRangeException(nameof(parentEntityType), parentEntityType, null)
			};
		}

		public CounterPeriodsMask PeriodsToLogOrderSums { get; }

		/// <summary>
		/// Always reads the all-time value of the metric.
		/// </summary>
		public decimal GetLoyaltyCounterValue(Guid guestId, Guid metricId) {
			return this.CounterGuestLoyaltyOperator.GetCounterValue(guestId, metricId, CounterPeriod.AllTime);
		}

		public bool AreCustomCountersEnabled() {
			return this.CustomCounterSettingsOperator.AreCustomCountersEnabled();
		}

		public bool IsCustomCounterReady(OrderHistoryPeriod period) {
			return this.CustomCounterSettingsOperator.IsCustomCounterReady(period);
		}

		public WalletInfo GetWalletInfo(Guid walletId) {
			return this.WalletOperator.GetWalletInfo(walletId);
		}

		public string GetSmsText(string template) {
			return this.LoyaltyEnginePrintService.GetSmsText(this, template);
		}

		public string GetWebHookText(string template) {
			return this.LoyaltyEnginePrintService.GetWebHookText(this, template);
		}

		public string GetUpsellingTipText(string template) {
			return this.LoyaltyEnginePrintService.GetUpsellingSuggestion(this, template);
		}

		public IList<WalletInfo> GetWallets() {
			return this.WalletOperator.GetWallets();
		}

		/// <summary>
		/// Throws when there is no guest id. The first call per wallet queries the wallet operator,
		/// passing the current certificate id, and later calls return the cached balance.
		/// </summary>
		public IPaymentBalanceInfo GetBalanceInfo(Guid? guestId, Guid walletId) {
			if (guestId is null) {
				throw new LoyaltyProgramEngineException("Guest and is null while call to GetBalanceInfo");
			}
			return this.paymentBalances.GetOrAdd(
				walletId,
				_ => this.WalletOperator.GetBalanceSource(
					walletId,
					guestId,
					this.CertificateId));
		}

		/// <summary>
		/// Cached under the certificate id rather than the wallet id, in the same dictionary
		/// GetBalanceInfo uses.
		/// </summary>
		public IPaymentBalanceInfo GetCertificateBalanceInfo(Guid? guestId, Guid certificateId, Guid walletId) {
			if (this.Certificate is null) {
				throw new LoyaltyProgramEngineException("Certificate is null while call to GetCertificateBalanceInfo");
			}
			return this.paymentBalances.GetOrAdd(
				certificateId,
				_ => this.WalletOperator.GetBalanceSource(
					walletId,
					guestId,
					this.CertificateId));
		}

		/// <summary>
		/// Not cached; each call queries the wallet operator.
		/// </summary>
		public IList<IPaymentBalanceInfo> GetBalanceInfos(bool includeInactive) {
			if (this.Guest is null) {
				throw new LoyaltyProgramEngineException("Guest is null while call to GetBalanceInfos");
			}
			return this.WalletOperator.GetUserWallets(this.Guest.Id, includeInactive);
		}

		public IList<MagnetCard> GetMagnetCards() {
			if (this.Guest == null) {
				throw new LoyaltyProgramEngineException("Guest is null while call to GetMagnetCards");
			}
			return this.MagnetCardOperator.GetMagnetCards(this.Guest.Id);
		}

		/// <summary>
		/// Returns 0 without a guest. Standard periods go straight to the transactions operator.
		/// Custom periods are converted to a day count, and only when custom counters are enabled
		/// and ready for that period; otherwise the result is 0.
		/// </summary>
		public decimal GetNotSentOrdersSum(CounterPeriod counterPeriod) {
			if (this.GuestId is null) {
				return 0;
			}

			if (!counterPeriod.IsCustomPeriod()) {
				return this.TransactionsOperator.GetNotSentCloseOrderTransactionsSum(this.GuestId.Value, counterPeriod);
			}

			if (!this.CanCustomCounterBeUsed(counterPeriod)) {
				return 0;
			}

			var periodInDays = this.loyaltyOperatorsContainer.CustomCounterSettingsOperator.GetPeriodInDays(counterPeriod);
			return this.TransactionsOperator.GetNotSentCloseOrderTransactionsSum(this.GuestId.Value, periodInDays);
		}

		/// <summary>
		/// Same path as GetNotSentOrdersSum, but returns the number of orders.
		/// </summary>
		public int GetNotSentOrdersCount(CounterPeriod counterPeriod) {
			if (this.GuestId is null) {
				return 0;
			}

			if (!counterPeriod.IsCustomPeriod()) {
				return this.TransactionsOperator.GetNotSentCloseOrderTransactionsCount(this.GuestId.Value, counterPeriod);
			}

			if (!this.CanCustomCounterBeUsed(counterPeriod)) {
				return 0;
			}

			var periodInDays = this.loyaltyOperatorsContainer.CustomCounterSettingsOperator.GetPeriodInDays(counterPeriod);
			return this.TransactionsOperator.GetNotSentCloseOrderTransactionsCount(this.GuestId.Value, periodInDays);
		}

		public int GetNotSentRefillCount(Guid userWalletId) {
			return TransactionsOperator.GetNotSentRefillWalletFromOrderTransactionsCount(userWalletId);
		}

		public IDictionary<CounterPeriod, TransactionsSumInfo> GetNotSentPayFromWalletTransactions(Guid userWalletId) {
			return TransactionsOperator.GetNotSentPayFromWalletTransactions(userWalletId, Order.Id);
		}

		public bool IsCurrentOrderClosed() {
			return TransactionsOperator.IsOrderClosed(Order.Id);
		}

		/// <summary>
		/// Requires both the global enable flag and readiness for the history period that matches
		/// the counter period.
		/// </summary>
		private bool CanCustomCounterBeUsed(CounterPeriod counterPeriod) {
			var settings = this.loyaltyOperatorsContainer.CustomCounterSettingsOperator;
			return settings.AreCustomCountersEnabled() && settings.IsCustomCounterReady(counterPeriod.ConvertToHistoryPeriod());
		}

		/// <summary>
		/// Throws when the manual-condition set or the order is missing, instead of returning
		/// false.
		/// </summary>
		public bool GetManualConditionActivated(Guid manualConditionId) {
			if (ActivatedManualConditions == null) {
				throw new LoyaltyProgramEngineException("Call to GetManualConditionActivated method while it is not supported.");
			}
			if (Order == null) {
				throw new LoyaltyProgramEngineException("Order is null while call to GetManualConditionActivated.");
			}
			return ActivatedManualConditions.Contains(manualConditionId);
		}

		private IWalletOperator WalletOperator => this.loyaltyOperatorsContainer.WalletOperator;

		private ITransactionsOperator TransactionsOperator => this.loyaltyOperatorsContainer.TransactionsOperator;

		private IMagnetCardOperator MagnetCardOperator => this.loyaltyOperatorsContainer.MagnetCardOperator;

		private ICounterOperator<CounterMetric, decimal> CounterGuestOperator => this.loyaltyOperatorsContainer.CounterGuestOperator;

		private ICounterOperator<Guid, decimal> CounterGuestLoyaltyOperator => this.loyaltyOperatorsContainer.CounterGuestLoyaltyOperator;

		private ICounterOperator<CounterMetric, decimal> CounterUserWalletOperator => this.loyaltyOperatorsContainer.CounterUserWalletOperator;

		private ICustomCounterSettingsOperator CustomCounterSettingsOperator => this.loyaltyOperatorsContainer.CustomCounterSettingsOperator;

		public HashSet<Guid>? CampaignsAvailableForPayment { get; private set; }

		public string ActivatedManualConditionsAsStr =>
			ActivatedManualConditions.AsString();

		public DiscountsMode DiscountsMode { get; private set; }

		/// <summary>
		/// Only logs a warning, listing combo source ids on the order's items that match no combo
		/// action id in the bindings; nothing in the order is changed. Returns early for an empty
		/// order.
		/// </summary>
		public void CheckComboSources() {
			if (this.Order.Items.Count == 0) {
				return;
			}
			var comboActionIds = this.Bindings.SelectMany(x => x.Actions).OfType<IComboAction>().Select(s => s.Id).ToHashSetOrEmpty();

			var comboSourceIds = this.Order.Items.Where(x => x.ComboInformation?.ComboSourceId != null && !comboActionIds.Contains(x.ComboInformation.ComboSourceId)).Select(x => x.ComboInformation!.ComboSourceId).ToHashSetOrEmpty();
			if (comboSourceIds.Count > 0) {
				this.Log.Warn(string.Format("Wrong ComboSourceId(s) [{0}] in order {1}.", string.Join(", ", comboSourceIds), this.Order.Id));
			}
		}

		/// <summary>
		/// Single throws unless exactly one processed campaign has the id; a blank name falls back
		/// to the id text.
		/// </summary>
		public string GetMarketingCampaignName(Guid campaignId) {
			var campaign = this.ProcessedMarketingCampaigns.Single(wmc => wmc.Id == campaignId);

			return string.IsNullOrWhiteSpace(campaign.Name) ? campaign.Id.ToString() : campaign.Name;
		}

		/// <summary>
		/// Unclaimed items plus items already claimed by this action, so an action can see the
		/// items it claimed itself.
		/// </summary>
		public IList<LoyaltyOrderItem> GetOrderItemsIncludingClaimedByAction(Guid actionId) {
			return this.OrderItems.Where(i => !i.Claimed || i.ClaimedByActionsIds?.Contains(actionId) == true).ToList();
		}

		/// <summary>
		/// Re-checks the bindings on a copy with the item repriced. For example, SumForDiscounts
		/// 1000 and an item at 300 repriced to 200 give a copy total of 900. Returns the multiplier
		/// of the satisfied binding that holds the action, or 0 when none does.
		/// </summary>
		public int CalcActionMultiplierWithDiscount(LoyaltyOrderItem affectedOrderItem, decimal newPrice,
			IAction action) {
			var context = this.GetCopy();
			var item = context.OrderItems.Single(i => i.Id == affectedOrderItem.Id);
			context.SumForDiscounts -= item.SumForDiscounts - newPrice;
			// Both the discount base and the payable sum of the copied item are set to the new
			// price.
			item.SumForDiscounts = item.SumForPayment = newPrice;
			return this.orderLoyaltyEngine.CheckActionsConditionsBindings(context).SatisfiedBindings.Values
				.SingleOrDefault(acb => acb.Actions.Any(a => a.Id == action.Id))
				?.Multiplier ?? 0;
		}

		/// <summary>
		/// Runs the binding check against an unmodified copy rather than this instance, and reports
		/// whether the action is still in any satisfied binding.
		/// </summary>
		public bool IsOrderItemActionStillActual(Guid actionId) {
			var context = this.GetCopy();
			return this.orderLoyaltyEngine.CheckActionsConditionsBindings(context).SatisfiedBindings.Values
				.SelectMany(b => b.Actions).Any(a => a.Id == actionId);
		}
	}
}
