using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Account type of the push-subscription
    /// </summary>
    [DataContract]
    public enum SubscriptionConsentType
    {
        /// <summary>
        /// Guest allowed marketing subscription
        /// </summary>
        [EnumMember]
        GuestAllowedMarketingSubscription = 0,

        /// <summary>
        /// Guest denied marketing subscription
        /// </summary>      
        [EnumMember]
        GuestDeniedMarketingSubscription = 1,

        /// <summary>
        /// Everyone
        /// </summary>
        [EnumMember]
        Everyone = 2
    }
}
