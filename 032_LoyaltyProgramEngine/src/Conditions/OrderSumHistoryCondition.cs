/*
 * Compares the total sum of a guest's orders over a configured history period with a target sum.
 * It first runs the same custom-period readiness checks as the order count condition. The sum is
 * read through CounterHelper. The comparison, including the settings' multiplicity switch, is left
 * to the base CheckSum.
 */
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Context.Counter;

namespace LoyaltyProgramEngine.Conditions
{
    public class OrderSumHistoryCondition : BaseOrderSumHistoryCondition, IGuestCounterCondition
    {
        public IConditionCheckResult CheckCondition(IGuestCounterLoyaltyContext context, MarketingCampaignInfo campaignInfo)
        {
            if (context.GuestId == null)
                return ConditionCheckResult.NotSatisfied.GuestNotSet;

            OrderSumConditionHistorySettings currentSettings = settings.CurrentSettings;

            OrderHistoryPeriod period = currentSettings.Period;
            // Custom periods need enabled custom counters and a ready counter for that period
            // before a sum can be read.
            if (CounterHelper.IsCustomPeriod(period))
            {
                if (!context.AreCustomCountersEnabled())
                    return ConditionCheckResult.NotSatisfied.CustomPeriodsNotImplemented;
                if (!context.IsCustomCounterReady(period))
                    return ConditionCheckResult.GetNotSatisfied($"Custom counter for {period} is not ready or disabled.");
            }

            // The sum is read for the period converted to the counter's own period type, keyed by
            // the guest id checked above.
            decimal countHistorySum = CounterHelper.GetOrdersSum(context, context.GuestId.Value, CounterHelper.ConvertToCounterPeriod(period));
            return CheckSum(countHistorySum, currentSettings.OrderSum, currentSettings.Operation, currentSettings.MultiplicityEnabled, nameof(OrderSumHistoryCondition));
        }
    }
}
