/*
 * Evaluates whether an order's money total meets a configured threshold. Settings are built from a
 * string dictionary, and fall back to defaults when it is null. CheckCondition first narrows the
 * order items to those matching any mask, when masks are set. It then sums them either before or
 * after applied discounts. For upper-bound comparisons it also subtracts the value of gift items
 * from present-bonus actions tied to this condition, and hands the adjusted total to CheckSum.
 */
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Exceptions;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Conditions
{
	public abstract class BaseOrderSumCondition : BaseCondition<OrderSumConditionSettings>
	{
		protected override OrderSumConditionSettings SetSettings(Dictionary<string, string> values)
		{
			var result = new OrderSumConditionSettings();

			// A null dictionary yields the defaults: OrderSum 0, GreaterOrEqual, multiplicity off,
			// no masks, and sums taken without applied discounts.
			if (values == null)
				return result;

			InitSettingsProperties(result, values);

			return result;
		}
	}

	public class OrderSumConditionSettings : IActionConditionSettings
	{
		public decimal OrderSum;
		public CompareOperationType Operation = CompareOperationType.GreaterOrEqual;
		public bool MultiplicityEnabled;

		public bool ConsiderAppliedDiscounts;

		public List<WildcardWithSizeItem> MaskItems = new List<WildcardWithSizeItem>();
	}

	public class OrderSumCondition : BaseOrderSumCondition, IOrderCondition
	{
		public IConditionCheckResult CheckCondition(IOrderConditionContext context, MarketingCampaignInfo campaignInfo)
		{
			if (context.Order == null)
				throw new LoyaltyProgramEngineException("Order is null for OrderSumCondition {0}", Id);

			OrderSumConditionSettings currentSettings = settings.CurrentSettings;
			IEnumerable<LoyaltyOrderItem> items = context.OrderItems.AsEnumerable();
			List<WildcardWithSizeItem> wildcardItems = settings.CurrentSettings.MaskItems;

			if (!wildcardItems.IsNullOrEmpty())
				items = items.Where(orderItem => wildcardItems.Any((wi) => wi.Match(orderItem)));

			decimal currentSum = currentSettings.ConsiderAppliedDiscounts ? items.Sum(i => i.SumAfterAppliedDiscounts) : items.Sum(i => i.SumForDiscounts);

			// When masks are set but nothing matches, the condition fails outright, even for Less
			// comparisons that a zero sum would otherwise pass.
			if (!items.Any() && wildcardItems.Count > 0)
			{
				return ConditionCheckResult.GetNotSatisfied($"{nameof(OrderSumCondition)}: actual={currentSum}, condition={currentSettings.Operation:G} {currentSettings.OrderSum}");
			}

			decimal discountSumByPresentBonus = GetDiscountSumByPresentBonus(context, currentSettings);

			if (discountSumByPresentBonus > 0)
			{
				context.Log.Info($"{this} actually has sum {currentSum - discountSumByPresentBonus} after adjustment");
			}

			return CheckSum(currentSum - discountSumByPresentBonus, currentSettings.OrderSum, currentSettings.Operation,
				currentSettings.MultiplicityEnabled, nameof(OrderSumCondition));
		}

		private decimal GetDiscountSumByPresentBonus(IOrderConditionContext context, OrderSumConditionSettings currentSettings)
		{
			decimal discountSum = 0m;

			// Only upper bounds are adjusted, so gift items added by the campaign cannot push an
			// order over its limit. Example: LessOrEqual 1000 with an 1100 total and a 150 gift
			// gives 950, which passes.
			if (currentSettings.Operation.In(CompareOperationType.Less, CompareOperationType.LessOrEqual))
			{
				IReadOnlyCollection<IAction> presentBonusActions = context.GetPresentBonusActions(Id);
				if (!presentBonusActions.Any())
					return 0;

				// Each returned action is cast to PresentBonusAction, and the SumForDiscounts of
				// every one of its present items is added to the deduction.
				foreach (PresentBonusAction presentBonusAction in presentBonusActions.Cast<PresentBonusAction>())
				{
					foreach (LoyaltyOrderItem loyaltyOrderItem in presentBonusAction.GetPresentItems(context as IOrderItemActionContext))
					{
						discountSum += loyaltyOrderItem.SumForDiscounts;
					}
				}

				if (discountSum > 0)
				{
					context.Log.Info($"{this} doesn't count discount sum {discountSum} by action(s) {string.Join(",", presentBonusActions.Select(a => a.ToString()))}");
				}
			}

			return discountSum;
		}
	}
}
