using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using jalneLio.Common;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Conditions;
using Brarovo.Framework.Common.Helpers;

namespace LoyaltyProgramEngine.Context.Counter
{
    /// <summary>
    /// Методы расширения для работы периодами.
    /// </summary>
    public static class CounterPeriodExtensions
    {
        public static readonly TimeSpan OneDay = TimeSpan.FromDays(1);
        public static readonly TimeSpan DaysInAWeek = TimeSpan.FromDays(7);
        public static readonly TimeSpan DaysInAMonth = TimeSpan.FromDays(30);
        public static readonly TimeSpan DaysInThreeMonths = TimeSpan.FromDays(90);
        public static readonly TimeSpan DaysInAYear = TimeSpan.FromDays(365);

        public static readonly CounterPeriod[] CustomPeriods =
        {
            CounterPeriod.Custom1, CounterPeriod.Custom2, CounterPeriod.Custom3, CounterPeriod.Custom4,
            CounterPeriod.Custom5
        };

        public static readonly CounterPeriod[] GuestCounterPeriods =
        {
            CounterPeriod.Life,
            CounterPeriod.Day,
            CounterPeriod.Week,
            CounterPeriod.Month,
            CounterPeriod.ThreeMonths,
            CounterPeriod.Year,
            CounterPeriod.GranularMonth,
            CounterPeriod.Custom1,
            CounterPeriod.Custom2,
            CounterPeriod.Custom3,
            CounterPeriod.Custom4,
            CounterPeriod.Custom5
        };

        public static readonly CounterPeriod[] UserWalletCounterPeriods =
        {
            CounterPeriod.Day,
            CounterPeriod.GranularWeek,
            CounterPeriod.GranularMonth
        };

        /// <summary>
        /// Lengths in days of the fixed non-granular guest periods, taken from ToTimeSpan, so it
        /// follows the guest list order: 1, 7, 30, 90, 365. Life, custom and granular periods are
        /// excluded because ToTimeSpan throws for Life and custom ones and gives a date-dependent
        /// value for granular ones.
        /// </summary>
        public static readonly int[] StandardFixedPeriodsInDays = GuestCounterPeriods
            .Except(CustomPeriods.Concat(new[] { CounterPeriod.Life, CounterPeriod.GranularMonth, CounterPeriod.GranularWeek }))
            .Select(x => (int)x.ToTimeSpan().TotalDays)
            .ToArray();

        /// <summary>
        /// These are built from the arrays above and rely on the arrays being initialised first.
        /// Static readonly fields initialise in textual order, so keep the arrays above these
        /// lines.
        /// </summary>
        public static readonly CounterPeriodsMask CustomPeriodsMask = CustomPeriods.ToCounterPeriodsMask();
        public static readonly CounterPeriodsMask GuestCounterPeriodsMask = GuestCounterPeriods.ToCounterPeriodsMask();
        public static readonly CounterPeriodsMask UserWalletCounterPeriodsMask = UserWalletCounterPeriods.ToCounterPeriodsMask();

        public static readonly CounterPeriodsMask[] MasksForCustomPeriods =
            CustomPeriods.Select(mask => mask.ToCounterPeriodsMask()).ToArray();

        public static readonly CounterPeriodsMask[] MasksForGuestCounterPeriods =
            GuestCounterPeriods.Select(mask => mask.ToCounterPeriodsMask()).ToArray();

        public static readonly CounterPeriodsMask[] MasksForUserWalletCounterPeriods =
            UserWalletCounterPeriods.Select(mask => mask.ToCounterPeriodsMask()).ToArray();

        public const CounterMetricsMask GuestCounterMetricsMask = CounterMetricsMask.CountMetric | CounterMetricsMask.SumMetric;

        public const CounterMetricsMask UserWalletCounterMetricsMask = CounterMetricsMask.GuestsCountMetric |
                                                                          CounterMetricsMask.BalanceMetric;

        public static DateTimeOffset Round(this DateTimeOffset updateTime)
        {
            // Drops the time of day and keeps the offset, so 14:30 +03:00 becomes 00:00 +03:00 on
            // the same local date.
            return updateTime.Add(-updateTime.TimeOfDay);
        }

