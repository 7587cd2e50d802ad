/*
 * ChangeCounterValueTransactionInfo describes one change of Diff to a counter metric for a
 * specific login info. ChangeCounterValueTransactionSums holds the total Diff per login info and
 * metric. The Deconstruct extension lets a sums row be unpacked into a tuple.
 */
using System;

namespace jalneLio.Domain.DAL.Counter
{
    public class ChangeCounterValueTransactionInfo
    {
        /// <summary>
        /// Lets derived classes create an instance without arguments and fill it through the
        /// protected setters.
        /// </summary>
        protected ChangeCounterValueTransactionInfo()
        {
        }

        public ChangeCounterValueTransactionInfo(
            Guid specificLoginInfoId,
            Guid counterMetricId,
            decimal diff,
            DateTimeOffset createdOn,
            bool affectedCounters)
        {
            SpecificLoginInfoId = specificLoginInfoId;
            CounterMetricId = counterMetricId;
            CreatedOn = createdOn;
            AffectedCounters = affectedCounters;
            Diff = diff;
        }

        public DateTimeOffset CreatedOn { get; protected set; }
        public Guid SpecificLoginInfoId { get; protected set; }
        public bool AffectedCounters { get; protected set; }
        public Guid CounterMetricId { get; protected set; }
        public decimal Diff { get; protected set; }
    }

    public class ChangeCounterValueTransactionSums
    {
        /// <summary>
        /// The constructor is public but every setter is protected, so plain outside code cannot
        /// assign values; they can only be set from derived classes or by means other than normal
        /// property assignment.
        /// </summary>
        public ChangeCounterValueTransactionSums()
        {
        }

        public Guid SpecificLoginInfoId { get; protected set; }
        public Guid CounterMetricId { get; protected set; }
        public decimal DiffSum { get; protected set; }
    }

    public static class ChangeCounterValueTransactionSumsExtensions
    {
        /// <summary>
        /// Enables var (sliId, metric, sum) = row, with the login info id first, then the metric,
        /// then the summed diff.
        /// </summary>
        public static void Deconstruct(this ChangeCounterValueTransactionSums value, out Guid sliId, out Guid metric,
            out decimal sum)
        {
            sliId = value.SpecificLoginInfoId;
            metric = value.CounterMetricId;
            sum = value.DiffSum;
        }
    }
}
