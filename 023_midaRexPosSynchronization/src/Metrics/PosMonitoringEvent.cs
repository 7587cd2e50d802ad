using System;
using Quarimex.Pos.Domain.BO.Monitoring;

namespace Quarimex.Server.Contracts.Data.Monitoring
{
    /// <summary>
    /// One monitoring event as the POS sends it to main (sendPosStats, as JSON); only the fields
    /// of its event type are filled.
    /// </summary>
    public class PosMonitoringEvent
    {
        public Guid Id { get; set; }

        public string PosLogin { get; set; }

        public Guid PosId { get; set; }

        public DateTime TimeUtc { get; set; }

        public EventType Type { get; set; }

        public int OfflineMinutes { get; set; }

        public string FailedPaymentReason { get; set; }

        public string Method { get; set; }

        public long ExecutionTime { get; set; }

        public string Message { get; set; }

        public Guid AgentId { get; set; }

        public Guid TerminalId { get; set; }

        public string CrmId { get; set; }

        public DateTime FrontTimeUtc { get; set; }

        public bool PosAvailabilityChangedEventValue { get; set; }

        public QuarimexFaultReason QuarimexFaultReason { get; set; }

        public string ErrorMessage { get; set; }
    }
}
