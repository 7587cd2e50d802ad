/*
 * Defines a guest condition that is satisfied only when the context carries a referrer id. It has
 * no configurable settings, so SetSettings ignores its input and returns an empty settings object.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;

namespace LoyaltyProgramEngine.Conditions
{
	public abstract class BaseReferrerPresentCondition : BaseCondition<ReferrerPresentConditionSettings>
	{
		protected override ReferrerPresentConditionSettings SetSettings(Dictionary<string, string> values)
		{
			return new ReferrerPresentConditionSettings();
		}
	}

	public class ReferrerPresentConditionSettings: IActionConditionSettings
	{
	}

	public class ReferrerPresentCondition : BaseReferrerPresentCondition
	{
		public IConditionCheckResult CheckCondition(IGuestContext context, MarketingCampaignInfo campaignInfo)
		{
			// A null ReferrerId returns the predefined NoReferrer result.
			return context.ReferrerId.HasValue ? ConditionCheckResult.GetSatisfied() : ConditionCheckResult.NotSatisfied.NoReferrer;
		}

	}
}
