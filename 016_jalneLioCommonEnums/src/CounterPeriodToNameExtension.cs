// ReSharper disable once CheckNamespace
namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Turns a CounterPeriod into its name text by a plain switch, without reflection.
    /// </summary>
    public static class CounterPeriodToNameExtension
    {
        public static string ToName(this CounterPeriod period)
        {
            switch (period)
            {
                // The aliases DAY, WEEK and MONTH share values with Day, Week and Month, so they
                // reach these cases and return "Day", "Week" and "Month".
                case CounterPeriod.AllTime:
                    return "AllTime";
                case CounterPeriod.Day:
                    return "Day";
                case CounterPeriod.Week:
                    return "Week";
                case CounterPeriod.Month:
                    return "Month";
                case CounterPeriod.Quarter:
                    return "Quarter";
                case CounterPeriod.Year:
                    return "Year";
                case CounterPeriod.WeekBegin:
                    return "WeekBegin";
                case CounterPeriod.MonthBegin:
                    return "MonthBegin";
                case CounterPeriod.Custom0:
                    return "Custom0";
                case CounterPeriod.Custom1:
                    return "Custom1";
                case CounterPeriod.Custom2:
                    return "Custom2";
                case CounterPeriod.Custom3:
                    return "Custom3";
                case CounterPeriod.Custom4:
                    return "Custom4";
                default:
                    // Any value without a case, such as a number cast with no member, falls back
                    // to Enum.ToString, which gives its digits: (CounterPeriod)20 yields "20".
                    return period.ToString();
            }
        }
    }
}
