/*
 * Monitoring event recording which method ran long and its execution time as a long.
 */
using System.Runtime.Serialization;


namespace Quarimex.Pos.Domain.BO.Monitoring
{
    [DataContract]
    public class LongExecutionTimeEvent : PosEvent
    {
        [DataMember]
        public string Method { get; set; }

        [DataMember]
        public long ExecutionTime { get; set; }
    }
}
