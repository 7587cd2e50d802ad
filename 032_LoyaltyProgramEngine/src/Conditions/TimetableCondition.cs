/*
 * Defines a calendar condition that checks the current date from SystemTime.Now against a
 * timetable mode. Daily always passes, weekly checks day-of-week flags, monthly checks a day of
 * the month, and annually checks a day and a month. A day value of -1 means the last day of the
 * month in both the monthly and annual modes. ToString shows the mode together with the field that
 * matters for it.
 */
using System;
using LoyaltyProgramEngine.Context.Condition;
using jalneLio.Common;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Exceptions;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Conditions
{
    public abstract class BaseTimetableCondition : BaseCondition<TimetableConditionSettings>
    {
    }

	public sealed class TimetableConditionSettings : IActionConditionSettings
	{
		public TimetableMode Mode { get; set; }
		public int SelectedDayOfMonth { get; set; }
		public DaysOfWeek DaysOfWeek { get; set; }
		public int AnnuallyDay { get; set; }
		public int AnnuallyMonth { get; set; }

		public override string ToString()
		{
			return string.Format("{0} ({1})", Mode,
				Mode == TimetableMode.Annually
					? AnnuallyDay + "." + AnnuallyMonth
					: (Mode == TimetableMode.Monthly
						? SelectedDayOfMonth.ToString()
						: DaysOfWeek.ToString())
			);
		}
	}

	public class TimetableCondition : BaseTimetableCondition, IContextlessCondition
	{
		public IConditionCheckResult CheckCondition()
		{
			var timeTableConditionMode = settings.CurrentSettings.Mode;
			switch (timeTableConditionMode)
			{
				case TimetableMode.Daily:
					return ConditionCheckResult.GetSatisfied();
				case TimetableMode.Weekly:
					// Today's DayOfWeek is converted to a DaysOfWeek flag and tested with HasFlag.
					// For example, settings Monday|Friday pass on a Friday.
					return ConditionCheckResult.GetResult(
						settings.CurrentSettings.DaysOfWeek.HasFlag(jalneLio.Common.Enums.DaysOfWeekExtensions.ToDaysOfWeek(SystemTime.Now.DayOfWeek)),
						"Weekly condition is set to {0}, today is {1}",
						settings.CurrentSettings.DaysOfWeek,
						SystemTime.Now.DayOfWeek);
				case TimetableMode.Monthly:
				    // For -1, today's day is compared with the day LastDayOfMonth returns for the
				    // current date.
				    if (settings.CurrentSettings.SelectedDayOfMonth == -1)
				    {
				        return ConditionCheckResult.GetResult(
				            DateTimeUtils.LastDayOfMonth(SystemTime.Now).Day.Equals(SystemTime.Now.Day),
				            "Condition is set to last day of month");
				    }
				    // A SelectedDayOfMonth such as 31 never matches in a month shorter than that.
				    return ConditionCheckResult.GetResult(
			            settings.CurrentSettings.SelectedDayOfMonth.Equals(SystemTime.Now.Day),
			            "Condition is set to day {0} of month",
			            settings.CurrentSettings.SelectedDayOfMonth);
                case TimetableMode.Annually:
					// Both the month-end day and AnnuallyMonth must match today. For example, -1
					// with month 2 passes on the last day of February as LastDayOfMonth reports
					// it.
					if (settings.CurrentSettings.AnnuallyDay == -1)
					{
						return ConditionCheckResult.GetResult(
							DateTimeUtils.LastDayOfMonth(SystemTime.Now).Day.Equals(SystemTime.Now.Day) &&
							settings.CurrentSettings.AnnuallyMonth.Equals(SystemTime.Now.Month),
							"Annually condition is set to last day of month {0}",
							settings.CurrentSettings.AnnuallyMonth.ToString());
					}
					return ConditionCheckResult.GetResult(
						settings.CurrentSettings.AnnuallyDay.Equals(SystemTime.Now.Day) &&
						settings.CurrentSettings.AnnuallyMonth.Equals(SystemTime.Now.Month),
						"Annually condition is set to day {0}",
						settings.CurrentSettings.AnnuallyDay + "." + settings.CurrentSettings.AnnuallyMonth);
			}
			// Reached only for a Mode value outside the four handled cases.
			throw new ArgumentOutOfRangeException();
		}
	}
}
