using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Certificates
{
    /// <summary>
    /// Certificates block types
    /// </summary>
    [DataContract]
    public enum CertificateBlockType
    {
        /// <summary>
        /// Block type is not defined for blocked certificates.
        /// </summary>
        [EnumMember]
        Undefined = 0,

        /// <summary>
        /// Undefined is 0, so a certificate whose block type was never set reads as Undefined.
        /// </summary>
        [EnumMember]
        ServiceRendered = 1,

        /// <summary>
        /// Certificate  expired. 
        /// </summary>
        [EnumMember]
        CertificateExpired = 2,

        /// <summary>
        /// Certificate is manually blocked by user.
        /// </summary>
        [EnumMember]
        Manual = 3,

        /// <summary>
        /// Certificate is automatically blocked by system.
        /// Common example: On attempt to use single use certificate in a frontier 
        /// </summary>
        [EnumMember]
        Automatic = 4
    }
}
