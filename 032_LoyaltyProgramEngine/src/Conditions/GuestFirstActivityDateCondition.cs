/*
 * Checks how many whole days have passed since a guest's first activity against a configured day
 * count. The first activity is either registration or first order, as chosen in the settings. The
 * settings class holds the activity kind, the day count and the comparison operation, which
 * defaults to GreaterOrEqual. The check picks the matching date from the guest context and hands
 * the day difference to the base CheckSum.
 */
using System;
using LoyaltyProgramEngine.Context;
using jalneLio.Common;
using jalneLio.Common.Exceptions;
using IGuestExtendedcontext = LoyaltyProgramEngine.Context.IGuestExtendedNotificationsContext;
using LoyaltyProgramEngine.Context.Condition;
using MarketingCampaignInfo = LoyaltyProgramEngine.MarketingCampaignInfo;

namespace LoyaltyProgramEngine.Conditions
{
    public abstract class BaseGuestFirstActivityDateCondition : BaseCondition<GuestFirstActivityDateConditionSettings>
    {
    }


    public sealed class GuestFirstActivityDateConditionSettings : IActionConditionSettings
    {
        public GuestFirstActivityType GuestFirstActivityType;

        public int NumberOfDays { get; set; }
        public CompareOperationTypeWithMultiply Operation = CompareOperationTypeWithMultiply.GreaterOrEqual;
    }

    public class GuestFirstActivityDateCondition: BaseGuestFirstActivityDateCondition, IGuestCondition
    {
        public IConditionCheckResult CheckCondition(IGuestExtendedcontext context, MarketingCampaignInfo campaignInfo)
        {
            if(!context.GuestId.HasValue)
            {
                return ConditionCheckResult.NotSatisfied.GuestNotSet;
            }

            // Any activity type other than Registration reads the first order date.
            DateTimeOffset? guestFirstDate = settings.CurrentSettings.GuestFirstActivityType == GuestFirstActivityType.Registration
                ? context.GuestRegisteredDate
                : context.GuestFirstOrderDate;

            // A guest without the chosen date cannot be measured, so the check fails and names the
            // date that was missing.
            if(guestFirstDate == null)
            {
                return ConditionCheckResult.GetNotSatisfied(
                    settings.CurrentSettings.GuestFirstActivityType == GuestFirstActivityType.Registration
                    ? $"GuestFirstActivityType is {GuestFirstActivityType.Registration}, GuestRegisteredDate is null"
                    : $"GuestFirstActivityType is {GuestFirstActivityType.FirstOrder}, GuestFirstOrderDate is null");
            }

            // Elapsed days are floored: 36 hours gives 1.5 days and counts as 1, while a date 12
            // hours in the future gives -0.5 and counts as -1.
            var guestFirstActivityDays = (int)Math.Floor((SystemTime.NowOffset - guestFirstDate.Value).TotalDays);
            var conditionDays = settings.CurrentSettings.NumberOfDays;

            // Passes the elapsed days, the configured days and the operation to the base CheckSum
            // with multiplicity switched off.
            return CheckSum(guestFirstActivityDays, conditionDays, settings.CurrentSettings.Operation, multiplicityEnabled: false, nameof(GuestFirstActivityDateCondition));
        }
    }
}
