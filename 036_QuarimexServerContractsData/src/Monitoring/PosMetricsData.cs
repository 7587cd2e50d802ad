using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Monitoring
{
    /// <summary>
    /// The execution-time metrics a POS sends to main (sendPosMetrics), with its CRM id.
    /// </summary>
    [DataContract(Name = "posMetricsData")]
    public class PosMetricsData
    {
        [DataMember(Name = "crmId")]
        public string CrmId { get; set; }

        [DataMember(Name = "execTimeMetrics")]
        public PosExecTimeMetrics ExecTimeMetrics { get; set; }
    }
}
