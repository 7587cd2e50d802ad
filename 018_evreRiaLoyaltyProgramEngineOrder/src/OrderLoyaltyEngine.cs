/*
 * Computes the loyalty result for an order in two passes. The first pass gets a context from the
 * getContext callback, checks campaign bindings grouped by campaign, turns satisfied bindings into
 * operations and spreads order-level fixed-sum discounts over items. If product discounts come out
 * of that pass, they are passed to the caller's edit callback per item, the context is fetched
 * again, and per-item sums after discount are set before the whole calculation runs a second time.
 * The final operations, coupons, cheque comment, marketing campaigns and manual conditions are
 * then packed into a LoyaltyResult. While bindings are checked, the context's processed and worked
 * campaign sets are filled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Brarovo.Framework.Attributes.JetBrains;
using System.Linq;
using System.Text;
using evreRia.LoyaltyProgramEngine.Orders.LoyaltyTrace;
using jalneLio.Common;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Cheque;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.EngineBase;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Placeholders;
using LoyaltyProgramEngine.Properties;
using LoyaltyProgramEngine.WalletOperations;
using Brarovo.Framework.Common;

namespace evreRia.LoyaltyProgramEngine.Orders
{
	/// <summary>
	/// Provides loyalty calculations for restaurant orders.
	/// </summary>
	public class OrderLoyaltyEngine : LoyaltyEngineBase<IOrderRelatedAction, IOrderRelatedCondition, OrderRelatedLoyaltyEngineContext>
	{
		/// <summary>
		/// Each condition check that runs longer than this threshold goes through LogSlowOperation
		/// with a description of the condition.
		/// </summary>
		private static readonly TimeSpan LogSlowConditionTimeSpan = TimeSpan.FromMilliseconds(300);
		/// <summary>
		/// Threshold used for each full calculation pass and for building the cheque comment.
		/// </summary>
		private static readonly TimeSpan LogSlowCalculationTimeSpan = TimeSpan.FromMilliseconds(10000);

		[SuppressMessage("Complexity", "S1541:MethodCyclomaticComplexity")]
		public LoyaltyResult GetLoyaltyResult(
			[NotNull] Func<OrderRelatedLoyaltyEngineContext> getContext,
			[NotNull] Action<IGrouping<Guid?, AbstractBaseDiscountOperation>> editOrderItemSumWithDiscountOperation)
		{
			// Same calculation as GetLoyaltyResultWithContext; the context produced along the way
			// is discarded.
			return GetLoyaltyResultWithContext(getContext, editOrderItemSumWithDiscountOperation).result;
		}

		/// <summary> Модифицированная версия GetLoyaltyResult, возвращающая еще и контекст. </summary>
		public (LoyaltyResult result, OrderRelatedLoyaltyEngineContext context) GetLoyaltyResultWithContext(
			[NotNull] Func<OrderRelatedLoyaltyEngineContext> getContext,
			[NotNull] Action<IGrouping<Guid?, AbstractBaseDiscountOperation>> editOrderItemSumWithDiscountOperation)
		{
			// The result starts empty and is filled step by step below from the final calculation
			// pass.
			var result = new LoyaltyResult();
			// считаем операции
			var (loyaltyInfo, context) = CalculateLoyalty(getContext, editOrderItemSumWithDiscountOperation);
			// The operations are materialised once, because wallet processing, the result list,
			// campaign grouping, logging and tracing all read the same sequence.
			var operations = loyaltyInfo.Operations.ToList();
			// операции с кошельками
			ProcessPayFromWallet(operations, result);
			// итоговые операции
			result.Operations.AddRange(operations);
			// другие результаты
			var coupons = context.IsSplitBill ? (IEnumerable<Coupon>)context.Coupons : loyaltyInfo.AcceptedCoupons;
			// For a split bill the coupons come from the context itself. Otherwise only the
			// coupons accepted during calculation are reported as activated.
			CollectionHelper.AddRange(result.ActivatedCoupons, coupons);
			ProcessChequeComment(loyaltyInfo.ChequeComment, result);
			// Manual conditions are collected from every binding in the context, not only the
			// satisfied ones, so campaigns whose conditions failed can still show them.
			var manualConditionInfos = GetManualConditions(context);

			// маркетинговые кампании
			var marketingCampaigns = GetDiscountMarketingCampaigns(
				context,
				operations.OfType<IMarketingCampaignOperation>(),
				manualConditionInfos);

			// Campaigns are keyed by id, so each campaign appears once, however many operations it
			// produced.
			result.DiscountMarketingCampaigns.AddRange(marketingCampaigns.Values);

			if (marketingCampaigns.Count > 0)
			{
				// IfDebug and IfInfo are null-checked, so these messages are only built when those
				// loggers are present.
				context.IfDebug?.Debug(marketingCampaigns.Values.Select(dmc => dmc.Name).Join("DiscountMarketingCampaigns: ", ", "));
			}

			// log results
			context.IfInfo?.Info(GetLoyaltyResultLogMessage(context, operations, manualConditionInfos));
			// check combo sources validation
			context.CheckComboSources();

			if (context.IsLoyaltyTraceEnabled)
			{
				try
				{
					// The trace is built from the binding check result of the final pass and the
					// same operation list placed in the result.
					result.LoyaltyTrace = new LoyaltyTraceBuilder(context, loyaltyInfo.CheckBindingsResult, operations).Build().LoyaltyTrace;
				}
				catch (Exception ex)
				{
					// A failure while building the trace is written to both logs and swallowed, so
					// the loyalty result is still returned, only without LoyaltyTrace.
					context.Log.Error("Problem with loyalty trace", ex);
					context.LoyaltyTraceLog.Error("Problem with loyalty trace", ex);
				}
			}

			return (result, context);
		}

		/// <summary>
		/// Builds one multi-line log entry. The header line holds the request ids, the order, the
		/// guest (blank when there is no guest) and the certificate if present. Then come the
		/// operations joined by CRLF and the manual condition captions, each list replaced by a
		/// placeholder when empty, and a closing period.
		/// </summary>
		private static string GetLoyaltyResultLogMessage(
			[NotNull] IOrderActionContext context,
			[NotNull] IList<BaseOperation> operations,
			[NotNull] IList<ManualConditionInfo> manualConditionInfos)
		{
			var sb = new StringBuilder()
				.Append("Loyalty result for XUniqueId: ")
				.Append(ThroughXUniqueId.XUniqueId)
				.Append(" correlationId: ")
				.Append(ThroughCorrelationId.CorrelationIdString)
				.Append(", order ")
				.Append(context.Order.IdString)
				.Append(", guest ").Append(context.Guest?.Id.ToString());
			// The certificate part is appended only when the context holds a certificate, so
			// orders without one keep a shorter header.
			if (context.Certificate != null)
			{
				sb.Append(", certificate ").Append(context.Certificate.Id.ToString());
			}
			sb.AppendLine(":");

			if (operations.Count > 0)
			{
				// Each operation renders itself through AppendToStringBuilder, one per line.
				sb.Join(
					"\r\n",
					operations,
					(builder, op) => builder.AppendToStringBuilder(op));
			}
			else
			{
				sb.Append("<no operations>");
			}
			sb.AppendLine();

			if (manualConditionInfos.Count > 0)
			{
				sb.Join(
					"\r\n",
					manualConditionInfos,
					(builder, mci) => builder.Append("Manual condition '", mci.Name, "'"));
			}
			else
			{
				sb.Append("<no manual conditions>");
			}
			sb.Append(".");
			return sb.ToString();
		}

		/// <summary>
		/// Creates dictionary of marketing campaigns with discount or manual condition operations, binds action's operations and manual conditions to campaigns.
		/// </summary>
		[Pure]
		[NotNull]
		private static Dictionary<Guid, DiscountMarketingCampaign> GetDiscountMarketingCampaigns(
			[NotNull] OrderRelatedLoyaltyEngineContext context,
			[NotNull] IEnumerable<IMarketingCampaignOperation> operations,
			[NotNull] IList<ManualConditionInfo> manualConditionInfos)
		{
			// The first operation seen for a campaign fixes that campaign's name and bill comment;
			// later operations of the same campaign are only added to it.
			if (operations == null) throw new ArgumentNullException(nameof(operations));
			if (manualConditionInfos == null) throw new ArgumentNullException(nameof(manualConditionInfos));

			var dict = new Dictionary<Guid, DiscountMarketingCampaign>();

			// Operations
			foreach (var operation in operations)
			{
				// GetOrAdd calls the factory only for a campaign id not yet in the dictionary.
				var dmc = dict.GetOrAdd(
					operation.MarketingCampaignId,
					_ => new DiscountMarketingCampaign(
						operation.MarketingCampaignId,
						context.GetMarketingCampaignName(operation.MarketingCampaignId),
						operation.BillComment));
				// Only discount operations count toward TotalDiscount. For example, discounts of
				// 50 and 30 plus one non-discount operation in one campaign give TotalDiscount 80
				// with three operations listed.
				if (operation is AbstractBaseDiscountOperation discountOperation)
				{
					dmc.TotalDiscount += discountOperation.DiscountSum;
				}
				dmc.Operations.Add(operation);
			}

			// Manual conditions
			foreach (var manualCondition in manualConditionInfos)
			{
				// A campaign already added from operations keeps its name and bill comment. A
				// campaign known only through a manual condition takes the condition's short
				// campaign name and no bill comment.
				dict.GetOrAdd(
					manualCondition.MarketingCampaignId,
					_ => new DiscountMarketingCampaign(
						manualCondition.MarketingCampaignId,
						manualCondition.MarketingCampaignNameShort,
						billComment: null))
					.ManualConditions.Add(manualCondition);
			}

			return dict;
		}

		/// <summary>
		/// Checks all campaigns for the order to match their conditions.
		/// </summary>
		[NotNull]
		public CheckBindingsResult<IOrderRelatedAction, IOrderRelatedCondition> CheckActionsConditionsBindings([NotNull]OrderRelatedLoyaltyEngineContext context)
		{
			// Campaigns are checked one group at a time. Groups are ordered by their highest
			// MaxConditionsPriority, lowest first, with ties broken by campaign name, so the order
			// of the logs and of the processed campaigns is stable.
			var result = new CheckBindingsResult<IOrderRelatedAction, IOrderRelatedCondition>();

			var actionsConditionBindingGroup = context
				.Bindings
				.GroupBy(
					b => b.CampaignInfo)
				.OrderBy(
					g => g.Max(b => b.MaxConditionsPriority))
				.ThenBy(
					g => g.Key.Name);

			foreach (var mcGroup in actionsConditionBindingGroup)
			{
				var mcBindings = GetMarketingCampaignActionConditionBindings(context, mcGroup).ToArray();

				// logging binding results
				LogActionConditionBindingsInfo(context, mcGroup, mcBindings);

				// This count is taken before the campaign's bindings are added, so the check below
				// can tell whether this campaign added at least one satisfied binding.
				var satisfiedBindingsCount = result.SatisfiedBindings.Count;
				foreach (var mcBinding in mcBindings)
				{
					// Every checked binding lands in exactly one of the two dictionaries, keyed by
					// its Id.
					if (mcBinding.IsSatisfied)
					{
						result.SatisfiedBindings.Add(mcBinding.Id, mcBinding);
					}
					else
					{
						result.NotSatisfiedBindings.Add(mcBinding.Id, mcBinding);
					}
				}

				// Every campaign reached is recorded as processed, even when none of its bindings
				// were satisfied.
				context.ProcessedMarketingCampaigns.Add(mcGroup.Key);

				//если у кампании просчитались связи - то кампания явно участвовала в просчетах
				if (result.SatisfiedBindings.Count > satisfiedBindingsCount)
				{
					// A campaign counts as worked only when at least one of its bindings was
					// satisfied in this loop.
					context.WorkedMarketingCampaigns.Add(mcGroup.Key);
				}
			}

			// Runs after all campaigns are checked, because it compares all bindings with the full
			// set of satisfied ones.
			LogSkippedPaymentActions(context, result.SatisfiedBindings);

			return result;
		}

		/// <summary>
		/// Расчет пороговой суммы, на которую разрешен минусовой баланс клиента.
		/// </summary>
		public decimal? CalculateOverdraftLimit(
			[NotNull] OrderRelatedLoyaltyEngineContext context,
			[NotNull] IEnumerable<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> overdraftBindings)
		{
			// Only the given overdraft bindings are checked, not all bindings of the context.
			var mcBindings = GetMarketingCampaignActionConditionBindings(context, overdraftBindings).ToList();
			context.IfInfo?.Info("OverdraftResultBindings for payment limit: " + mcBindings.AsString());

			var operations = new OrderRelatedActionManager(mcBindings.Where(b => b.IsSatisfied)).GetOperations(context)
				.OfType<EnableOverdraftOperation>()
				.ToArray();

			if (operations.Length == 0)
			{
				// Zero means no satisfied binding produced an EnableOverdraftOperation. Null,
				// returned below, is a different outcome.
				return 0;
			}

			// A single operation without a Sum makes the whole result null. Otherwise the sums add
			// up: for example, 100 and 50 give 150, while 100 and null give null.
			return operations.Any(o => !o.Sum.HasValue)
				? (decimal?) null
				: operations.Sum(o => o.Sum);
		}

		[NotNull]
		protected override IConditionCheckResult CheckCondition(
			[NotNull] IOrderRelatedCondition condition,
			[NotNull] OrderRelatedLoyaltyEngineContext context,
			[NotNull] MarketingCampaignInfo campaignInfo)
		{
			// In a split bill, conditions that do not support it are failed at once, without
			// running or timing the check.
			if (context.IsSplitBill && !condition.SupportsSplitBill)
			{
				return ConditionCheckResult.NotSatisfied.SplitBill;
			}

			var logSlowOperationAction = ConditionDescriptionFunc(condition);
			// The check runs inside LogSlowOperation with the 300 ms threshold; the description is
			// handed over as a delegate, not as a string.
			return context.Log.LogSlowOperation(() => condition.Check(context, campaignInfo), logSlowOperationAction, LogSlowConditionTimeSpan);
		}

		private static Func<string> ConditionDescriptionFunc(IOrderRelatedCondition condition)
		{
			return () => $"Condition: {condition}";
		}

		private static void LogActionConditionBindingsInfo(
			OrderRelatedLoyaltyEngineContext context,
			IGrouping<MarketingCampaignInfo, ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> mc,
			CheckedActionConditionsBinding<IOrderRelatedAction, IOrderRelatedCondition>[] mcBindings)
		{
			// Returns before building the string when IfInfo is absent, although the message
			// itself is written through context.Log.Info.
			if (context.IfInfo == null)
			{
				return;
			}

			// Produces one line per campaign, for example "Campaign Name: binding1, --- binding2".
			var sb = new StringBuilder("Campaign ")
				.Append(mc.Key.Name).Append(": ")
				.Join(", --- ", mcBindings);
			context.Log.Info(sb.ToString());
		}

		private static void LogSkippedPaymentActions(
			[NotNull] OrderRelatedLoyaltyEngineContext context,
			[NotNull] IDictionary<Guid, CheckedActionConditionsBinding<IOrderRelatedAction, IOrderRelatedCondition>> satisfiedBindings)
		{
			if (context.IfDebug == null)
			{
				return;
			}

			const string message = "All PaymentAction were skipped for campaigns ";

			// Logs only when some binding in the context has a PaymentAction or
			// CertificatePaymentAction but no satisfied binding has either, that is, when every
			// payment action dropped out.
			if (context.Bindings.Any(bind => bind.Actions.Any(a => a is PaymentAction || a is CertificatePaymentAction)) &&
				!satisfiedBindings.Any(cbind => cbind.Value.Actions.Any(a => a is PaymentAction || a is CertificatePaymentAction)))
			{
				var sb = new StringBuilder(message);

				// Bindings are reduced to distinct (name, id, hold id) triples, so a campaign with
				// several bindings is listed once and printed as "Name (id(holdId))".
				var allBindings = context
					.Bindings
					.Select(bind => (name: bind.CampaignInfo.Name, id: bind.CampaignInfo.Id, holdCampaignId: bind.CampaignInfo.HoldCampaignId))
					.Distinct();

				sb.Join(",", allBindings, (builder, bind) =>
					builder.Append(bind.name).Append(" (").Append(bind.id.ToString()).Append("(").Append(bind.holdCampaignId.ToString()).Append("))"));

				sb.Append(". CampaignsAvailableForPayment ");
				// A null list makes the comparison false, so a null list and an empty one both
				// print <empty>.
				if (context.CampaignsAvailableForPayment?.Count > 0)
				{
					sb.Join(",", context.CampaignsAvailableForPayment);
				}
				else
				{
					sb.Append("<empty>");
				}
				sb.Append(".");

				context.Log.Debug(sb.ToString());
			}
		}

		private (CheckConditionsAndGetOperationsResult<IOrderRelatedAction, IOrderRelatedCondition>, OrderRelatedLoyaltyEngineContext) CalculateLoyalty(
				Func<OrderRelatedLoyaltyEngineContext> getContext,
				[NotNull] Action<IGrouping<Guid?, AbstractBaseDiscountOperation>> editOrderItemSumWithDiscountOperation)
		{
			// This first call builds the context for the first pass; a null context throws
			// ArgumentNullException named "context".
			OrderRelatedLoyaltyEngineContext context = getContext();
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			var loyaltyInfo = context.Log.LogSlowOperation(
				() => GetLoyaltyCalculationResults(context),
				() => "GetLoyaltyCalculationResults",
				LogSlowCalculationTimeSpan);

			// The second pass only happens when the first pass produced product discounts; without
			// them the first result is final.
			if (loyaltyInfo.Operations.OfType<AbstractProductDiscountOperation>().Any()) // если есть скидки на продукты, то перезапускаем движок с новыми суммами продуктов
			{
				// Discount totals are summed per OrderItemId before the callback runs, for use
				// when the new context's items are adjusted.
				var totalDiscountByItems = loyaltyInfo.Operations.OfType<AbstractProductDiscountOperation>()
					.GroupBy(i => i.OrderItemId)
					.ToDictionary(g => g.Key, g => g.Sum(i => i.DiscountSum));
				// редактирование суммы для заказанных блюд
				foreach (var discound in loyaltyInfo.Operations.OfType<AbstractProductDiscountOperation>().GroupBy(i => i.OrderItemId))
				{
					// The caller's callback receives one group per OrderItemId holding all product
					// discount operations for that item.
					editOrderItemSumWithDiscountOperation(discound);
				}

				// пересчет суммы продуктов, доставшихся после скидки
				context = getContext();
				// The items of the newly fetched context are grouped by SourceItemId and matched
				// against the OrderItemId keys of the first pass's discounts.
				foreach (var grouping in context.OrderItems.GroupBy(i => i.SourceItemId))
				{
					// Items whose source received no product discount keep their
					// SumAfterAppliedDiscounts unchanged.
					if (!totalDiscountByItems.TryGetValue(grouping.Key, out var totalDiscountSum))
					{
						continue;
					}

					var totalSumForDiscounts = grouping.Sum(i => i.SumForDiscounts);
					foreach (var item in grouping)
					{
						// The discount is split in proportion to SumForDiscounts. For example, 30
						// over items of 100 and 200 gives 10 and 20, so the sums after discount
						// are 90 and 180. When the group's total is 0, the discount is split
						// evenly by item count, so 30 over three items gives 10 each.
						var discountForItem = totalSumForDiscounts > 0 ? totalDiscountSum * item.SumForDiscounts / totalSumForDiscounts : totalDiscountSum / grouping.Count();
						item.SumAfterAppliedDiscounts = item.SumForDiscounts - discountForItem;
					}
				}

				// The second pass replaces the first pass's results completely. It runs only once,
				// even if it produces new product discounts.
				loyaltyInfo = context.Log.LogSlowOperation(
					() => GetLoyaltyCalculationResults(context),
					() => "GetLoyaltyCalculationResults",
					LogSlowCalculationTimeSpan);
			}
			// The cheque comment is built only from the final pass's satisfied bindings and
			// operations.
			var chequeComment = context.Log.LogSlowOperation(
				() => GetChequeComment(context, loyaltyInfo.Bindings, loyaltyInfo.Operations),
				() => "GetChequeComment",
				LogSlowCalculationTimeSpan);
			// Returns the context of the final pass, which is the re-fetched one when a second
			// pass ran.
			return (new CheckConditionsAndGetOperationsResult<IOrderRelatedAction, IOrderRelatedCondition>(loyaltyInfo.CheckBindingsResult, loyaltyInfo.Operations, chequeComment), context);
		}

		private (
			CheckBindingsResult<IOrderRelatedAction, IOrderRelatedCondition> CheckBindingsResult,
			ICollection<CheckedActionConditionsBinding<IOrderRelatedAction, IOrderRelatedCondition>> Bindings,
			List<BaseOperation> Operations)
			GetLoyaltyCalculationResults(
				[NotNull] OrderRelatedLoyaltyEngineContext context)
		{
			// проверка правил акций
			var checkBindingsResult = CheckActionsConditionsBindings(context);
			// до этого момента остались только удовлетворяющие условиям привязки действий
			var satisfiedBindings = checkBindingsResult.SatisfiedBindings.Values;
			// получаем события для выполнившихся привязок абстракции действий
			var operations = new OrderRelatedActionManager(satisfiedBindings).GetOperations(context);
			// Adds to the operations list in place, before order discounts are split, so any order
			// fixed-sum operations it adds are split as well.
			ProcessAdditionalOperations(context, operations, checkBindingsResult);
			// редактируем операции скидок
			var processededOperations = SplitOrderDiscountsBetweenItems(operations, context);
			// Bindings here means only the satisfied ones; the cheque comment is built from these.
			return (checkBindingsResult, satisfiedBindings, processededOperations);
		}

		private static void ProcessAdditionalOperations(
			OrderRelatedLoyaltyEngineContext context,
			List<BaseOperation> operations,
			CheckBindingsResult<IOrderRelatedAction, IOrderRelatedCondition> checkBindingsResult)
		{
			// проверка привязок действий и условий на выход из системы лояльности
			operations.AddRange(context.Bindings.SelectMany(b => b.Conditions.OfType<IOutOfEngineAction>().Select(c => c.GetOperation(context)).Where(o => o != null)));
			// получаем список невыполнившихся привязок абстракции действий
			foreach (var notSatisfiedBinding in checkBindingsResult.NotSatisfiedBindings)
			{
				// создаем объекты операций с купонами
				foreach (var coupon in notSatisfiedBinding.Value.AcceptedCoupons)
				{
					// Each coupon accepted by a binding that was not satisfied becomes an upsale
					// message saying the coupon will not be activated, tied to that binding's
					// campaign. Operations from out-of-engine conditions, added above, come from
					// all bindings, and those returning null are dropped.
					var upsaleOperation = new UpsaleOperation(
						string.Format(Resources.CouponWontBeActivated, coupon.Number),
						Array.Empty<string>(),
						Guid.Empty);

					upsaleOperation.UpdateMarketingCampaignInfo(notSatisfiedBinding.Value.CampaignInfo);

					operations.Add(upsaleOperation);
				}
			}
		}

		/// <summary>
		/// Return cheque comment generated by Razor templates.
		/// </summary>
		[CanBeNull]
		private static string GetChequeComment(
			[NotNull] OrderRelatedLoyaltyEngineContext context,
			[NotNull] ICollection<CheckedActionConditionsBinding<IOrderRelatedAction, IOrderRelatedCondition>> bindings,
			[NotNull] List<BaseOperation> operations)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));
			if (bindings == null) throw new ArgumentNullException(nameof(bindings));
			if (operations == null) throw new ArgumentNullException(nameof(operations));

			// In None mode no print service is called and the result has no cheque comment.
			if (context.ChequeGenerationMode == ChequeGenerationMode.None)
			{
				return null;
			}

			var sb = new StringBuilder();

			var chequeActions = bindings
				.SelectMany(b => b.Actions.OfType<IChequeAction>());

			foreach (var action in chequeActions)
			{
				// Each cheque action receives only the operations with its own ActionId.
				var filteredOperations = operations
					.Where(op => op.ActionId == action.Id)
					.ToList();

				string actionCheque;
				try
				{
					actionCheque = context.LoyaltyEnginePrintService.GetCheque(action, context, filteredOperations);
				}
				catch (PrintServiceNotImplementedException ex)
				{
					// Only a print service that is not implemented is logged and skipped here; any
					// other exception leaves this method.
					context.Log.Error("Failed to get check comment due to unimplemented Razor functionality.", ex);
					continue;
				}
				// Empty or whitespace-only cheques from an action are left out, so they add no
				// blank lines.
				if (!actionCheque.IsNullOrWhiteSpace())
				{
					sb.AppendLine(actionCheque);
				}
			}

			var chequeComment = sb.ToString();

			// If every part was empty, null is returned instead of whitespace, so
			// ProcessChequeComment sets no XML.
			return chequeComment.IsNullOrWhiteSpace() ? null : chequeComment;
		}

		private static IList<ManualConditionInfo> GetManualConditions(OrderRelatedLoyaltyEngineContext context)
		{
			var mcList = new List<ManualConditionInfo>();
			// Campaigns are ordered by the highest condition priority among their bindings, lowest
			// first; a binding with no conditions counts as priority 0.
			foreach (var campaign in context.Bindings
				.GroupBy(
					binding => binding.CampaignInfo,
					binding => binding,
					(mc, cBindings) => new {Campaign = mc, CampaignBindings = cBindings})
				.OrderBy(
					x => x.CampaignBindings.Max(binding => binding.Conditions.Count > 0
						? binding.Conditions.Max(c => c.Priority)
						: 0)))
			{
				// One info is made for each ManualCondition found in each binding, so a condition
				// present in two bindings appears twice. IsApplicableOnCashierScreen holds only
				// when exactly one displayable action exists across all bindings containing that
				// condition: two bindings with one such action each give 2, which is false.
				mcList.AddRange(campaign
					.CampaignBindings
					.Select(binding => binding.Conditions.OfType<ManualCondition>())
					.Select(mc => mc.ToArray())
					.Where(mc => mc.Length > 0)
					.SelectMany(mc => mc
						.Select(mci => new ManualConditionInfo
							{
								Id = mci.Id,
								Name = mci.Settings.CurrentSettings.Caption,
								IsActivated = context.GetManualConditionActivated(mci.Id),
								MarketingCampaignId = campaign.Campaign.Id,
								MarketingCampaignNameShort = campaign.Campaign.Name,
								IsDynamicDiscount = context
									.Bindings
									.Where(b => b.Conditions.Any(c => c.Id == mci.Id))
									.SelectMany(b => b.Actions.OfType<DynamicDiscountAction>())
									.Any(),
								IsApplicableOnCashierScreen = context
									.Bindings
									.Where(b => b.Conditions.Any(c => c.Id == mci.Id))
									.Sum(b => b.Actions.Count(a => a.CanDiscountActionBeDisplayOnCashierScreen())) == 1
							})));
			}
			return mcList;
		}

		private static void ProcessChequeComment(string chequeComment, LoyaltyResult result)
		{
			// A null or empty comment leaves PrintableCommentXml untouched.
			if (!string.IsNullOrEmpty(chequeComment))
			{
				result.PrintableCommentXml = ChequeHelper.ToXml(chequeComment);
			}
		}

		private static void ProcessPayFromWallet(
			IList<BaseOperation> operations,
			LoyaltyResult result)
		{
			// Payment-from-balance entries are added to BalanceOperations before the wallet refill
			// entries, each group in the order of the operations.
			var walletOperations = operations.OfType<CanPayFromBalanceOperation>().ToList();

			// Операции по заполнению корзин.
			var refillWalletOperations = operations.OfType<AddMoneyInWalletOperation>().ToList();

			foreach (var walletOperation in walletOperations)
			{
				// The balance info takes its amount from PaymentLimit.Sum; the full PaymentLimit
				// is passed as well.
				var balanceInfo = new PaymentFromBalanceInfo(
					PaymentBalanceInfoHelper.CreateBalanceInfo(walletOperation.BalanceSourceId, walletOperation.Wallet, walletOperation.PaymentLimit.Sum),
					walletOperation.AllowMinusBalance,
					walletOperation.PaymentLimit,
					walletOperation.MarketingCampaignId,
					walletOperation.IsOffline,
					walletOperation.NeedVerifyGuest,
					walletOperation.WalletNotificationType,
					walletOperation.SendCustomPush,
					walletOperation.PushTemplate,
					walletOperation.PushEndpointId,
					walletOperation.ExchangeRate);
				result.BalanceOperations.Add(balanceInfo);
			}

			foreach (var refillWalletOperation in refillWalletOperations)
			{
				// Each refill becomes a RefillWalletInfo carrying the campaign, the wallet and the
				// sum to add.
				var balanceSourceInfo = new UserWalletInfo(refillWalletOperation.Wallet);
				var refillWalletInfo = new RefillWalletInfo(refillWalletOperation.MarketingCampaignId, balanceSourceInfo, refillWalletOperation.Sum);
				result.BalanceOperations.Add(refillWalletInfo);
			}
		}

		private static List<BaseOperation> SplitOrderDiscountsBetweenItems(
			[NotNull] IList<BaseOperation> sourceOperations,
			[NotNull] OrderRelatedLoyaltyEngineContext context)
		{
			// The distribution base is the items not excluded from operations, keyed by
			// SourceItemId, with their SumForDiscounts and Amount added up per key.
			var items = FilterClaimedComboItems(context)
				.GroupBy(p => p.SourceItemId)
				.ToDictionary(
					g => g.Key,
					g => new { Sum = g.Sum(i => i.SumForDiscounts), Amount = g.Sum(i => i.Amount) });

			if (items.Count == 0)
			{
				// With no eligible items, order-level fixed-sum operations are dropped without
				// being converted. Except also removes duplicate operation references.
				return sourceOperations
					.Except(sourceOperations
						.OfType<OrderFixedSumChangeOperation>())
					.ToList();
			}

			var destinationOperations = new List<BaseOperation>();

			foreach (var discountOperation in sourceOperations.OfType<OrderFixedSumChangeOperation>())
			{
				// Throws only when nothing is left to discount and the discount is positive; a
				// zero discount passes.
				if (items.Sum(p => p.Value.Sum) == 0 && discountOperation.DiscountSum > 0)
				{
					throw new CommonInvalidOperationException("Can't split order discount by items. Items discount sum left can't be zero.");
				}

				// The helper receives the remaining sum per item along with the organization's
				// minimum denomination and decimal part length.
				var discountByItems = DiscountDistributionHelper.UniformDistributionOfDiscount(
					items.ToDictionary(pair => pair.Key, pair => pair.Value.Sum),
					discountOperation.DiscountSum,
					context.Organization.MinimumDenomination,
					context.Organization.DecimalPartLength);

				foreach (var itemDiscount in discountByItems)
				{
					// Each item's share becomes its own FixedSumDiscountOperation. It copies the
					// source operation's comment, campaign, guest, action and order ids, and uses
					// the item's total Amount.
					var itemDiscountOperation = new FixedSumDiscountOperation(
						itemDiscount.Key,
						itemDiscount.Value,
						items[itemDiscount.Key].Amount,
						discountOperation.Comment,
						discountOperation.MarketingCampaignId,
						context.Organization,
						discountOperation.GuestId,
						discountOperation.ActionId,
						discountOperation.OrderId)
					{
						MarketingCampaignId = discountOperation.MarketingCampaignId,
						MarketingCampaignName = discountOperation.MarketingCampaignName
					};

					destinationOperations.Add(itemDiscountOperation);
				}

				// Remaining sums are reduced by each item's share, so the next order discount is
				// spread over what is left. Every item key must be present in discountByItems, or
				// the lookup throws.
				items = items.ToDictionary(
					pair => pair.Key,
					pair => new { Sum = pair.Value.Sum - discountByItems[pair.Key], Amount = pair.Value.Amount });
			}

			// The per-item operations come first, then all other operations in their original
			// order, without the order-level ones.
			destinationOperations.AddRange(sourceOperations
				.Except(sourceOperations
					.OfType<OrderFixedSumChangeOperation>()));

			return destinationOperations;
		}

		[NotNull]
		private static IEnumerable<LoyaltyOrderItem> FilterClaimedComboItems([NotNull]OrderRelatedLoyaltyEngineContext context)
		{
			// Keeps the order items whose ExcludedFromOperations flag is not set.
			return context.OrderItems.Where(orderItem => !orderItem.ExcludedFromOperations);
		}
	}
}
