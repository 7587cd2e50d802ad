using System;

namespace LoyaltyProgramEngine.Context.Action
{
    /// <summary>
    /// An action of a marketing campaign: what is done to the order or the guest when the
    /// conditions of its binding hold.
    /// </summary>
    public interface IAction
    {
        Guid Id { get; set; }

        ICampaignItemSettings Settings { get; }

        string TypeName { get; }

        string LogDescription { get; }

        /// <summary>
        /// True for actions that change the sum of the order (discounts, increases).
        /// </summary>
        bool ChangesOrderSum { get; }

        bool SupportsSplitBill { get; }
    }
}
