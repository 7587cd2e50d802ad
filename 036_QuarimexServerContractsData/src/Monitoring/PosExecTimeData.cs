/*
 * Carries POS execution-time metrics as data contracts. PosExecTimeMetrics holds two string-keyed
 * dictionaries of PosExecTimeData, one for executions with cache and one without, and each entry
 * pairs a count with an average time in milliseconds.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Monitoring
{
    [DataContract(Name = "posExecTimeData")]
    public class PosExecTimeData
    {
        public PosExecTimeData()
        {
        }

        public PosExecTimeData(int count, double avgExecTimeMs)
        {
            Count = count;
            AvgExecTimeMs = avgExecTimeMs;
        }

        [DataMember(Name = "count")]
        public int Count { get; set; }

        [DataMember(Name = "avgExecTimeMs")]
        public double AvgExecTimeMs { get; set; }
    }

    [DataContract(Name = "posExecTimeMetrics")]
    public class PosExecTimeMetrics
    {
        [DataMember(Name = "execTimeByCache")]
        public Dictionary<string, PosExecTimeData> ExecTimeByCache { get; set; }

        [DataMember(Name = "execTimeNoCache")]
        public Dictionary<string, PosExecTimeData> ExecTimeNoCache { get; set; }
    }
}
