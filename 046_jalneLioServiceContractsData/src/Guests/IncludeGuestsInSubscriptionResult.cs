/*
 * Result of adding guests to a subscription: how many were included, plus whether to show an SMS
 * balance notice and the balance itself.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class IncludeGuestsInSubscriptionResult
    {
        [DataMember]
        public int Count { get; set; }

        [DataMember]
        public bool ShowSmsBalanceNotification { get; set; }

        [DataMember]
        public int SmsBalance { get; set; }
    }
}