        public static DateTimeOffset SubtractPeriod(this DateTimeOffset dt, CounterPeriod period)
        {
            // Granular periods snap to a calendar boundary instead of subtracting a length. Custom
            // periods have no length known here, so they are rejected before ToTimeSpan can be
            // reached.
            switch (period)
            {
                case CounterPeriod.GranularWeek:
                    // Weeks are taken to begin on Monday.
                    return DateTimeHelper.WeekBegin(dt, DayOfWeek.Monday);
                case CounterPeriod.GranularMonth:
                    return DateTimeHelper.MonthBegin(dt);
                case CounterPeriod.Custom1:
                case CounterPeriod.Custom2:
                case CounterPeriod.Custom3:
                case CounterPeriod.Custom4:
                case CounterPeriod.Custom5:
                    throw new ArgumentException($"This method can't be used for custom counter periods. Requested period: {period}.");
            }

            // The current day already counts as one day of the period, so only length minus one
            // day is subtracted. A 7-day period from Monday 00:00 starts on the previous Tuesday
            // 00:00, and a Day period starts at the same midnight.
            var timeSpanToSubtract = period.ToTimeSpan().Subtract(OneDay); //Это т.к. текущий день в период включается ровно на длину TimeSpan меньше на один день.
            return dt.Add(-timeSpanToSubtract);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DateTimeOffset SubtractPeriod(this DateTimeOffset dt, CounterPeriodsMask period)
        {
            return dt.SubtractPeriod(period.ToCounterPeriod());
        }

        /// <summary>
        /// days equal to 1 leaves dt unchanged. Unlike the other overloads, dt is not rounded to
        /// midnight here.
        /// </summary>
        public static DateTimeOffset SubtractPeriod(this DateTimeOffset dt, int days)
        {
            var timeSpanToSubtract = TimeSpan.FromDays(days).Subtract(OneDay); //Это т.к. текущий день в период включается ровно на длину TimeSpan меньше на один день.
            return dt.Add(-timeSpanToSubtract);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsGranularPeriod(this CounterPeriod period)
        {
            switch (period)
            {
                case CounterPeriod.GranularWeek:
                case CounterPeriod.GranularMonth:
                    return true;
                default:
                    return false;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsGranularPeriodOrDay(this CounterPeriod period)
        {
            switch (period)
            {
                case CounterPeriod.Day:
                case CounterPeriod.GranularWeek:
                case CounterPeriod.GranularMonth:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// These are the same values as StandardFixedPeriodsInDays, kept as constants so the switch
        /// can use them. The two lists must be kept in step.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsStandardPeriod(int days)
        {
            switch (days)
            {
                case 1:
                case 7:
                case 30:
                case 90:
                case 365:
                    return true;
                default:
                    return false;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsCustomPeriod(this CounterPeriod period)
        {
            // This relies on Custom1 to Custom5 having consecutive values in the enum.
            return period >= CounterPeriod.Custom1 && period <= CounterPeriod.Custom5;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsCustomPeriod(this CounterPeriodsMask period)
        {
            // True if any custom bit is set, even when other period bits are set as well.
            return (period & CustomPeriodsMask) > 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsCustomPeriod(this AffectedCounters affectedCounters)
        {
            // Throws for affected counters with no period mapping, such as unknown values.
            return affectedCounters.ToCounterPeriod().IsCustomPeriod();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsCustomPeriod(OrderHistoryPeriod period)
        {
            // This relies on Custom1 to Custom5 having consecutive values in OrderHistoryPeriod.
            return period >= OrderHistoryPeriod.Custom1 && period <= OrderHistoryPeriod.Custom5;
        }

        public static bool IsDateTimeInPeriod(DateTimeOffset dateTime, DateTimeOffset now, CounterPeriod period)
        {
            //Во всех случаях возвращаются true, если период - life
            if (period == CounterPeriod.Life)
            {
                return true;
            }
            // The name says last day, but the value is the earliest instant still inside the
            // period. Anything at or after it counts as in the period, and later dates are not
            // capped by now.
            var lastDayOfPeriod = GetStartOfPeriod(now, period);
            // The comparison is inclusive, so a date exactly at the period's starting midnight is
            // inside.
            return dateTime.CompareTo(lastDayOfPeriod) >= 0;
        }

        public static bool IsDateTimeInPeriod(DateTimeOffset dateTime, DateTimeOffset now, CounterPeriodsMask period)
        {
            //Во всех случаях возвращаются true, если период - life
            if (period == CounterPeriodsMask.LifeMask)
            {
                return true;
            }
            var lastDayOfPeriod = GetStartOfPeriod(now, period);
            return dateTime.CompareTo(lastDayOfPeriod) >= 0;
        }

        /// <summary>
        /// Takes no Life shortcut. periodDays must be at least 1 for the start to be no later than
        /// today's midnight.
        /// </summary>
        public static bool IsDateTimeInPeriod(DateTimeOffset dateTime, DateTimeOffset now, int periodDays)
        {
            var lastDayOfPeriod = GetStartOfPeriod(now, periodDays);
            return dateTime.CompareTo(lastDayOfPeriod) >= 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DateTimeOffset GetStartOfPeriod(DateTimeOffset now, CounterPeriod period)
        {
            //Взять начало текущего дня, а затем отнять период и таким образом получить последний день анализируемого периода.
            return now.Round().SubtractPeriod(period);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DateTimeOffset GetStartOfPeriod(DateTimeOffset now, CounterPeriodsMask period)
        {
            //Взять начало текущего дня, а затем отнять период и таким образом получить последний день анализируемого периода.
            return now.Round().SubtractPeriod(period);
        }

        /// <summary>
        /// With periodDays of 1 this returns today's midnight, and with 0 it returns tomorrow's
        /// midnight.
        /// </summary>
        public static DateTimeOffset GetStartOfPeriod(DateTimeOffset now, int periodDays)
        {
            var timeSpanToSubtract = TimeSpan.FromDays(periodDays).Subtract(OneDay); //Это т.к. текущий день в период включается ровно на длину TimeSpan меньше на один день.
            return now.Round().Add(-timeSpanToSubtract);
        }

        /// <summary>
        /// Only fixed and granular periods have a length. Life and custom periods throw.
        /// </summary>
        public static TimeSpan ToTimeSpan(this CounterPeriod period)
        {
            switch (period)
            {
                case CounterPeriod.Day:
                    return OneDay;
                case CounterPeriod.Week:
                    return DaysInAWeek;
                case CounterPeriod.Month:
                    return DaysInAMonth;
                case CounterPeriod.ThreeMonths:
                    return DaysInThreeMonths;
                case CounterPeriod.Year:
                    return DaysInAYear;
                case CounterPeriod.GranularWeek:
                    // Length of the running calendar week measured from its Monday up to today
                    // inclusive, so it varies with the current date. On a Wednesday this is 3
                    // days. It reads SystemTime.NowOffset, not the caller's time.
                    return TimeSpan.FromDays((DateTimeHelper.StartOfTheDay(SystemTime.NowOffset) - GetStartOfPeriod(SystemTime.NowOffset, CounterPeriod.GranularWeek)).TotalDays + 1);
                case CounterPeriod.GranularMonth:
                    // Same as the granular week but from the first day of the current month. On
                    // the 10th this is 10 days. It depends on the current system time, not on any
                    // time passed in.
                    return TimeSpan.FromDays((DateTimeHelper.StartOfTheDay(SystemTime.NowOffset) - GetStartOfPeriod(SystemTime.NowOffset, CounterPeriod.GranularMonth)).TotalDays + 1);
                default:
                    throw new ArgumentOutOfRangeException(nameof(period), period, null);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TimeSpan ToTimeSpan(this CounterPeriodsMask period)
        {
            return period.ToCounterPeriod().ToTimeSpan();
        }

        public static CounterPeriodsMask ToCounterPeriodsMask(this CounterPeriod period)
        {
            switch (period)
            {
                case CounterPeriod.Life:
                    return CounterPeriodsMask.LifeMask;
                case CounterPeriod.Day:
                    return CounterPeriodsMask.DayMask;
                case CounterPeriod.Week:
                    return CounterPeriodsMask.WeekMask;
                case CounterPeriod.Month:
                    return CounterPeriodsMask.MonthMask;
                case CounterPeriod.ThreeMonths:
                    return CounterPeriodsMask.ThreeMonthsMask;
                case CounterPeriod.Year:
                    return CounterPeriodsMask.YearMask;
                case CounterPeriod.GranularWeek:
                    return CounterPeriodsMask.GranularWeekMask;
                case CounterPeriod.GranularMonth:
                    return CounterPeriodsMask.GranularMonthMask;
                case CounterPeriod.Custom1:
                    return CounterPeriodsMask.Custom1Mask;
                case CounterPeriod.Custom2:
                    return CounterPeriodsMask.Custom2Mask;
                case CounterPeriod.Custom3:
                    return CounterPeriodsMask.Custom3Mask;
                case CounterPeriod.Custom4:
                    return CounterPeriodsMask.Custom4Mask;
                case CounterPeriod.Custom5:
                    return CounterPeriodsMask.Custom5Mask;
                default:
                    throw new ArgumentOutOfRangeException(nameof(period), period, null);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static CounterPeriodsMask ToCounterPeriodsMask(this AffectedCounters affectedCounters)
        {
            return affectedCounters.ToCounterPeriod().ToCounterPeriodsMask();
        }

        /// <summary>
        /// Only single-flag masks map to a period. A combined or empty mask throws.
        /// </summary>
        public static CounterPeriod ToCounterPeriod(this CounterPeriodsMask periods)
        {
            switch (periods)
            {
                case CounterPeriodsMask.LifeMask:
                    return CounterPeriod.Life;
                case CounterPeriodsMask.DayMask:
                    return CounterPeriod.Day;
                case CounterPeriodsMask.WeekMask:
                    return CounterPeriod.Week;
                case CounterPeriodsMask.MonthMask:
                    return CounterPeriod.Month;
                case CounterPeriodsMask.ThreeMonthsMask:
                    return CounterPeriod.ThreeMonths;
                case CounterPeriodsMask.YearMask:
                    return CounterPeriod.Year;
                case CounterPeriodsMask.GranularWeekMask:
                    return CounterPeriod.GranularWeek;
                case CounterPeriodsMask.GranularMonthMask:
                    return CounterPeriod.GranularMonth;
                case CounterPeriodsMask.Custom1Mask:
                    return CounterPeriod.Custom1;
                case CounterPeriodsMask.Custom2Mask:
                    return CounterPeriod.Custom2;
                case CounterPeriodsMask.Custom3Mask:
                    return CounterPeriod.Custom3;
                case CounterPeriodsMask.Custom4Mask:
                    return CounterPeriod.Custom4;
                case CounterPeriodsMask.Custom5Mask:
                    return CounterPeriod.Custom5;
                default:
                    throw new ArgumentOutOfRangeException(nameof(periods), periods, null);
            }
        }

        /// <summary>
        /// Count and sum variants of a counter share one period. Balance and DayBalance both map to
        /// Day, and the week and month balances map to the granular periods.
        /// </summary>
        public static CounterPeriod ToCounterPeriod(this AffectedCounters affectedCounters)
        {
            switch (affectedCounters)
            {
                case AffectedCounters.Life:
                    return CounterPeriod.Life;
                case AffectedCounters.Day:
                    return CounterPeriod.Day;
                case AffectedCounters.Week:
                    return CounterPeriod.Week;
                case AffectedCounters.Month:
                    return CounterPeriod.Month;
                case AffectedCounters.ThreeMonths:
                    return CounterPeriod.ThreeMonths;
                case AffectedCounters.Year:
                    return CounterPeriod.Year;
                case AffectedCounters.GranularMonth:
                    return CounterPeriod.GranularMonth;
                case AffectedCounters.LifeSumm:
                    return CounterPeriod.Life;
                case AffectedCounters.DaySumm:
                    return CounterPeriod.Day;
                case AffectedCounters.WeekSumm:
                    return CounterPeriod.Week;
                case AffectedCounters.MonthSumm:
                    return CounterPeriod.Month;
                case AffectedCounters.ThreeMonthsSumm:
                    return CounterPeriod.ThreeMonths;
                case AffectedCounters.YearSumm:
                    return CounterPeriod.Year;
                case AffectedCounters.GranularMonthSumm:
                    return CounterPeriod.GranularMonth;
                case AffectedCounters.Custom1:
                    return CounterPeriod.Custom1;
                case AffectedCounters.Custom2:
                    return CounterPeriod.Custom2;
                case AffectedCounters.Custom3:
                    return CounterPeriod.Custom3;
                case AffectedCounters.Custom4:
                    return CounterPeriod.Custom4;
                case AffectedCounters.Custom5:
                    return CounterPeriod.Custom5;
                case AffectedCounters.Custom1Summ:
                    return CounterPeriod.Custom1;
                case AffectedCounters.Custom2Summ:
                    return CounterPeriod.Custom2;
                case AffectedCounters.Custom3Summ:
                    return CounterPeriod.Custom3;
                case AffectedCounters.Custom4Summ:
                    return CounterPeriod.Custom4;
                case AffectedCounters.Custom5Summ:
                    return CounterPeriod.Custom5;
                case AffectedCounters.Balance:
                    return CounterPeriod.Day;
                case AffectedCounters.DayBalance:
                    return CounterPeriod.Day;
                case AffectedCounters.WeekBalance:
                    return CounterPeriod.GranularWeek;
                case AffectedCounters.MonthBalance:
                    return CounterPeriod.GranularMonth;
                default:
                    throw new ArgumentOutOfRangeException(nameof(affectedCounters), affectedCounters, null);
            }
        }

        /// <summary>
        /// An empty array gives the empty mask. Duplicate periods are harmless because OR is
        /// idempotent.
        /// </summary>
        public static CounterPeriodsMask ToCounterPeriodsMask(this CounterPeriod[] periods)
        {
            var periodsMask = default(CounterPeriodsMask);
            foreach (var period in periods)
            {
                periodsMask |= period.ToCounterPeriodsMask();
            }
            return periodsMask;
        }

        /// <summary>
        /// Only single-flag masks are accepted. Combined masks throw, so use ToCounterMetrics for
        /// those.
        /// </summary>
        public static CounterMetric ToCounterMetric(this CounterMetricsMask metrics)
        {
            switch (metrics)
            {
                case CounterMetricsMask.CountMetric:
                    return CounterMetric.Count;
                case CounterMetricsMask.SumMetric:
                    return CounterMetric.Sum;
                case CounterMetricsMask.GuestsCountMetric:
                    return CounterMetric.GuestsCount;
                case CounterMetricsMask.BalanceMetric:
                    return CounterMetric.Balance;
                default:
                    throw new ArgumentOutOfRangeException(nameof(metrics), metrics, null);
            }
        }

        public static CounterMetricsMask ToCounterMetricsMask(this CounterMetric metric)
        {
            switch (metric)
            {
                case CounterMetric.Count:
                    return CounterMetricsMask.CountMetric;
                case CounterMetric.Sum:
                    return CounterMetricsMask.SumMetric;
                case CounterMetric.GuestsCount:
                    return CounterMetricsMask.GuestsCountMetric;
                case CounterMetric.Balance:
                    return CounterMetricsMask.BalanceMetric;
                default:
                    throw new ArgumentOutOfRangeException(nameof(metric), metric, null);
            }
        }

        /// <summary>
        /// An empty array gives the empty mask, and duplicate metrics are harmless.
        /// </summary>
        public static CounterMetricsMask ToCounterMetricsMask(this CounterMetric[] metrics)
        {
            var metricsMask = default(CounterMetricsMask);
            foreach (var metric in metrics)
            {
                metricsMask |= metric.ToCounterMetricsMask();
            }
            return metricsMask;
        }

        /// <summary>
        /// Yields each set flag in the order EnumUtils returns the values. Any zero-valued member
        /// is skipped because masking with it gives zero. A flag without a metric mapping makes
        /// ToCounterMetric throw while the sequence is being enumerated.
        /// </summary>
        public static IEnumerable<CounterMetric> ToCounterMetrics(this CounterMetricsMask metricsMask)
        {
            foreach (var mask in EnumUtils<CounterMetricsMask>.GetValues())
            {
                if ((metricsMask & mask) != 0)
                {
                    yield return ToCounterMetric(mask);
                }
            }
        }

        /// <summary>
        /// The period must carry exactly one flag, so that each metric's check below tests a single
        /// period.
        /// </summary>
        public static bool IsMetricSupported(CounterPeriodsMask period, CounterMetric metric)
        {
            if (!BitwiseHelper.CheckOnlyOneBitIsSet((int)period))
            {
                throw new ArgumentOutOfRangeException(nameof(period), period, "Period contains more then one flags in mask.");
            }
            switch (metric)
            {
                case CounterMetric.Count:
                case CounterMetric.Sum:
                    return (period & GuestCounterPeriodsMask) > 0;
                case CounterMetric.GuestsCount:
                    // The guest count metric exists only for the daily wallet counter.
                    return period == CounterPeriodsMask.DayMask;
                case CounterMetric.Balance:
                    return (period & UserWalletCounterPeriodsMask) > 0;
                default:
                    throw new ArgumentOutOfRangeException(nameof(metric), metric, "Unsupported counter metric.");
            }
        }
    }
}
