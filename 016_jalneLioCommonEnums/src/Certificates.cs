/*
 * Data-contract enums for certificates: why one was blocked, what kind of counteragent it belongs
 * to, its status, and whether it is used once or many times.
 */
using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    [DataContract]
    public enum CertificateBlockType
    {
        [EnumMember]
        Undefined = 0,
        [EnumMember]
        ServiceRendered = 1,
        [EnumMember]
        CertificateExpired = 2,
        [EnumMember]
        Manual = 3,
        [EnumMember]
        Automatic = 4,

        // Name used by jalneLio.Domain.
        None = Undefined
    }

    [DataContract]
    public enum CertificateCounteragentType
    {
        [EnumMember]
        Guest = 0,
        [EnumMember]
        LegalEntity = 1,
        [EnumMember]
        Organization = 2,

        // No counteragent.
        None = 3
    }

    [DataContract]
    public enum CertificateStatus
    {
        [EnumMember]
        Inactive = 0,
        /// <summary>
        /// The aliases New and Active share the values 0 and 1 with Inactive and Activated, so
        /// either name gives the same stored number.
        /// </summary>
        [EnumMember]
        Activated = 1,
        [EnumMember]
        Blocked = 2,

        // Names used by jalneLio.Domain.
        New = Inactive,
        Active = Activated
    }

    [DataContract]
    public enum CertificateType
    {
        [EnumMember]
        SingleUse = 0,
        /// <summary>
        /// Gift (2) has no EnumMember attribute, unlike SingleUse and MultipleUse, so it is not
        /// part of the data contract.
        /// </summary>
        [EnumMember]
        MultipleUse = 1,

        // Gift certificate: blocked after its first use.
        Gift = 2
    }
}
