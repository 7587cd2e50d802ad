/*
 * Collects per-operation execution counts and total times, kept in two separate maps depending on
 * whether the result came from a cache. Each call adds one to the count and the given time to the
 * total of the entry for that name, creating the entry on first use.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Brarovo.Framework.Common;

namespace midaRex.Pos.Synchronization.Metrics
{
    public class ExecTimeMetricService : IExecTimeMetricService
    {
        private readonly IDictionary<string, ExecTimeData> execTimeByCache = new ConcurrentDictionary<string, ExecTimeData>();
        private readonly IDictionary<string, ExecTimeData> execTimeNoCache = new ConcurrentDictionary<string, ExecTimeData>();

        public void AddExecTimeMetric(string operationName, long timeMs, bool byCache)
        {
            ExecTimeData execTimeData;
            if (!byCache)
            {
                execTimeData = execTimeNoCache.GetOrAdd(operationName, on => new ExecTimeData());
            }
            else
            {
                execTimeData = execTimeByCache.GetOrAdd(operationName, on => new ExecTimeData());
            }
            execTimeData.CountInc();
            execTimeData.TimeInc(timeMs);
        }

        public IDictionary<string, ExecTimeData> GetMetrics(bool byCache)
        {
            if (!byCache)
            {
                // The live map is returned, not a copy, so later additions and Clear are visible
                // through it.
                return execTimeNoCache;
            }
            return execTimeByCache;
        }

        public void Clear()
        {
            execTimeByCache.Clear();
            execTimeNoCache.Clear();
        }
    }
}
