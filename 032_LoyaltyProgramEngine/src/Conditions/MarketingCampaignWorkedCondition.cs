using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using daldeZa.Common.Attributes;
using jalneLio.Common;
using jalneLio.Common.Extensions;
using Brarovo.Framework.Common;
using EmployeesFilter = LoyaltyProgramEngine.Actions.Settings.Controls.EmployeesFilter;
using MarketingCampaignInfo = LoyaltyProgramEngine.Actions.Settings.MarketingCampaignInfo;
using MarketingCampaignInfoLI = LoyaltyProgramEngine.Actions.Settings.MarketingCampaignInfo;
using LCDString = jalneLio.Common.LocalizationDescription;


namespace LoyaltyProgramEngine.Conditions
{
    public abstract class BaseMarketingCampaignWorkedCondition : BaseCondition<MarketingCampaignWorkedConditionSettings>
    {
        /// <summary>
        /// This changes the shared current settings object in place and returns that same instance,
        /// not a copy.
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
        /// The base priority is 5. For example, an AdditionalPriority of 2 gives 7.
        /// </summary>
        public override int Priority => 5 + settings.CurrentSettings.AdditionalPriority;
    }
}
