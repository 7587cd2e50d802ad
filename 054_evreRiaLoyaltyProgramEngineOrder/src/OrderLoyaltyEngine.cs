/*
 * Works out the loyalty result for an order. First it checks each campaign's action–condition
 * bindings, in campaign priority order, and turns the actions of satisfied bindings into
 * operations. To these it adds coupon notices and the operations of out-of-engine conditions.
 * Order-level fixed-sum changes are then split across order items, and the operations are grouped
 * per marketing campaign. Wallet operations become balance entries, and a loyalty trace is built
 * when enabled. The context is shared state throughout: binding checks record processed and worked
 * campaigns on it, and conditions and printing read from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brarovo.Framework.Attributes.JetBrains;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Cheque;
using jalneLio.Common;
using LoyaltyProgramEngine.Context;
using evreRia.LoyaltyProgramEngine.Orders.LoyaltyTrace;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Operations;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Placeholders;
using LoyaltyProgramEngine.Properties;
using LoyaltyProgramEngine.WalletOperations;

namespace evreRia.LoyaltyProgramEngine.Orders
{
	/// <summary>
	/// Stateless entry points. GetLoyaltyResult runs the full pipeline, while
	/// CalculateOverdraftLimit reuses only the binding check and operation generation for a
	/// separate set of bindings.
	/// </summary>
	public static class OrderLoyaltyEngine
	{
		public static global::LoyaltyProgramEngine.LoyaltyResult GetLoyaltyResult(OrderRelatedLoyaltyEngineContext context)
		{
			var result = new LoyaltyResult();
			var checkResult = CheckConditionsAndGetOperations(context);
			// The list is materialised so that coupon operations can be appended; the log message
			// and the trace below receive this unsplit list, not the per-item split that goes into
			// the result.
			var operations = checkResult.Operations.ToList();
			ProcessChequeComment(checkResult.ChequeComment, result);

			// Item1 holds coupons to activate, and Item2 holds informational operations for
			// coupons whose bindings failed; the latter join the operations before the split and
			// campaign grouping.
			var couponsWithOperations = GetActivatedCoupons(checkResult);
			result.ActivatedCoupons.AddRange(couponsWithOperations.Item1);
			operations.AddRange(couponsWithOperations.Item2);

			var manualConditions = GetManualConditions(context);

			// Must run before campaign grouping and wallet processing, so that those steps and the
			// result see per-item FixedSumDiscountOperation entries instead of order-level
			// fixed-sum changes.
			var processedOperations = SplitOrderDiscountsBetweenItems(operations, context).ToList();

			// Manual conditions are passed in so that a campaign with no operations still gets an
			// entry carrying its manual conditions.
			var dmCampaignsByOperationsDict = GetDiscountMarketingCampaigns(context, processedOperations.OfType<IMarketingCampaignOperation>(), manualConditions);

			ProcessPayFromWallet(processedOperations, result);

			result.Operations.AddRange(processedOperations);
			result.DiscountMarketingCampaigns.AddRange(dmCampaignsByOperationsDict.Values);
			if (dmCampaignsByOperationsDict.Any())
				context.IfDebug?.DebugFormat("DiscountMarketingCampaigns: {0}", string.Join(", ", dmCampaignsByOperationsDict.Values.Select(dmc => dmc.Name)));
			context.IfInfo?.Info(GetLoyaltyResultLogMessage(context, operations, manualConditions));

			context.CheckComboSources();

			// Trace failures are caught and logged to both logs, so a broken trace never changes
			// the returned result.
			if (context.IsLoyaltyTraceEnabled)
			{
				try
				{
					var trace = new LoyaltyTraceBuilder(context, checkResult.CheckBindingsResult, operations);
					result.LoyaltyTrace = trace.Build().LoyaltyTrace;
				}
				catch (Exception ex)
				{
					// There's no critical need to crash the entire Integration Engine if the trace can't be built
					context.Log.Error("Problem with loyalty trace", ex);
					context.LoyaltyTraceLog.Error("Problem with loyalty trace", ex);
				}
			}

			return result;
		}

		/// <summary>
		/// Only coupons from satisfied bindings are activated. Each coupon of a failed binding
		/// yields one UpsaleOperation with an empty id and that binding's campaign info, so that
		/// campaign still shows up in grouping and logs.
		/// </summary>
		private static ValueTuple<List<Coupon>, List<BaseOperation>> GetActivatedCoupons(CheckConditionsAndGetOperationsResult<IOrderRelatedAction, IOrderRelatedCondition> checkResult)
		{
			// Coupons with satisfied conditions should be activated
			List<Coupon> acceptedCoupons = checkResult.CheckBindingsResult.SatisfiedBindings.SelectMany(x => x.Value.AcceptedCoupons).ToList();
			// Others should not, but operations for 'mistakenly' issued coupons should still be created
			// This is to provide proper reports for marketing campaigns
			var notAcceptedCouponsOperations = new List<BaseOperation>();
			foreach (var bindingToFail in checkResult.CheckBindingsResult.NotSatisfiedBindings)
			{
				foreach (var coupon in bindingToFail.Value.AcceptedCoupons)
				{
					var op = new UpsaleOperation(
						string.Format(Resources.CouponWontBeActivated, coupon.Number),
						Enumerable.Empty<string>(),
						Guid.Empty);
					op.UpdateMarketingCampaignInfo(bindingToFail.Value.CampaignInfo);
					notAcceptedCouponsOperations.Add(op);
				}
			}

			return new ValueTuple<List<Coupon>, List<BaseOperation>>(acceptedCoupons, notAcceptedCouponsOperations);
		}

		/// <summary>
		/// Builds a single info line with the request identifiers, order, guest and optional
		/// certificate, followed by one line per operation and one per manual condition name, using
		/// placeholders when either list is empty.
		/// </summary>
		private static string GetLoyaltyResultLogMessage(
			IOrderActionContext context,
			IList<BaseOperation> operations,
			IList<ManualConditionInfo> manualConditionInfos)
		{
			return $"Loyalty result for XUniqueId: {ThroughXUniqueId.XUniqueId} correlationId: {ThroughCorrelationId.CorrelationId}, " +
			$"order {context.Order?.Id}, " +
			$"guest {context.Guest?.Id}" +
			$"{(context.Certificate == null ? "" : $", certificate {context.Certificate.Id}")}:\r\n" +
			(operations.Count > 0 ? string.Join("\r\n", operations.Select(op => op.ToString())) : "<no operations>") + "\r\n" +
			(manualConditionInfos.Count > 0 ? string.Join("\r\n", manualConditionInfos.Select(mci => mci.Name)) : "<no manual conditions>") + ".";
		}

		/// <summary>
		/// Groups operations by MarketingCampaignId into one DiscountMarketingCampaign per
		/// campaign; manual conditions are then attached to existing entries or create new ones.
		/// </summary>
		private static Dictionary<Guid, DiscountMarketingCampaign> GetDiscountMarketingCampaigns([NotNull] OrderRelatedLoyaltyEngineContext context, [NotNull] IEnumerable<IMarketingCampaignOperation> operations, [NotNull] IList<ManualConditionInfo> manualConditionInfos)
		{
			if (operations == null)
				throw new ArgumentNullException("operations");
			if (manualConditionInfos == null)
				throw new ArgumentNullException("manualConditionInfos");

			Dictionary<Guid, DiscountMarketingCampaign> dmCampaignsByOperationsDict = new Dictionary<Guid, DiscountMarketingCampaign>();
			foreach (var operation in operations)
			{
				// The first operation seen for a campaign fixes the entry's name (read from the
				// context) and its bill comment; later operations of the same campaign do not
				// change them.
				var dmCampaign = dmCampaignsByOperationsDict.GetOrAdd(operation.MarketingCampaignId, _ => new DiscountMarketingCampaign(operation.MarketingCampaignId, context.GetMarketingCampaignName(operation.MarketingCampaignId), operation.BillComment));
				var discountOperation = operation as AbstractBaseDiscountOperation;
				if (discountOperation != null)
				{
					// Only discount operations add to TotalDiscount; for example, two discounts of
					// 50 and 30 in one campaign give 80, and other operation types are listed
					// without adding to it.
					dmCampaign.TotalDiscount += discountOperation.DiscountSum;
				}
				dmCampaign.Operations.Add(operation);
			}
			// Entries created here have a null bill comment and no operations, only manual
			// conditions.
			foreach (ManualConditionInfo manualCondition in manualConditionInfos)
			{
				dmCampaignsByOperationsDict.GetOrAdd(
					manualCondition.MarketingCampaignId,
					_ => new DiscountMarketingCampaign(
						manualCondition.MarketingCampaignId,
						manualCondition.MarketingCampaignNameShort,
						null))
					.ManualConditions.Add(manualCondition);
			}
			return dmCampaignsByOperationsDict;
		}

		/// <summary>
		/// Campaigns are processed in ascending order of their highest MaxConditionsPriority, with
		/// ties broken by campaign name. Every campaign is recorded as processed, and it is
		/// recorded as worked only when at least one of its bindings is satisfied.
		/// </summary>
		public static CheckBindingsResult<IOrderRelatedAction, IOrderRelatedCondition> CheckActionsConditionsBindings(OrderRelatedLoyaltyEngineContext context)
		{
			var result = new CheckBindingsResult<IOrderRelatedAction, IOrderRelatedCondition>();
			foreach (var campaign in context.Bindings.GroupBy(b => b.CampaignInfo).OrderBy(g => g.Max(b => b.MaxConditionsPriority)).ThenBy(g => g.Key.Name))
			{
				CheckedActionConditionsBinding<IOrderRelatedAction, IOrderRelatedCondition>[] bindingActionsConditionsChecks =
					GetMarketingCampaignActionConditionBindings(context, campaign).ToArray();

				context.IfInfo?.Info(bindingActionsConditionsChecks.AsString());

				// A binding whose conditions are all satisfied fires; because All is true on an
				// empty set, a binding with no conditions always fires. ToDictionary throws if two
				// bindings in one campaign share an Id.
				var bindingsToFire = bindingActionsConditionsChecks
				.Where(b => b.CheckResults.All(c => c.Value.IsSatisfied))
				.ToDictionary(b => b.Id, b => b);

				context.ProcessedMarketingCampaigns.Add(campaign.Key);
				if (bindingsToFire.Any())
				{
					context.WorkedMarketingCampaigns.Add(campaign.Key);
					result.SatisfiedBindings.AddRange(bindingsToFire);
				}

				// Every checked binding of this campaign that is not already among the satisfied
				// ones, keyed by Id, is kept as not satisfied; GetActivatedCoupons reads these.
				var bindingsNotToFire = bindingActionsConditionsChecks
					.Where(b => !result.SatisfiedBindings.ContainsKey(b.Id))
					.ToDictionary(b => b.Id, b => b);
				result.NotSatisfiedBindings.AddRange(bindingsNotToFire);
			}

			//Если есть акции по списанию денег, но ни одно условие в кампаниях с выбранными акциями не выполнилось,
			//то необходимо логировать этот момент - вероятнее всего, в бонусных условиях допущена ошибка
			//(например, вместо флага "Сгорание баллов" вставлен флаг "Начисление баллов")
			if (context.Bindings.Any(bind => bind.Actions.Any(a => a is PaymentAction || a is CertificatePaymentAction)))
			{
				// Checked bindings keep only the actions that NeedApplyAction allowed, so a
				// payment action filtered out there also counts as skipped for this debug message.
				if (!result.SatisfiedBindings.Any(cbind => cbind.Value.Actions.Any(a => a is PaymentAction || a is CertificatePaymentAction)))
				{
					context.IfDebug?.DebugFormat(
						"All PaymentAction were skipped for campaigns {0}. CampaignsAvailableForPayment {1}.",
						string.Join(",", context.Bindings.Select(bind => $"{bind.CampaignInfo.Name} ({bind.CampaignInfo.Id} ({bind.CampaignInfo.HoldCampaignId}))").Distinct()),
						context.CampaignsAvailableForPayment?.Any() == true
							? string.Join(",", context.CampaignsAvailableForPayment)
							: "<empty>");
				}
			}
			return result;
		}

		/// <summary>
		/// Проверяет бонусные условия на выполнение и выбирает привязки, которые могут быть обработаны далее.
		/// ВАЖНО: После привязки с флагом остановки, все условия которой выполнены, следующие привязки не проверяются.
		/// </summary>
		/// <param name="context">контекст операции по начислению БП</param>
		/// <param name="bindings">привязки условий и действий, сгруппированные по кампании</param>
		/// <returns>Список проверенных привязок с результатами проверки условий</returns>
		public static IEnumerable<CheckedActionConditionsBinding<IOrderRelatedAction, IOrderRelatedCondition>> GetMarketingCampaignActionConditionBindings(
			OrderRelatedLoyaltyEngineContext context,
			IEnumerable<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> bindings)
		{
			// Bindings are checked in order and the walk stops after the first binding that has
			// StopFurtherExecution set and all its conditions satisfied; that binding is kept and
			// later ones are dropped. Actions are kept unless NeedApplyAction returns false, so a
			// null context keeps them all.
			return bindings.Select(b => new
			{
				Binding = b,
				ConditionResults = b.Conditions.Select(c => new
				{
					Condition = c,
					Result = CheckCondition(c, context, b.CampaignInfo)
				}),
			})
			.TakeWhileInclusive(b => !(b.Binding.StopFurtherExecution && b.ConditionResults.All(cr => cr.Result.IsSatisfied)))
			.Select(b => new CheckedActionConditionsBinding<IOrderRelatedAction, IOrderRelatedCondition>(
				b.Binding.Id,
				b.Binding.CampaignInfo,
				b.Binding.Actions.Where(a => context?.NeedApplyAction(b.Binding.CampaignInfo, a) != false).ToList(),
				GetConditionMultiplier(b.ConditionResults.Select(c => c.Result)),
				b.ConditionResults.ToDictionary(cr => cr.Condition, cr => cr.Result)))
			.ToList();
		}

		/// <summary>
		/// Returns 0 when no satisfied binding produces an EnableOverdraftOperation, and null when
		/// any such operation has no Sum. Otherwise it returns the total; for example, 100 and 50
		/// give 150.
		/// </summary>
		public static decimal? CalculateOverdraftLimit(
			OrderRelatedLoyaltyEngineContext context,
			IEnumerable<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> overdraftBindings)
		{
			var results = GetMarketingCampaignActionConditionBindings(context, overdraftBindings).ToList();

			context.IfInfo?.Info("OverdraftResultBindings for payment limit: " + results.AsString());

			var operations = new OrderRelatedActionManager(results
				.Where(b => b.CheckResults.All(cr => cr.Value.IsSatisfied)))
				.GetOperations(context)
				.OfType<EnableOverdraftOperation>()
				.ToArray();
			if (!operations.Any())
				return 0;

			return operations.Any(o => !o.Sum.HasValue)
				? (decimal?)null
				: operations.Sum(o => o.Sum);
		}

		/// <summary>
		/// Each condition check runs through LogSlowOperation with a 300 ms threshold. The
		/// description is passed as a delegate, so its text is only built when the helper calls it.
		/// </summary>
		private static IConditionCheckResult CheckCondition(
			IOrderRelatedCondition condition,
			OrderRelatedLoyaltyEngineContext context,
			MarketingCampaignInfo campaignInfo)
		{
			return context.Log.LogSlowOperation(
				() => condition.Check(context, campaignInfo),
				ConditionDescriptionFunc(condition),
				LogSlowConditionTimeSpan);
		}

		private static readonly TimeSpan LogSlowConditionTimeSpan = TimeSpan.FromMilliseconds(300);

		private static Func<string> ConditionDescriptionFunc(IOrderRelatedCondition condition)
		{
			return () => $"Condition: {condition}";
		}

		/// <summary>
		/// Returns the binding check result together with the operations of satisfied bindings and
		/// the cheque comment.
		/// </summary>
		private static CheckConditionsAndGetOperationsResult<IOrderRelatedAction, IOrderRelatedCondition> CheckConditionsAndGetOperations(OrderRelatedLoyaltyEngineContext context)
		{
			var checkBindingsResult = CheckActionsConditionsBindings(context);
			var workableConditions = checkBindingsResult.SatisfiedBindings.Values;
			// OrderRelatedActionManager turns only the satisfied bindings into operations.
			var operations = new OrderRelatedActionManager(workableConditions).GetOperations(context).ToList();
			// The cheque comment is built before out-of-engine operations are added, so printing
			// never sees those operations.
			var chequeComment = GetChequeComment(context, workableConditions, operations);
			
			// Условия IOutOfEngineAction сами генерируют операции за пределами движка,
			// поэтому их операции собираются по всем привязкам, независимо от выполнения привязки.
			operations.AddRange(
				context
				.Bindings
				.SelectMany(b =>
					b
					.Conditions
					.OfType<global::LoyaltyProgramEngine.Context.Condition.IOutOfEngineAction>()
					.Select(c => c.GetOperation(context))
					.Where(o => o != null)));

			// Out-of-engine operations come from every binding in the context, including bindings
			// that a stop flag kept from being checked, and null results are dropped.
			return new CheckConditionsAndGetOperationsResult<IOrderRelatedAction, IOrderRelatedCondition>(
				checkBindingsResult,
				operations,
				chequeComment);
		}

		/// <summary>
		/// Returns null when cheque generation is off or when every printed text is blank.
		/// Otherwise it returns the non-blank texts of all cheque actions in the given bindings,
		/// one per line.
		/// </summary>
		private static string GetChequeComment(
			[NotNull] OrderRelatedLoyaltyEngineContext context,
			[NotNull] ICollection<CheckedActionConditionsBinding<IOrderRelatedAction, IOrderRelatedCondition>> bindings,
			[NotNull] List<BaseOperation> operations)
		{
			if (context == null)
				throw new ArgumentNullException("context");
			if (bindings == null)
				throw new ArgumentNullException("bindings");
			if (operations == null)
				throw new ArgumentNullException("operations");

			if (context.ChequeGenerationMode == ChequeGenerationMode.None)
			{
				return null;
			}

			var sb = new StringBuilder();
			// Each cheque action receives only the operations whose ActionId matches its own Id.
			foreach (var action in bindings.SelectMany(b => b.Actions.OfType<IChequeAction>()))
			{
				var actionOperations =
					operations.Where(op => op.ActionId == action.Id).ToList();
				string txt;
				// Only PrintServiceNotImplementedException is caught, and it skips that action;
				// any other exception from the print service propagates out of GetLoyaltyResult.
				try
				{
					txt = context.LoyaltyEnginePrintService.GetCheque(action, context, actionOperations);
				}
				catch (PrintServiceNotImplementedException ex)
				{
					// Случай когда есть действия IChequeAction не реализованные в оффллайн
					context.Log.Error("Failed to get check comment due to unimplemented Razor functionality.", ex);
					continue;
				}

				if (!txt.IsNullOrWhiteSpace())
				{
					sb.AppendLine(txt);
				}
			}
			string result = sb.ToString();
			return !result.IsNullOrWhiteSpace() ? result : null;
		}

		/// <summary>
		/// Collects every ManualCondition of every binding, including unsatisfied bindings. A
		/// condition shared by several bindings appears once per binding.
		/// </summary>
		private static IList<ManualConditionInfo> GetManualConditions(OrderRelatedLoyaltyEngineContext context)
		{
			// Build list of manual conditions with additional info
			var manualConditions = new List<ManualConditionInfo>();
			// Campaigns are ordered by the highest condition Priority, with 0 for bindings without
			// conditions. This key differs from the one CheckActionsConditionsBindings uses, and
			// ties keep first-appearance order because there is no name tiebreak.
			foreach (var campaign in context.Bindings.GroupBy(b => b.CampaignInfo).OrderBy(g => g.Max(b => b.Conditions.Any() ? b.Conditions.Max(c => c.Priority) : 0)))
			{
				// IsDynamicDiscount is true when any binding in the whole context that contains
				// this condition Id has a DynamicDiscountAction, not only bindings of the current
				// campaign.
				foreach (var manualConditionInfo in campaign
					.Select(binding => binding.Conditions.OfType<ManualCondition>())
					.Select(mcs => mcs.Select(mc => new ManualConditionInfo
					{
						Id = mc.Id,
						Name = mc.Settings.CurrentSettings.Caption,
						IsActivated = context.GetManualConditionActivated(mc.Id),
						MarketingCampaignId = campaign.Key.Id,
						MarketingCampaignNameShort = campaign.Key.Name,
						IsDynamicDiscount = context.Bindings
							.Where(b => b.Conditions.Select(c => c.Id).Contains(mc.Id))
							.SelectMany(b => b.Actions.OfType<DynamicDiscountAction>()).Any(),
					}))
					.SelectMany(mcs => mcs))
				{
					manualConditions.Add(manualConditionInfo);
				}
			}
			return manualConditions;
		}

		/// <summary>
		/// A null or empty comment leaves PrintableCommentXml untouched.
		/// </summary>
		private static void ProcessChequeComment(string chequeComment, LoyaltyResult result)
		{
			if (!string.IsNullOrEmpty(chequeComment))
			{
				result.PrintableCommentXml = ChequeHelper.ToXml(chequeComment);
			}
		}

		/// <summary>
		/// Adds balance entries derived from the operations; the operations themselves still stay
		/// in the result's operation list. All payment entries are added before all refill entries.
		/// </summary>
		private static void ProcessPayFromWallet(IList<BaseOperation> operations, LoyaltyResult result)
		{
			var canPayFromBalanceOperations = operations.OfType<CanPayFromBalanceOperation>().ToList();
			var paymentFromWalletOperations = operations.OfType<AddMoneyInWalletOperation>().ToList();
			// The balance info is created with the payment limit's Sum, while the full
			// PaymentLimit is also passed separately.
			foreach (var op in canPayFromBalanceOperations)
			{
				var walletPaymentInfo = new PaymentFromBalanceInfo(
					PaymentBalanceInfoHelper.CreateBalanceInfo(op.BalanceSourceId, op.Wallet, op.PaymentLimit.Sum),
					op.AllowMinusBalance,
					op.PaymentLimit,
					op.MarketingCampaignId,
					op.IsOffline,
					op.NeedVerifyGuest,
					op.SendCustomSms,
					op.SendCustomPush,
					op.PushEndpointId,
					op.ExchangeRate);

				result.BalanceOperations.Add(walletPaymentInfo);
			}

			// Each AddMoneyInWalletOperation becomes a refill of op.Sum into its wallet for the
			// operation's campaign.
			foreach (var op in paymentFromWalletOperations)
			{
				var balanceInfo = new UserWalletInfo(op.Wallet);
				var walletRefillInfo = new RefillWalletInfo(op.MarketingCampaignId, balanceInfo, op.Sum, op.SendCustomSms);
				result.BalanceOperations.Add(walletRefillInfo);
			}
		}

		/// <summary>
		/// The smallest reported activation count wins; for example, counts 3 and 2 give 2.
		/// Conditions without a count are ignored, and with none at all the multiplier is 1.
		/// </summary>
		private static int GetConditionMultiplier(IEnumerable<IConditionCheckResult> conditions)
		{
			return conditions
				.Where(c => c.ActivationsCount != null)
				.Select(c => c.ActivationsCount.Value)
				.DefaultIfEmpty(1)
				.Min();
		}

		/// <summary>
		/// Операции для распределения скидок по всему заказу по позициям. Расчет скидки с учетом разбиения скидок по позициям.
		/// </summary>
		/// <remarks>
		/// Нам нужно сделать из операций:
		///		FixedDiscount заказа sum = 300р qnt = 1 (Комментарий)
		///	
		///	В
		///		FixedDiscount item1 sum = 200р qnt = 1 (Комментарий)
		///		FixedDiscount item2 sum = 100р qnt = 1 (Комментарий)
		/// Все операции, которые не FixedDiscount заказа - оставляются без изменения
		/// Операции FixedDiscount заказа будут распределены по позициям пропорционально их сумме, а qnt позиций не изменится.
		/// </remarks>
		private static IList<BaseOperation> SplitOrderDiscountsBetweenItems(IList<BaseOperation> sourceOperations, OrderRelatedLoyaltyEngineContext context)
		{
			// Split results come first in the list, followed by every operation that is not an
			// OrderFixedSumChangeOperation.
			var resultOperations = new List<BaseOperation>();
			// Order items sharing a SourceItemId are merged into one entry: their Amounts and
			// SumForDiscounts values are summed, and the entry serves as both the split target and
			// the quantity for the new operations.
			var orderEntriesWithSum = context.OrderItems.GroupBy(p => p.SourceItemId).ToDictionary(g => g.Key, g => new { Amount = g.Sum(i => i.Amount), Sum = g.Sum(i => i.SumForDiscounts) });

			// Several order-level changes are applied one after another, each over the sums left
			// by the previous ones.
			foreach (var fixedSumChangeOperation in sourceOperations.OfType<OrderFixedSumChangeOperation>())
			{
				// A positive discount cannot be spread over a zero total. A surcharge can, because
				// UniformDistributionOfDiscount then splits it evenly.
				if (orderEntriesWithSum.Sum(p => p.Value.Sum) == 0 && fixedSumChangeOperation.DiscountSum > 0)
				{
					throw new InvalidOperationException("Can't split order discount by items. Items discount sum left can't be zero.");
				}


				// One FixedSumDiscountOperation is created for every key in the split, including
				// items whose share is zero.
				var discountByItems = UniformDistributionOfDiscount(
					orderEntriesWithSum.ToDictionary(g => g.Key, g => g.Value.Sum),
					fixedSumChangeOperation.DiscountSum,
					context.Organization.MinimumDenomination);

				foreach (var pair in discountByItems)
				{
					var fixedSumDiscountOperation = new FixedSumDiscountOperation(
						pair.Key,
						pair.Value,
						orderEntriesWithSum[pair.Key].Amount,
						fixedSumChangeOperation.Comment,
						fixedSumChangeOperation.MarketingCampaignId,
						context.Organization.Currency,
						fixedSumChangeOperation.GuestId,
						fixedSumChangeOperation.ActionId,
						fixedSumChangeOperation.OrderId)
					{ MarketingCampaignId = fixedSumChangeOperation.MarketingCampaignId };
					resultOperations.Add(fixedSumDiscountOperation);
				}
				// Each item's remaining sum is reduced by its share; for example, with items of
				// 200 and 100, a first discount of 30 split as 20 and 10 leaves 180 and 90 for the
				// next change.
				orderEntriesWithSum = orderEntriesWithSum.ToDictionary(p => p.Key, p => new
				{
					p.Value.Amount,
					Sum = p.Value.Sum - discountByItems[p.Key]
				});
			}
			// Except removes the order-level operations handled above and keeps the rest in their
			// original order.
			resultOperations.AddRange(sourceOperations.Except(sourceOperations.OfType<OrderFixedSumChangeOperation>()));

			return resultOperations;
		}

		/// <summary>
		/// Метод распределения скидки по позициям. (https://ru.wikipedia.org/wiki/%D0%A0%D0%B0%D0%B2%D0%BD%D0%BE%D0%BC%D0%B5%D1%80%D0%BD%D0%BE%D0%B5_%D1%80%D0%B0%D1%81%D0%BF%D1%80%D0%B5%D0%B4%D0%B5%D0%BB%D0%B5%D0%BD%D0%B8%D0%B5_%D0%BD%D0%B0%D0%BB%D0%BE%D0%B3%D0%B0)
		/// </summary>
		/// <param name="orderEntriesWithSum">
		/// Список позиций заказа и их сумма.
		/// Ключ - идентификатор позиции заказа, Значение - Сумма позиции</param>
		/// <param name="totalDiscountSum">Сумма скидки на заказ</param>
		/// <param name="minDenomination">Минимальный номинал валюты - шаг округления цен</param>
		/// <returns>
		/// Ключ - Идентификатор позиции заказа. Значение - сумма скидки по позиции.
		/// </returns>
		private static Dictionary<Guid, decimal> UniformDistributionOfDiscount(Dictionary<Guid, decimal> orderEntriesWithSum, decimal totalDiscountSum, decimal minDenomination)
		{
			// Если сумма всех позиций заказа 0 - тогда мы просто делим скидку на 0 позиций. 
			// Получается невиданная вещь N/0.
			// Случай в котором такое отлавливается - скидка на заказ в соотвествии с акцией, а позиция заказа - добавленный платеж.

			var priceRounder = new PriceRounder(minDenomination, 0);

			// A positive totalDiscountSum is a discount and a negative one is a surcharge; both
			// are spread in proportion to item sums.
			decimal totalOrderSum = orderEntriesWithSum.Sum(i => i.Value);

			// With a zero total, a surcharge is split evenly and each share is rounded: for
			// example, -30 over three items gives RoundNext(-10) each. Nothing caps the sum of the
			// shares.
			if (totalOrderSum == 0 && totalDiscountSum < 0)
			{
				return orderEntriesWithSum.ToDictionary(oi => oi.Key, oi => priceRounder.RoundNext(totalDiscountSum / orderEntriesWithSum.Count));
			}

			// The ratio is always positive; the sign is restored per item below.
			decimal ratio = Math.Abs(totalDiscountSum / totalOrderSum);
			decimal totalEntrySum = totalDiscountSum;
			Dictionary<Guid, decimal> sumByItem = new Dictionary<Guid, decimal>();
			bool isDiscount = totalDiscountSum > 0;
			foreach (var itemSourceSum in orderEntriesWithSum)
			{
				// Zero-sum items get no discount and are skipped, but for a surcharge they still
				// take a share.
				if (itemSourceSum.Value == decimal.Zero && isDiscount)
				{
					sumByItem[itemSourceSum.Key] = decimal.Zero;
					continue;
				}
				// The rounded share is capped by what remains undistributed, so rounding up on
				// earlier items leaves the last items the shortfall. For example, with values
				// already on the rounding step, a discount of 300 over 200 and 100 gives 200, and
				// then min(100, 100) = 100.
				decimal entrySum = Math.Min(priceRounder.RoundNext(itemSourceSum.Value * ratio), Math.Abs(totalEntrySum));
				// A surcharge of -30 over 200 and 100 has ratio 0.1 and gives -20 and then -10,
				// with the remainder moving from -30 to -10 to 0.
				if (!isDiscount)
					entrySum = -entrySum;
				// A discount never exceeds the item's own remaining sum; surcharges are not capped
				// this way.
				if (entrySum > 0 && entrySum > itemSourceSum.Value)
					entrySum = itemSourceSum.Value;
				// Subtracting the signed share moves the remainder toward zero for both discounts
				// and surcharges.
				totalEntrySum -= entrySum;
				sumByItem[itemSourceSum.Key] = entrySum;
			}

			return sumByItem;
		}
	}
}
