/*
 * Tracks, per operation name, how many times an operation ran and its total milliseconds, with
 * cache-served and non-cached runs kept in two separate dictionaries. AddExecTimeMetric picks the
 * dictionary by its flag, fetches or creates the entry, then bumps its count and time. GetMetrics
 * returns that same live dictionary rather than a copy, so later additions and Clear show through
 * it.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Brarovo.Framework.Common;

namespace midaRex.Pos.Synchronization.Metrics
{
    /// <summary>Время выполнения метода</summary>
    public class ExecTimeData
    {
        /// <summary>Сколько раз было выполнено</summary>
        public int Count { get; protected set; }

        /// <summary>Общее потраченное время</summary>
        public long TotalTimeMs { get; protected set; }

        public void CountInc()
        {
            ++Count;
        }

        public void TimeInc(long timeMs)
        {
            TotalTimeMs += timeMs;
        }
    }

    public class ExecTimeMetricService : IExecTimeMetricService
    {
        private readonly IDictionary<string, ExecTimeData> execTimeByCache = new ConcurrentDictionary<string, ExecTimeData>();
        private readonly IDictionary<string, ExecTimeData> execTimeNoCache = new ConcurrentDictionary<string, ExecTimeData>();

        public void AddExecTimeMetric(string operationName, long timeMs, bool byCache)
        {
            // Each name has at most one entry per dictionary, and the same name can have separate
            // totals in both.
            var execTimeData = byCache ? execTimeByCache.GetOrAdd(operationName, on => new ExecTimeData()) : execTimeNoCache.GetOrAdd(operationName, on => new ExecTimeData());

            execTimeData.CountInc();
            execTimeData.TimeInc(timeMs);
        }

        public IDictionary<string, ExecTimeData> GetMetrics(bool byCache)
        {
            return byCache ? execTimeByCache : execTimeNoCache;
        }

        public void Clear()
        {
            execTimeByCache.Clear();
            execTimeNoCache.Clear();
        }
    }
}
