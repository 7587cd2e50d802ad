/*
 * Monitoring event payload naming a method and its execution time, both serialized as data
 * contract members.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Domain.BO.Monitoring
{
    [DataContract]
    public class LongExecutionTimeEvent: PosEvent
    {
        [DataMember]
        public string Method { get; set; }

        [DataMember]
        public long ExecutionTime { get; set; }
    }
}
