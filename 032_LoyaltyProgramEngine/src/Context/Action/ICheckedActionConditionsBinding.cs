using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Context.Action
{
    /// <summary>
    /// A binding whose conditions were checked: what its actions need to know of the check.
    /// </summary>
    public interface ICheckedActionConditionsBinding
    {
        MarketingCampaignInfo CampaignInfo { get; }

        /// <summary>
        /// How many times the conditions hold (e.g. 3 for an order sum of 300 with a condition of 100
        /// and multiplicity on).
        /// </summary>
        int Multiplier { get; }

        bool HasHappyHourOrderItemCondition { get; }

        ISet<Guid> HappyHourSatisfiedOrderItems { get; }

        IList<Guid> ActivatedManualConditionsIds { get; }
    }
}
