/*
 * Converts between the counter period, period mask, metric, metric mask and affected-counter
 * enums, and computes where a period's time window starts relative to a given instant. A window
 * check runs IsDateTimeInPeriod → GetStartOfPeriod → Round to midnight → SubtractPeriod.
 * SubtractPeriod either aligns to a calendar boundary for WeekBegin and MonthBegin, or steps back
 * the period's fixed length minus one day so that today is the window's last day. The static
 * arrays and masks split periods into a guest order set and a user wallet set, and
 * IsMetricSupported uses those masks to decide which periods each metric may be counted over.
 * Static fields initialize in textual order, so the derived day list and masks depend on the
 * fields declared above them.
 */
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
        /// <summary>
        /// Fixed lengths returned by ToTimeSpan: a month is always 30 days, a quarter 90 and a year
        /// 365, whatever the calendar says.
        /// </summary>
        public static readonly TimeSpan OneDay = TimeSpan.FromDays(1);
        public static readonly TimeSpan DaysInAWeek = TimeSpan.FromDays(7);
        public static readonly TimeSpan DaysInAMonth = TimeSpan.FromDays(30);
        public static readonly TimeSpan DaysInThreeMonths = TimeSpan.FromDays(90);
        public static readonly TimeSpan DaysInAYear = TimeSpan.FromDays(365);

        /// <summary>
        /// The five custom periods, which have no length in this class; SubtractPeriod rejects them
        /// and ToTimeSpan throws for them.
        /// </summary>
        public static readonly CounterPeriod[] CustomPeriods =
        {
            CounterPeriod.Custom0, CounterPeriod.Custom1, CounterPeriod.Custom2, CounterPeriod.Custom3,
            CounterPeriod.Custom4
        };

        /// <summary>
        /// Periods tracked for order count and order sum counters. It includes MonthBegin but not
        /// WeekBegin, which matches the order entries ToCounterPeriod accepts for AffectedCounters.
        /// </summary>
        public static readonly CounterPeriod[] GuestCounterPeriods =
        {
            CounterPeriod.AllTime,
            CounterPeriod.Day,
            CounterPeriod.Week,
            CounterPeriod.Month,
            CounterPeriod.Quarter,
            CounterPeriod.Year,
            CounterPeriod.MonthBegin,
            CounterPeriod.Custom0,
            CounterPeriod.Custom1,
            CounterPeriod.Custom2,
            CounterPeriod.Custom3,
            CounterPeriod.Custom4
        };

        /// <summary>
        /// Periods tracked for wallet counters; IsGranularPeriodOrDay is true for each of the
        /// three.
        /// </summary>
        public static readonly CounterPeriod[] UserWalletCounterPeriods =
        {
            CounterPeriod.Day,
            CounterPeriod.WeekBegin,
            CounterPeriod.MonthBegin
        };

        /// <summary>
        /// Keeps only the guest periods with a fixed length, giving the day counts 1, 7, 30, 90 and
        /// 365 for Day, Week, Month, Quarter and Year. AllTime and the custom periods are excluded
        /// because ToTimeSpan throws for them. This must stay below the TimeSpan fields, since
        /// ToTimeSpan reads them and static initializers run in textual order; read earlier, they
        /// would still be zero.
        /// </summary>
        public static readonly int[] StandardFixedPeriodsInDays = GuestCounterPeriods
            .Except(CustomPeriods.Concat(new[] { CounterPeriod.AllTime, CounterPeriod.MonthBegin, CounterPeriod.WeekBegin }))
            .Select(x => (int)x.ToTimeSpan().TotalDays)
            .ToArray();

        /// <summary>
        /// Each of these ORs the flags of one array through the array overload of
        /// ToCounterPeriodsMask; IsCustomPeriod and IsMetricSupported test bits against them.
        /// </summary>
        public static readonly CounterPeriodsMask CustomPeriodsMask = CustomPeriods.ToCounterPeriodsMask();
        public static readonly CounterPeriodsMask GuestCounterPeriodsMask = GuestCounterPeriods.ToCounterPeriodsMask();
        public static readonly CounterPeriodsMask UserWalletCounterPeriodsMask = UserWalletCounterPeriods.ToCounterPeriodsMask();

        /// <summary>
        /// One single-flag mask per period, in the same order as the source array, for code that
        /// needs the flags one at a time rather than combined.
        /// </summary>
        public static readonly CounterPeriodsMask[] MasksForCustomPeriods =
            CustomPeriods.Select(mask => mask.ToCounterPeriodsMask()).ToArray();

        public static readonly CounterPeriodsMask[] MasksForGuestCounterPeriods =
            GuestCounterPeriods.Select(mask => mask.ToCounterPeriodsMask()).ToArray();

        public static readonly CounterPeriodsMask[] MasksForUserWalletCounterPeriods =
            UserWalletCounterPeriods.Select(mask => mask.ToCounterPeriodsMask()).ToArray();

        /// <summary>
        /// Order count and order sum, the metrics IsMetricSupported allows over guest periods.
        /// </summary>
        public const CounterMetricsMask GuestCounterMetricsMask = CounterMetricsMask.OrdersCount | CounterMetricsMask.OrdersSum;

        /// <summary>
        /// Refill count and wallet payment, the metrics IsMetricSupported limits to Day or to the
        /// wallet periods.
        /// </summary>
        public const CounterMetricsMask UserWalletCounterMetricsMask = CounterMetricsMask.RefillWalletCount |
                                                                          CounterMetricsMask.PayFromWallet;

        /// <summary>
        /// Removes the time of day but keeps the offset, so 15:30 at +03:00 becomes 00:00 at +03:00
        /// on the same local day. Every window start is measured from this midnight.
        /// </summary>
        public static DateTimeOffset Round(this DateTimeOffset updateTime)
        {
            return updateTime.Add(-updateTime.TimeOfDay);
        }

        /// <summary>
        /// Returns the first instant of a window that ends on dt's day. WeekBegin and MonthBegin go
        /// to DateTimeHelper, with Monday passed as the week's first day. Custom0–Custom4 throw
        /// ArgumentException. Every other period falls through to the fixed-length arithmetic
        /// below, where AllTime and unlisted values throw ArgumentOutOfRangeException from
        /// ToTimeSpan.
        /// </summary>
        public static DateTimeOffset SubtractPeriod(this DateTimeOffset dt, CounterPeriod period)
        {
            switch (period)
            {
                case CounterPeriod.WeekBegin:
                    return DateTimeHelper.WeekBegin(dt, DayOfWeek.Monday);
                case CounterPeriod.MonthBegin:
                    return DateTimeHelper.MonthBegin(dt);
                case CounterPeriod.Custom0:
                case CounterPeriod.Custom1:
                case CounterPeriod.Custom2:
                case CounterPeriod.Custom3:
                case CounterPeriod.Custom4:
                    throw new ArgumentException($"This method can't be used for custom counter periods. Requested period: {period}.");
            }

            // Example: Week is 7 days, so 6 days are subtracted. From Wednesday midnight the start
            // is the previous Thursday midnight, and Thursday through Wednesday is seven calendar
            // days. For Day nothing is subtracted and dt comes back unchanged.
            var timeSpanToSubtract = period.ToTimeSpan().Subtract(OneDay); //Это т.к. текущий день в период включается ровно на длину TimeSpan меньше на один день.
            return dt.Add(-timeSpanToSubtract);
        }

        /// <summary>
        /// The mask must hold exactly one flag, because ToCounterPeriod throws for any combination.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DateTimeOffset SubtractPeriod(this DateTimeOffset dt, CounterPeriodsMask period)
        {
            return dt.SubtractPeriod(period.ToCounterPeriod());
        }

        /// <summary>
        /// Uses the same arithmetic as the fixed-length branch above, but for any day count and
        /// with no custom or calendar handling. For days = 30, 29 days are subtracted; for days =
        /// 1, dt is returned as is.
        /// </summary>
        public static DateTimeOffset SubtractPeriod(this DateTimeOffset dt, int days)
        {
            var timeSpanToSubtract = TimeSpan.FromDays(days).Subtract(OneDay); //Это т.к. текущий день в период включается ровно на длину TimeSpan меньше на один день.
            return dt.Add(-timeSpanToSubtract);
        }

        /// <summary>
        /// True only for WeekBegin and MonthBegin, the two periods whose start SubtractPeriod takes
        /// from a calendar boundary instead of a fixed length.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsGranularPeriod(this CounterPeriod period)
        {
            switch (period)
            {
                case CounterPeriod.WeekBegin:
                case CounterPeriod.MonthBegin:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// IsGranularPeriod plus Day; together these are exactly the three
        /// UserWalletCounterPeriods.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsGranularPeriodOrDay(this CounterPeriod period)
        {
            switch (period)
            {
                case CounterPeriod.Day:
                case CounterPeriod.WeekBegin:
                case CounterPeriod.MonthBegin:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Repeats the contents of StandardFixedPeriodsInDays as literals, so if a fixed length
        /// above changes, this list must change with it.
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

        /// <summary>
        /// Compares numeric enum values, so any value from Custom0 to Custom4 inclusive counts as
        /// custom; this relies on those members being numbered in that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsCustomPeriod(this CounterPeriod period)
        {
            return period >= CounterPeriod.Custom0 && period <= CounterPeriod.Custom4;
        }

        /// <summary>
        /// True when the mask has any custom flag, even alongside other flags; unlike the mapping
        /// methods, this accepts combined masks.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsCustomPeriod(this CounterPeriodsMask period)
        {
            return (period & CustomPeriodsMask) > 0;
        }

        /// <summary>
        /// Reduces the counter to its period first, so the order count and sum counters for the
        /// same custom period give the same answer. Counters that ToCounterPeriod does not list
        /// throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsCustomPeriod(this AffectedCounters affectedCounters)
        {
            return affectedCounters.ToCounterPeriod().IsCustomPeriod();
        }

        /// <summary>
        /// Not an extension method; it applies the same inclusive range check as the CounterPeriod
        /// overload, but to OrderHistoryPeriod.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsCustomPeriod(OrderHistoryPeriod period)
        {
            return period >= OrderHistoryPeriod.Custom0 && period <= OrderHistoryPeriod.Custom4;
        }

        /// <summary>
        /// Tests whether dateTime falls in the window for period that ends on now's day.
        /// </summary>
        public static bool IsDateTimeInPeriod(DateTimeOffset dateTime, DateTimeOffset now, CounterPeriod period)
        {
            //Во всех случаях возвращаются true, если период - life
            if (period == CounterPeriod.AllTime)
            {
                // AllTime has to be answered here, because GetStartOfPeriod would reach
                // ToTimeSpan, which has no AllTime case and throws.
                return true;
            }
            // The value is the earliest instant still inside the period. Anything at or after it
            // counts as in the period, and later dates are not capped by now.
            var startOfPeriod = GetStartOfPeriod(now, period);
            return dateTime.CompareTo(startOfPeriod) >= 0;
        }

        /// <summary>
        /// The AllTime shortcut fires only for a mask exactly equal to AllTime; a mask with several
        /// flags throws later in ToCounterPeriod.
        /// </summary>
        public static bool IsDateTimeInPeriod(DateTimeOffset dateTime, DateTimeOffset now, CounterPeriodsMask period)
        {
            //Во всех случаях возвращаются true, если период - life
            if (period == CounterPeriodsMask.AllTime)
            {
                return true;
            }
            var startOfPeriod = GetStartOfPeriod(now, period);
            return dateTime.CompareTo(startOfPeriod) >= 0;
        }

        /// <summary>
        /// Day-count form with no AllTime shortcut. Example: with periodDays = 7 and now a
        /// Wednesday at 15:30, the start is the previous Thursday at 00:00. A time on that Thursday
        /// morning is inside; a time late on the Wednesday a week earlier is outside.
        /// </summary>
        public static bool IsDateTimeInPeriod(DateTimeOffset dateTime, DateTimeOffset now, int periodDays)
        {
            var startOfPeriod = GetStartOfPeriod(now, periodDays);
            return dateTime.CompareTo(startOfPeriod) >= 0;
        }

        /// <summary>
        /// Because now is rounded before the subtraction, the result is always a midnight, and the
        /// window covers whole days whatever time of day now holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DateTimeOffset GetStartOfPeriod(DateTimeOffset now, CounterPeriod period)
        {
            //Взять начало текущего дня, а затем отнять период и таким образом получить последний день анализируемого периода.
            return now.Round().SubtractPeriod(period);
        }

        /// <summary>
        /// The mask reaches ToCounterPeriod inside SubtractPeriod, so it must be a single flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DateTimeOffset GetStartOfPeriod(DateTimeOffset now, CounterPeriodsMask period)
        {
            //Взять начало текущего дня, а затем отнять период и таким образом получить последний день анализируемого периода.
            return now.Round().SubtractPeriod(period);
        }

        /// <summary>
        /// Gives the same result as now.Round().SubtractPeriod(periodDays): midnight of now's day
        /// minus periodDays − 1 days.
        /// </summary>
        public static DateTimeOffset GetStartOfPeriod(DateTimeOffset now, int periodDays)
        {
            var timeSpanToSubtract = TimeSpan.FromDays(periodDays).Subtract(OneDay); //Это т.к. текущий день в период включается ровно на длину TimeSpan меньше на один день.
            return now.Round().Add(-timeSpanToSubtract);
        }

        /// <summary>
        /// Fixed periods return the constants above. AllTime, the custom periods and any other
        /// value throw ArgumentOutOfRangeException, which is why the window methods need their own
        /// AllTime check.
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
                case CounterPeriod.Quarter:
                    return DaysInThreeMonths;
                case CounterPeriod.Year:
                    return DaysInAYear;
                case CounterPeriod.WeekBegin:
                    // Counts the days of the current week so far, including today, from the
                    // SystemTime.NowOffset clock rather than from any argument, so the value
                    // changes from day to day. If the week start is Monday midnight and today is
                    // Wednesday, the difference is 2 days and the result 3. GetStartOfPeriod does
                    // not call ToTimeSpan for WeekBegin, so this does not recurse.
                    return TimeSpan.FromDays((DateTimeHelper.StartOfTheDay(SystemTime.NowOffset) - GetStartOfPeriod(SystemTime.NowOffset, CounterPeriod.WeekBegin)).TotalDays + 1);
                case CounterPeriod.MonthBegin:
                    // Works the same way for the month: if the month starts on the 1st and today
                    // is the 10th, the difference is 9 days and the result 10.
                    return TimeSpan.FromDays((DateTimeHelper.StartOfTheDay(SystemTime.NowOffset) - GetStartOfPeriod(SystemTime.NowOffset, CounterPeriod.MonthBegin)).TotalDays + 1);
                default:
                    throw new ArgumentOutOfRangeException(nameof(period), period, null);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TimeSpan ToTimeSpan(this CounterPeriodsMask period)
        {
            return period.ToCounterPeriod().ToTimeSpan();
        }

        /// <summary>
        /// Maps each of the 13 periods one-to-one onto its single-flag mask; ToCounterPeriod below
        /// is the inverse.
        /// </summary>
        public static CounterPeriodsMask ToCounterPeriodsMask(this CounterPeriod period)
        {
            switch (period)
            {
                case CounterPeriod.AllTime:
                    return CounterPeriodsMask.AllTime;
                case CounterPeriod.Day:
                    return CounterPeriodsMask.Day;
                case CounterPeriod.Week:
                    return CounterPeriodsMask.Week;
                case CounterPeriod.Month:
                    return CounterPeriodsMask.Month;
                case CounterPeriod.Quarter:
                    return CounterPeriodsMask.Quarter;
                case CounterPeriod.Year:
                    return CounterPeriodsMask.Year;
                case CounterPeriod.WeekBegin:
                    return CounterPeriodsMask.WeekBegin;
                case CounterPeriod.MonthBegin:
                    return CounterPeriodsMask.MonthBegin;
                case CounterPeriod.Custom0:
                    return CounterPeriodsMask.Custom0;
                case CounterPeriod.Custom1:
                    return CounterPeriodsMask.Custom1;
                case CounterPeriod.Custom2:
                    return CounterPeriodsMask.Custom2;
                case CounterPeriod.Custom3:
                    return CounterPeriodsMask.Custom3;
                case CounterPeriod.Custom4:
                    return CounterPeriodsMask.Custom4;
                default:
                    throw new ArgumentOutOfRangeException(nameof(period), period, null);
            }
        }

        /// <summary>
        /// Maps the counter to its period and then to that period's flag; the metric part of the
        /// counter is dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static CounterPeriodsMask ToCounterPeriodsMask(this AffectedCounters affectedCounters)
        {
            return affectedCounters.ToCounterPeriod().ToCounterPeriodsMask();
        }

        /// <summary>
        /// Accepts only a mask equal to one listed flag. A combined mask such as Day | Week, or any
        /// other value, throws ArgumentOutOfRangeException. Every mask overload here that stands
        /// for one period passes through this method.
        /// </summary>
        public static CounterPeriod ToCounterPeriod(this CounterPeriodsMask periods)
        {
            switch (periods)
            {
                case CounterPeriodsMask.AllTime:
                    return CounterPeriod.AllTime;
                case CounterPeriodsMask.Day:
                    return CounterPeriod.Day;
                case CounterPeriodsMask.Week:
                    return CounterPeriod.Week;
                case CounterPeriodsMask.Month:
                    return CounterPeriod.Month;
                case CounterPeriodsMask.Quarter:
                    return CounterPeriod.Quarter;
                case CounterPeriodsMask.Year:
                    return CounterPeriod.Year;
                case CounterPeriodsMask.WeekBegin:
                    return CounterPeriod.WeekBegin;
                case CounterPeriodsMask.MonthBegin:
                    return CounterPeriod.MonthBegin;
                case CounterPeriodsMask.Custom0:
                    return CounterPeriod.Custom0;
                case CounterPeriodsMask.Custom1:
                    return CounterPeriod.Custom1;
                case CounterPeriodsMask.Custom2:
                    return CounterPeriod.Custom2;
                case CounterPeriodsMask.Custom3:
                    return CounterPeriod.Custom3;
                case CounterPeriodsMask.Custom4:
                    return CounterPeriod.Custom4;
                default:
                    throw new ArgumentOutOfRangeException(nameof(periods), periods, null);
            }
        }

        /// <summary>
        /// Drops the metric and keeps the period, so the count and sum counters of a period agree:
        /// OrdersCountMonth and OrdersSumMonth both give Month. Wallet counters map only to Day,
        /// WeekBegin and MonthBegin, and unlisted counters throw.
        /// </summary>
        public static CounterPeriod ToCounterPeriod(this AffectedCounters affectedCounters)
        {
            switch (affectedCounters)
            {
                case AffectedCounters.OrdersCountAllTime:
                    return CounterPeriod.AllTime;
                case AffectedCounters.OrdersCountDay:
                    return CounterPeriod.Day;
                case AffectedCounters.OrdersCountWeek:
                    return CounterPeriod.Week;
                case AffectedCounters.OrdersCountMonth:
                    return CounterPeriod.Month;
                case AffectedCounters.OrdersCountQuarter:
                    return CounterPeriod.Quarter;
                case AffectedCounters.OrdersCountYear:
                    return CounterPeriod.Year;
                case AffectedCounters.OrdersCountMonthBegin:
                    return CounterPeriod.MonthBegin;
                case AffectedCounters.OrdersSumAllTime:
                    return CounterPeriod.AllTime;
                case AffectedCounters.OrdersSumDay:
                    return CounterPeriod.Day;
                case AffectedCounters.OrdersSumWeek:
                    return CounterPeriod.Week;
                case AffectedCounters.OrdersSumMonth:
                    return CounterPeriod.Month;
                case AffectedCounters.OrdersSumQuarter:
                    return CounterPeriod.Quarter;
                case AffectedCounters.OrdersSumYear:
                    return CounterPeriod.Year;
                case AffectedCounters.OrdersSumMonthBegin:
                    return CounterPeriod.MonthBegin;
                case AffectedCounters.OrdersCountCustom0:
                    return CounterPeriod.Custom0;
                case AffectedCounters.OrdersCountCustom1:
                    return CounterPeriod.Custom1;
                case AffectedCounters.OrdersCountCustom2:
                    return CounterPeriod.Custom2;
                case AffectedCounters.OrdersCountCustom3:
                    return CounterPeriod.Custom3;
                case AffectedCounters.OrdersCountCustom4:
                    return CounterPeriod.Custom4;
                case AffectedCounters.OrdersSumCustom0:
                    return CounterPeriod.Custom0;
                case AffectedCounters.OrdersSumCustom1:
                    return CounterPeriod.Custom1;
                case AffectedCounters.OrdersSumCustom2:
                    return CounterPeriod.Custom2;
                case AffectedCounters.OrdersSumCustom3:
                    return CounterPeriod.Custom3;
                case AffectedCounters.OrdersSumCustom4:
                    return CounterPeriod.Custom4;
                case AffectedCounters.RefillWalletCountDay:
                    return CounterPeriod.Day;
                case AffectedCounters.PayFromWalletDay:
                    return CounterPeriod.Day;
                case AffectedCounters.PayFromWalletWeekBegin:
                    return CounterPeriod.WeekBegin;
                case AffectedCounters.PayFromWalletMonthBegin:
                    return CounterPeriod.MonthBegin;
                default:
                    throw new ArgumentOutOfRangeException(nameof(affectedCounters), affectedCounters, null);
            }
        }

        /// <summary>
        /// ORs each period's flag into one mask. An empty array gives default(CounterPeriodsMask),
        /// which is zero, and repeated periods add nothing. A null array throws from the foreach.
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
        /// Inverse of ToCounterMetricsMask for a single flag. A mask with several metrics, or any
        /// unlisted value, throws, so split a combined mask with ToCounterMetrics first.
        /// </summary>
        public static CounterMetric ToCounterMetric(this CounterMetricsMask metrics)
        {
            switch (metrics)
            {
                case CounterMetricsMask.OrdersCount:
                    return CounterMetric.OrdersCount;
                case CounterMetricsMask.OrdersSum:
                    return CounterMetric.OrdersSum;
                case CounterMetricsMask.RefillWalletCount:
                    return CounterMetric.RefillWalletCount;
                case CounterMetricsMask.PayFromWallet:
                    return CounterMetric.PayFromWallet;
                default:
                    throw new ArgumentOutOfRangeException(nameof(metrics), metrics, null);
            }
        }

        public static CounterMetricsMask ToCounterMetricsMask(this CounterMetric metric)
        {
            switch (metric)
            {
                case CounterMetric.OrdersCount:
                    return CounterMetricsMask.OrdersCount;
                case CounterMetric.OrdersSum:
                    return CounterMetricsMask.OrdersSum;
                case CounterMetric.RefillWalletCount:
                    return CounterMetricsMask.RefillWalletCount;
                case CounterMetric.PayFromWallet:
                    return CounterMetricsMask.PayFromWallet;
                default:
                    throw new ArgumentOutOfRangeException(nameof(metric), metric, null);
            }
        }

        /// <summary>
        /// Combines metrics the same way the period array overload combines periods: an empty array
        /// gives zero and repeats are harmless.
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
        /// Lazily yields one metric per flag set in metricsMask, in the order EnumUtils returns the
        /// enum's values. Nothing runs until the result is enumerated, so any exception from
        /// ToCounterMetric appears only then. Example: OrdersCount | OrdersSum yields OrdersCount,
        /// then OrdersSum.
        /// </summary>
        public static IEnumerable<CounterMetric> ToCounterMetrics(this CounterMetricsMask metricsMask)
        {
            foreach (var mask in EnumUtils<CounterMetricsMask>.GetValues())
            {
                // Every enum value that overlaps the input is passed to ToCounterMetric, so a
                // composite member in CounterMetricsMask would make enumeration throw; a
                // zero-valued member never passes this test.
                if ((metricsMask & mask) != 0)
                {
                    yield return ToCounterMetric(mask);
                }
            }
        }

        /// <summary>
        /// Decides whether metric may be counted over the one period given as a mask. Order count
        /// and sum accept any guest period, refill count only Day, and wallet payment Day,
        /// WeekBegin or MonthBegin. Example: PayFromWallet with WeekBegin gives true, and
        /// OrdersCount with WeekBegin gives false.
        /// </summary>
        public static bool IsMetricSupported(CounterPeriodsMask period, CounterMetric metric)
        {
            // Combined masks are rejected up front so that each bit test below answers for exactly
            // one period.
            if (!BitwiseHelper.CheckOnlyOneBitIsSet((int)period))
            {
                throw new ArgumentOutOfRangeException(nameof(period), period, "Period contains more then one flags in mask.");
            }
            switch (metric)
            {
                case CounterMetric.OrdersCount:
                case CounterMetric.OrdersSum:
                    return (period & GuestCounterPeriodsMask) > 0;
                case CounterMetric.RefillWalletCount:
                    return period == CounterPeriodsMask.Day;
                case CounterMetric.PayFromWallet:
                    return (period & UserWalletCounterPeriodsMask) > 0;
                default:
                    throw new ArgumentOutOfRangeException(nameof(metric), metric, "Unsupported counter metric.");
            }
        }
    }
}
