/*
 * Monitoring event payload holding a fault reason and its error message, both serialized as data
 * members.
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
