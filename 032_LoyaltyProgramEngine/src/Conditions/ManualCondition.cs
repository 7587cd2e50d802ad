/*
 * Passes when the context reports that this condition, identified by its Id, has been activated by
 * hand. The settings carry a campaign id, CnoId and a caption, none of which the check reads.
 */
using System;
using LoyaltyProgramEngine.Context;
using IManualConditionsContext = LoyaltyProgramEngine.Context.IManualConditionsContext;
using MarketingCampaignInfo = LoyaltyProgramEngine.MarketingCampaignInfo;

namespace LoyaltyProgramEngine.Conditions
{
    public abstract class BaseManualCondition : BaseCondition<ManualConditionSettings>
    {
    }


    public sealed class ManualConditionSettings : IActionConditionSettings
    {
        public Guid? MarketingCampaignId { get; set; }
        public Guid? CnoId { get; set; }
        public string Caption;
    }

    public class ManualCondition : BaseManualCondition
    {
        /// <summary>
        /// Marks this condition as usable when a bill is split.
        /// </summary>
        public override bool SupportsSplitBill => true;

        public IConditionCheckResult CheckCondition(IManualConditionsContext context)
        {
            // The fail reason lists the currently activated conditions next to this condition's Id
            // for comparison.
            if (context.GetManualConditionActivated(Id))
                return ConditionCheckResult.GetSatisfied();
            else
                return ConditionCheckResult.GetNotSatisfied("current={0}, condition={1}", context.ActivatedManualConditionsAsStr, Id);

        }
    }
}
