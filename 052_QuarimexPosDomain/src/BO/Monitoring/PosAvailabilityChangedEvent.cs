/*
 * Monitoring event payload recording a change in a terminal's availability. It holds when the
 * change happened, the CRM id, the terminal and agent ids, and the new boolean value. The
 * constructor sets each property once. Each property is serialized under an explicit lower-case
 * name, so the JSON keys stay fixed even if the C# names change.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Domain.BO.Monitoring
{
    [DataContract]
    public class PosAvailabilityChangedEvent : PosEvent
    {
        public PosAvailabilityChangedEvent(DateTimeOffset? dateTimeOffset, string crmId, Guid terminalId, Guid agentId, bool value)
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
        public bool Value { get; private set; }
    }
}
