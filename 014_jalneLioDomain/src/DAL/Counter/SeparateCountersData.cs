/*
 * Pairs a periods mask with a metrics mask in an immutable struct; Deconstruct allows var
 * (periods, metrics) = data, and default(SeparateCountersData) leaves both masks at zero.
 */
using jalneLio.Common.Enums;

namespace jalneLio.Domain.DAL.Counter
{
    public readonly struct SeparateCountersData
    {
        public SeparateCountersData(CounterPeriodsMask periodsMask, CounterMetricsMask metricsMask)
        {
            PeriodsMask = periodsMask;
            MetricsMask = metricsMask;
        }

        public CounterPeriodsMask PeriodsMask { get; }

        public CounterMetricsMask MetricsMask { get; }

        public void Deconstruct(out CounterPeriodsMask periods, out CounterMetricsMask metrics)
        {
            periods = PeriodsMask;
            metrics = MetricsMask;
        }
    }
}
