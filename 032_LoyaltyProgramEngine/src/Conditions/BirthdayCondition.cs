/*
 * Checks whether today falls inside a configured window of days around the guest's birthday.
 */
using System;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Conditions
{
  public class BirthdayCondition : BaseBirthdayCondition
  {
    public IConditionCheckResult CheckCondition( IGuestContext context, MarketingCampaignInfo campaignInfo )
    {
      // A missing guest is reported before a missing birthday.
      if( context.GuestId == null )
        return ConditionCheckResult.NotSatisfied.GuestNotSet;

      if( context.GuestBirthday == null )
        return ConditionCheckResult.NotSatisfied.NoBirthday;
      var now = SystemTime.Now.Date;
      // Moves the birthday into the current year; DateTime.AddYears turns February 29 into
      // February 28 in non-leap years.
      var birthday = (context.GuestBirthday.Value.AddYears(now.Year - context.GuestBirthday.Value.Year)).Date;

      // Next year's and last year's dates cover windows that cross New Year. For example, birthday
      // January 2, DaysBefore 5, today December 30: today matches next year's date, since December
      // 28 <= December 30 <= January 2.
      if ( !CheckRange(now, birthday)
        && !CheckRange(now, birthday.AddYears(+1))
        && !CheckRange(now, birthday.AddYears(-1)))
          return ConditionCheckResult.GetNotSatisfied($"birthday {birthday}, now {now}");

      return ConditionCheckResult.GetSatisfied();
    }

    private bool CheckRange(DateTime now, DateTime birthday)
    {
      if( (birthday.AddDays(-settings.CurrentSettings.DaysBefore) <= now) && (birthday.AddDays(settings.CurrentSettings.DaysAfter) >= now) )
        return true;
      return false;
    }
  }
}
