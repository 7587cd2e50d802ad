/*
 * Monitoring event payload carrying a warning message as its only serialized data member.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Domain.BO.Monitoring
{
    [DataContract]
    public class LogWarningEvent: PosEvent
    {
        [DataMember]
        public string Message { get; set; }
    }
}
