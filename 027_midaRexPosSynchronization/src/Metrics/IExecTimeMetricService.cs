/*
 * Records operation execution times in milliseconds, keeps them apart by a byCache flag, returns
 * them per flag as a dictionary, and clears them.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Quarimex.Pos.Domain;

namespace midaRex.Pos.Synchronization.Metrics
{
	public interface IExecTimeMetricService
	{
		void AddExecTimeMetric(string operationName, long timeMs, bool byCache);
		IDictionary<string, ExecTimeData> GetMetrics(bool byCache);
		void Clear();
	}
}
