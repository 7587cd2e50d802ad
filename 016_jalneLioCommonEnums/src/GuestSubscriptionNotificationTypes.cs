/*
 * Kinds of guest subscription notification, numbered from 1; ResultOfSearchingAGuest (6) lacks
 * EnumMember, so it is outside the data contract.
 */
using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    [DataContract]
    public enum GuestSubscriptionNotificationTypes
    {
        [EnumMember]
        Wallet = 1,
        [EnumMember]
        Category = 2,
        [EnumMember]
        MagnetCard = 3,
        [EnumMember]
        ProgramParticipation = 4,
        [EnumMember]
        SimplePush = 5,

        ResultOfSearchingAGuest = 6
    }
}
