/*
 * Passes an order only when its point-of-sale group name matches the configured GroupName wildcard
 * through WildcardHelper, and throws when the order is missing.
 */
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Exceptions;
using LoyaltyProgramEngine.Helpers;
// ReSharper disable UnusedMember.Global

namespace LoyaltyProgramEngine.Conditions
{
	public abstract class BasePointOfSaleCondition : BaseCondition<PointOfSaleConditionSettings>
	{
	}

	public class PointOfSaleCondition : BasePointOfSaleCondition, IOrderCondition
	{
		public IConditionCheckResult CheckCondition(IOrderConditionContext context, MarketingCampaignInfo campaignInfo)
		{
			if (context.Order == null)
				throw new LoyaltyProgramEngineException("Order is null for PointOfSaleCondition {0}", Id);
			if (!WildcardHelper.WildcardsMatch(context.Order.PointOfSaleGroupName, settings.CurrentSettings.GroupName, false))
			{
				// The failure message shows both the actual group name and the configured pattern
				// for diagnostics.
				return ConditionCheckResult.GetNotSatisfied("current=" + context.Order.PointOfSaleGroupName + ", condition=" + settings.CurrentSettings.GroupName);
			}
			return ConditionCheckResult.GetSatisfied();
		}
	}

	public sealed class PointOfSaleConditionSettings : IActionConditionSettings
	{
		public string GroupName { get; set; }
	}
}
