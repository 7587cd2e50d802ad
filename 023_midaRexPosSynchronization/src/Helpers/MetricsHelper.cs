/*
 * Converts execution-time counters into transfer objects holding the call count and the mean
 * milliseconds per call.
 */
using System.Collections.Generic;
using System.Linq;
using midaRex.Pos.Synchronization.Metrics;
using Quarimex.Server.Contracts.Data.Monitoring;

namespace midaRex.Pos.Synchronization.Helpers
{
	public static class MetricsHelper
	{
		public static Dictionary<string, PosExecTimeData> ToDto(this IDictionary<string, ExecTimeData> data)
		{
			return data.ToDictionary(
				pair => pair.Key,
				pair => pair.Value.Count == 0
					? new PosExecTimeData(pair.Value.Count, 0)
					: new PosExecTimeData(pair.Value.Count, (double)pair.Value.TotalTimeMs / pair.Value.Count));
		}
	}
}
