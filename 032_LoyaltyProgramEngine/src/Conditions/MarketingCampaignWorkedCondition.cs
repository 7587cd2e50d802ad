/*
 * Makes a campaign depend on other campaigns having already worked. It passes when any campaign in
 * the context's worked list matches the single configured campaign id or an id in the configured
 * set. Its priority starts at 5 and grows by an additional amount held in the settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;
using jalneLio.Common;
using Brarovo.Framework.Common;
using MarketingCampaignInfo = LoyaltyProgramEngine.MarketingCampaignInfo;
using MarketingCampaignInfoLI = LoyaltyProgramEngine.MarketingCampaignInfo;


namespace LoyaltyProgramEngine.Conditions
{
    public abstract class BaseMarketingCampaignWorkedCondition : BaseCondition<MarketingCampaignWorkedConditionSettings>
    {
        /// <summary>
        /// Writes into the current settings object itself, so Priority and every later read see the
        /// change, and returns that same object.
        /// </summary>
        protected MarketingCampaignWorkedConditionSettings SetAdditionalPriority(int additionalPriority)
        {
            var currentSettings = settings.CurrentSettings;
            currentSettings.AdditionalPriority = additionalPriority;
            return currentSettings;
        }
    }
    

    public sealed class MarketingCampaignWorkedConditionSettings: IActionConditionSettings
    {
        public Guid? MarketingCampaignId { get; set; }
        public int AdditionalPriority { get; set; } = 0;
        public HashSet<Guid> MarketingCampaignIds { get; } = new HashSet<Guid>();
    }

    public class MarketingCampaignWorkedCondition : BaseMarketingCampaignWorkedCondition
    {
        /// <summary>
        /// An additional priority of 3, for example, gives 8.
        /// </summary>
        public override int Priority => 5 + settings.CurrentSettings.AdditionalPriority;

        /// <summary>
        /// Satisfied when one of the campaigns of the settings has already worked in this run.
        /// </summary>
        public IConditionCheckResult CheckCondition(IMultiCampaignsContext context)
        {
            var current = settings.CurrentSettings;
            // Either kind of match is enough; an empty id set leaves only the single id to match.
            var worked = context.WorkedMarketingCampaigns.Any(mc =>
                mc.Id == current.MarketingCampaignId || current.MarketingCampaignIds.Contains(mc.Id));
            // Passes an explicit count of 1 on success.
            return worked
                ? ConditionCheckResult.GetSatisfied(1)
                : ConditionCheckResult.GetNotSatisfied($"{nameof(MarketingCampaignWorkedCondition)}: campaigns have not worked");
        }
    }
}
