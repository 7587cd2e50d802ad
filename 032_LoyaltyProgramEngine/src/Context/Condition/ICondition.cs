using System;

namespace LoyaltyProgramEngine.Context.Condition
{
    /// <summary>
    /// A condition of a marketing campaign binding.
    /// </summary>
    public interface ICondition
    {
        Guid Id { get; set; }

        ICampaignItemSettings Settings { get; }

        int Priority { get; }

        bool SupportsSplitBill { get; }
    }
}
