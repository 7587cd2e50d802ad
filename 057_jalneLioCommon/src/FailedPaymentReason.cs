/*
 * Data-contract enum of failed-payment reasons, serialized by member name.
 */
using System.Runtime.Serialization;

namespace jalneLio.Common
{
    [DataContract]
    public enum FailedPaymentReason
    {
        [EnumMember] None = 0,

        [EnumMember] PosOffline = 1,

        [EnumMember] LowBalance = 2,

        [EnumMember] ZeroLimitToPay = 3
    }
}
