/*
 * Defines a condition that is satisfied only when the order holds no positive total amount of
 * products matching any configured wildcard-with-size mask. The base class builds the settings
 * from a key/value dictionary. CheckCondition filters the order items through the masks, sums
 * their amounts, and reports that sum when it is positive.
 */
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Exceptions;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Conditions
{
	public abstract class BaseProductNotInOrderCondition : BaseCondition<ProductNotInOrderConditionSettings>
	{
		protected override ProductNotInOrderConditionSettings SetSettings(Dictionary<string, string> values)
		{
			var result = new ProductNotInOrderConditionSettings();
			// Null values give settings with no masks; then no item matches and the condition is
			// satisfied.
			if (values == null)
			{
				return result;
			}	
			result.MaskItems.Set(values.GetWildcardWithSizeItems());
			return result;
		}
	}

	public class ProductNotInOrderConditionSettings: IActionConditionSettings
	{
		public List<WildcardWithSizeItem> MaskItems = new List<WildcardWithSizeItem>();
		
		public ProductNotInOrderConditionSettings()
		{
		}

		public ProductNotInOrderConditionSettings(IEnumerable<WildcardWithSizeItem> items)
		{
			MaskItems.Set(items);
		}
	}

	public class ProductNotInOrderCondition : BaseProductNotInOrderCondition, IOrderCondition, IAppendableToStringBuilder
	{
		public IConditionCheckResult CheckCondition(IOrderConditionContext context, MarketingCampaignInfo campaignInfo)
		{
			if (context.Order == null)
				throw new LoyaltyProgramEngineException("Order is null for ProductNotInOrderCondition {0}", Id);
			var items = context.Order.Items;
			List<WildcardWithSizeItem> wildcardItems = settings.CurrentSettings.MaskItems;
			// Grouping by ParentId does not change which items count; every matching item ends up
			// in some group.
			var groups = items
				.Where(delegate (OrderItem orderItem)
				{
					return wildcardItems.Any(delegate (WildcardWithSizeItem wi)
					{
						return wi.Match(orderItem);
					});
				})
				.GroupBy(item => item.ParentId);
			// Each group's total is cast to int before the groups are added, which drops any
			// fractional part per group. For example, a group totalling 1.5 contributes 1.
			var sum = groups.Sum(group => (int)group.Sum(i => i.Amount));
			// Any positive total means a masked product is present, so the condition fails; a zero
			// or negative total passes.
			if (sum > 0)
			{
				return ConditionCheckResult.GetNotSatisfied(
					"maskItems={0}, maskSatisfyingProductsAmount={1}",
					settings.CurrentSettings.MaskItems.AsString(),
					sum
				);
			}
			return ConditionCheckResult.GetSatisfied();
		}
	}
}
