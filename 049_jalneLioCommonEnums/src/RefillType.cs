using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Способ пополнения счета гостя.
    /// </summary>
    [DataContract(Name = "refillType")]
    public enum RefillType
    {
        /// <summary>
        /// Не определено.
        /// </summary>
        [EnumMember]
        Unspecified = 0,

        /// <summary>
        /// Полная сумма.
        /// </summary>
        [EnumMember]
        FullSum = 1,

        /// <summary>
        /// Оплаченная сумма.
        /// </summary>
        [EnumMember]
        PaidSum = 2,

        /// <summary>
        /// Не пополнять.
        /// </summary>
        [EnumMember]
        DontRefillWithPayment = 3,
    }
}
