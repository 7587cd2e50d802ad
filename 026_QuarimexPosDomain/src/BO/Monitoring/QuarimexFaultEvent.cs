/*
 * Monitoring event with a fault reason and error text; its Type property is a QuarimexFaultReason,
 * not an EventType.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Domain.BO.Monitoring
{
    [DataContract]
    public class QuarimexFaultEvent : PosEvent
    {
        [DataMember]
        public QuarimexFaultReason Type { get; set; }
        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
