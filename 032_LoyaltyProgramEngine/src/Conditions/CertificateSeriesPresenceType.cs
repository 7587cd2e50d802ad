using System.Runtime.Serialization;

namespace LoyaltyProgramEngine.Conditions
{
    /// <summary>
    /// DataContract with EnumMember serializes members by name, so renaming a member breaks values
    /// already stored or sent. Numbering starts at 1.
    /// </summary>
    [DataContract]
    public enum CertificateSeriesPresenceType
    {
        /// <summary>
        /// В списке есть любая из выбранных серий
        /// </summary>
        [EnumMember]
        ExactSet = 1,

        /// <summary>
        /// В списке есть любая из выбранных серий либо список пустой
        /// </summary>
        [EnumMember]
        ExactSetOrEmpty,

        /// <summary>
        /// В списке нет ни одной из выбранных серий
        /// </summary>
        [EnumMember]
        NotInSet,

        /// <summary>
        /// В списке нет ни одной из выбранных серий либо список пустой
        /// </summary>
        [EnumMember]
        NotInSetOrEmpty,

        /// <summary>
        /// Список пуст
        /// </summary>
        [EnumMember]
        NoSeries,

        /// <summary>
        /// В списке есть любая серия
        /// </summary>
        [EnumMember]
        AnyNotEmpty,
    }
}
