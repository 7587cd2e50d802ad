/*
 * Monitoring event for a failed payment, whose reason is serialised as a data member.
 */
using jalneLio.Common;
using System.Runtime.Serialization;


namespace Quarimex.Pos.Domain.BO.Monitoring
{
    [DataContract]
    public class FailedPaymentEvent : PosEvent
    {
        [DataMember]
        public FailedPaymentReason Reason { get; set; }
    }
}
