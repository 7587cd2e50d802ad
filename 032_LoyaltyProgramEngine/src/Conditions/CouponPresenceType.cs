using System.Runtime.Serialization;

namespace LoyaltyProgramEngine.Conditions
{
    /// <summary>
    /// Serialized by member name through EnumMember, and 0 is not a member.
    /// </summary>
    [DataContract]
    public enum CouponPresenceType
    {
        /// <summary>
        /// В списке есть любая из выбранных серий
        /// </summary>
        [EnumMember]
        ExactSet = 1,

        /// <summary>
        /// Список не пустой
        /// </summary>
        [EnumMember]
        Any = 2,
    }
}
