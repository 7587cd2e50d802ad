/*
 * Monitoring event reporting that a terminal's availability flag changed, with the time, a CRM id,
 * and the terminal and agent ids. Values are set only through the constructor. The explicit
 * lower-case DataMember names fix the serialised keys, so renaming a property leaves the wire
 * format unchanged.
 */
using System;
using System.Runtime.Serialization;

using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;


namespace Quarimex.Pos.Domain.BO.Monitoring
{
    [DataContract]
    public class PosAvailabilityChangedEvent : PosEvent
    {
        public PosAvailabilityChangedEvent(DateTimeOffset? dateTimeOffset,
                                           string crmId,
                                           Guid terminalId,
                                           Guid agentId,
                                           bool value)
        {
            DateTimeOffset = dateTimeOffset;
            CrmId = crmId;
            TerminalId = terminalId;
            AgentId = agentId;
            Value = value;
        }


        [DataMember(Name = "dateTimeOffset")]
        public DateTimeOffset? DateTimeOffset { get; private set; }

        [DataMember(Name = "crmId")]
        public string CrmId { get; private set; }

        [DataMember(Name = "terminalId")]
        public Guid TerminalId { get; private set; }

        [DataMember(Name = "agentId")]
        public Guid AgentId { get; private set; }

        [DataMember(Name = "value")]
        public  bool Value { get; private set; }
    }
}
