/*
 * The magnet card kinds; zero, the default, is Default.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public enum MagnetCardType
    {
        [EnumMember]
        Default = 0,
        [EnumMember]
        GooglePay = 1,
        [EnumMember]
        AppleWallet = 2,
    }
}
