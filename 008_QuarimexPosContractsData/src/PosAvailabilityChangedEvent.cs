/*
 * Records a change of availability for a terminal: when it happened, the CRM id, the terminal and
 * agent ids, and a boolean Value, all fixed at construction.
 */
using System;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "posAvailabilityChangedEvent")]
    public sealed class PosAvailabilityChangedEvent
    {
        public PosAvailabilityChangedEvent(DateTime? dateTime, string crmId, Guid terminalId, Guid agentId, bool value)
        {
            DateTime = dateTime;
            CrmId = crmId;
            TerminalId = terminalId;
            AgentId = agentId;
            Value = value;
        }

        /// <summary>
        /// The property is named DateTime but both serializers write it as dateTimeOffset, and it
        /// holds a DateTime rather than a DateTimeOffset.
        /// </summary>
        [DataMember(Name = "dateTimeOffset")]
        [JsonPropertyName("dateTimeOffset")]
        public DateTime? DateTime { get; private set; }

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
