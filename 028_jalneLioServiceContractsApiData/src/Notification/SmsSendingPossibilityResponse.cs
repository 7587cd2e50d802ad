/*
 * Reply to an SMS sending possibility check: a status plus an optional count of SMS still
 * available. Both are set once by the constructor and read through private setters.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Notification
{
    [DataContract]
    public class SmsSendingPossibilityResponse
    {
        public SmsSendingPossibilityResponse(
            NotificationSendingCapabilityCheckStatus status,
            int? availableSmsCount)
        {
            Status = status;
            AvailableSmsCount = availableSmsCount;
        }
        
        [DataMember(Name = "status")]
        public NotificationSendingCapabilityCheckStatus Status { get; private set; }
        
        [DataMember(Name = "availableSmsCount")]
        public int? AvailableSmsCount { get; private set; }

        /// <summary>
        /// Appends the count only when it is not null, for example a count of 5 gives "Status:
        /// &lt;status&gt;, available sms count: 5", and null gives "Status: &lt;status&gt;".
        /// </summary>
        public override string ToString()
        {
            return
                $"Status: {Status}" +
                $"{ (AvailableSmsCount != null ? $", available sms count: {AvailableSmsCount}" : string.Empty) }";
        }
    }
}
