/*
 * Contract for recording and reading operation execution times, separated by a cache flag.
 */
using System.Collections.Generic;

namespace midaRex.Pos.Synchronization.Metrics
{
	public interface IExecTimeMetricService
	{
		void AddExecTimeMetric(string operationName, long timeMs, bool byCache);

		IDictionary<string, ExecTimeData> GetMetrics(bool byCache);
		
		void Clear();
	}
}
