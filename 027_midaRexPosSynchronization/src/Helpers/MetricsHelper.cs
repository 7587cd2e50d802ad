/*
 * Turns per-operation counters into transfer objects holding the call count and the average time
 * in milliseconds.
 */
using System.Collections.Generic;
using System.Linq;
using Quarimex.Server.Contracts.Data.Monitoring;
using midaRex.Pos.Synchronization.Metrics;

namespace midaRex.Pos.Synchronization.Helpers
{
    public static class MetricsHelper
    {
        /// <summary>
        /// With Count 4 and TotalTimeMs 1000 the average is 250.0; a zero count gives 0 instead of
        /// the NaN that 0/0 would produce.
        /// </summary>
        public static Dictionary<string, PosExecTimeData> ToDto(this IDictionary<string, ExecTimeData> data)
        {
            return data.ToDictionary(pair => pair.Key, pair => pair.Value.Count == 0 ? new PosExecTimeData(pair.Value.Count, 0) : new PosExecTimeData(pair.Value.Count, (double)pair.Value.TotalTimeMs / pair.Value.Count));
        }
    }
}
