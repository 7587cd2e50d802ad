/*
 * Two pass kinds for Android, serialized by member name as a data contract.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
    [DataContract]
    public enum AndroidPassType
    {
        [EnumMember]
        GooglePay = 0,

        [EnumMember]
        WalletPasses = 1
    }
}
