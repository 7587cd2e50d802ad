/*
 * Translates counter enums from two outside sources, the server synchronization contracts and the
 * loyalty program engine, into the POS domain's own CounterMetric and CounterPeriod types. Each
 * method is an extension on its source enum and maps it through a switch, member by member and by
 * name, not by numeric value. This means the source and domain enums may number their members
 * differently without breaking the mapping. Any value that has no case, such as an integer cast
 * into the enum, throws ArgumentOutOfRangeException instead of falling back to a silent default.
 */
using System;
using Quarimex.Pos.Domain.BO.Counter;

namespace Quarimex.Pos.Converters.Counters
{
    /// <summary>
    /// None of the methods keep state. Making the class static lets them be called as extension
    /// methods directly on the source enum values.
    /// </summary>
    public static class CounterConverter
    {
        /// <summary>
        /// Maps a server counter metric to the domain metric of the same name, for example the
        /// server's OperationsCount to the domain's OperationsCount. Only the four members listed
        /// below are handled.
        /// </summary>
        public static CounterMetric FromApi(this Quarimex.Server.Contracts.Data.Synchronize.Counters.CounterMetric metric)
        {
            switch (metric)
            {
                case Quarimex.Server.Contracts.Data.Synchronize.Counters.CounterMetric.Sum:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterMetric.Sum;
                case Quarimex.Server.Contracts.Data.Synchronize.Counters.CounterMetric.OperationsCount:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterMetric.OperationsCount;
                case Quarimex.Server.Contracts.Data.Synchronize.Counters.CounterMetric.DaysCount:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterMetric.DaysCount;
                case Quarimex.Server.Contracts.Data.Synchronize.Counters.CounterMetric.VisitsCount:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterMetric.VisitsCount;
                // Reached for any metric not listed above. The exception carries the parameter
                // name and the offending value, so a log shows which value arrived.
                default:
                    throw new ArgumentOutOfRangeException("metric", metric, null);
            }
        }

        /// <summary>
        /// Maps a server counter period to the domain period of the same name. All eight listed
        /// members, from AllTime to LimitedOperationsCount, have their own case.
        /// </summary>
        public static CounterPeriod FromApi(this Quarimex.Server.Contracts.Data.Synchronize.Counters.CounterPeriod period)
        {
            switch (period)
            {
                case Quarimex.Server.Contracts.Data.Synchronize.Counters.CounterPeriod.AllTime:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterPeriod.AllTime;
                case Quarimex.Server.Contracts.Data.Synchronize.Counters.CounterPeriod.LastMonth:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterPeriod.LastMonth;
                case Quarimex.Server.Contracts.Data.Synchronize.Counters.CounterPeriod.LastTwoMonth:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterPeriod.LastTwoMonth;
                case Quarimex.Server.Contracts.Data.Synchronize.Counters.CounterPeriod.Month:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterPeriod.Month;
                case Quarimex.Server.Contracts.Data.Synchronize.Counters.CounterPeriod.Quarter:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterPeriod.Quarter;
                case Quarimex.Server.Contracts.Data.Synchronize.Counters.CounterPeriod.HalfOfYear:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterPeriod.HalfOfYear;
                case Quarimex.Server.Contracts.Data.Synchronize.Counters.CounterPeriod.Year:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterPeriod.Year;
                case Quarimex.Server.Contracts.Data.Synchronize.Counters.CounterPeriod.LimitedOperationsCount:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterPeriod.LimitedOperationsCount;
                // Any period outside the eight cases throws, with the unexpected value attached to
                // the exception.
                default:
                    throw new ArgumentOutOfRangeException("period", period, null);
            }
        }

        /// <summary>
        /// Performs the same mapping as the server overload but takes the engine's period enum as
        /// its source. The different method name lets a caller choose the source explicitly. Both
        /// switches need a case for every period the domain enum should receive.
        /// </summary>
        public static CounterPeriod FromEngine(this LoyaltyProgramEngine.Context.Counter.CounterPeriod period)
        {
            switch (period)
            {
                case LoyaltyProgramEngine.Context.Counter.CounterPeriod.AllTime:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterPeriod.AllTime;
                case LoyaltyProgramEngine.Context.Counter.CounterPeriod.LastMonth:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterPeriod.LastMonth;
                case LoyaltyProgramEngine.Context.Counter.CounterPeriod.LastTwoMonth:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterPeriod.LastTwoMonth;
                case LoyaltyProgramEngine.Context.Counter.CounterPeriod.Month:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterPeriod.Month;
                case LoyaltyProgramEngine.Context.Counter.CounterPeriod.Quarter:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterPeriod.Quarter;
                case LoyaltyProgramEngine.Context.Counter.CounterPeriod.HalfOfYear:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterPeriod.HalfOfYear;
                case LoyaltyProgramEngine.Context.Counter.CounterPeriod.Year:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterPeriod.Year;
                case global::LoyaltyProgramEngine.Context.Counter.CounterPeriod.LimitedOperationsCount:
                    return global::Quarimex.Pos.Domain.BO.Counter.CounterPeriod.LimitedOperationsCount;
                // An engine period with no case throws here rather than being mapped to a guessed
                // domain period.
                default:
                    throw new ArgumentOutOfRangeException("period", period, null);
            }
        }
    }
}
