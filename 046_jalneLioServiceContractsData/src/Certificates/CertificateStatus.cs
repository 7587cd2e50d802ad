using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Certificates
{
    /// <summary>
    /// Certificates status
    /// </summary>
    [DataContract]
    public enum CertificateStatus
    {
        /// <summary>
        /// Certificate is not activated by corporate nutrition program participant
        /// </summary>
        [EnumMember]
        Inactive = 0,

        /// <summary>
        /// Certificate is activated by corporate nutrition program participant
        /// Certificate could be used when situation permits
        /// </summary>
        [EnumMember]
        Activated = 1,

        /// <summary>
        /// Certificate was blocked
        /// </summary>
        [EnumMember]
        Blocked = 2
    }
}
