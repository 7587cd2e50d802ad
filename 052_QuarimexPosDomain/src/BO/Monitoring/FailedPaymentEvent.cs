/*
 * Monitoring event payload recording a failed payment, with its reason serialized as a data
 * member.
 */
using System.Runtime.Serialization;
using jalneLio.Common;

namespace Quarimex.Pos.Domain.BO.Monitoring
{
    [DataContract]
    public class FailedPaymentEvent: PosEvent
    {
        [DataMember]
        public FailedPaymentReason Reason { get; set;}
    }
}
