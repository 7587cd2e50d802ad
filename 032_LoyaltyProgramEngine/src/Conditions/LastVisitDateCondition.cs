/*
 * Checks how many whole days have passed since the guest's last visit against a configured day
 * count and comparison, which defaults to GreaterOrEqual. The check hands the floored day
 * difference to the base CheckSum.
 */
using System;
using LoyaltyProgramEngine.Context;
using jalneLio.Common;
using IGuestExtendedcontext = LoyaltyProgramEngine.Context.IGuestExtendedNotificationsContext;
using LoyaltyProgramEngine.Context.Condition;
using MarketingCampaignInfo = LoyaltyProgramEngine.MarketingCampaignInfo;

namespace LoyaltyProgramEngine.Conditions
{
    public abstract class BaseLastVisitDateCondition : BaseCondition<LastVisitDateConditionSettings>
    {
    }


    public sealed class LastVisitDateConditionSettings : IActionConditionSettings
    {
        public int NumberOfDays { get; set; }
        public CompareOperationType Operation = CompareOperationType.GreaterOrEqual;
    }

    public class LastVisitDateCondition : BaseLastVisitDateCondition, IGuestCondition
    {
        public IConditionCheckResult CheckCondition(IGuestExtendedcontext context, MarketingCampaignInfo campaignInfo)
        {
            // Fails when either the guest id or the last visit date is missing, since there is
            // nothing to measure.
            if(context.GuestId==null || context.GuestLastVisitDate == null) {
                return ConditionCheckResult.GetNotSatisfied(string.Format("{0} for guest {1}", "GuestId is null", context.GuestId));
            }

            // Floors elapsed days, so a visit 47 hours ago counts as 1 day.
            int guestLastVisitDays = (int)Math.Floor((SystemTime.NowOffset - context.GuestLastVisitDate.Value).TotalDays);
            int conditionDays = settings.CurrentSettings.NumberOfDays;

            // Multiplicity is switched off, so only the configured operation applies to the day
            // values.
            return CheckSum(guestLastVisitDays, conditionDays, settings.CurrentSettings.Operation, multiplicityEnabled: false, nameof(LastVisitDateCondition));
        }
    }
}
