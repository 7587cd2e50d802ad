using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Certificates
{
    /// <summary>
    /// Certificates types
    /// </summary>
    [DataContract]
    public enum CertificateType
    {
        /// <summary>
        /// Certificate will be invalidated just after it used during purchase
        /// </summary>
        [EnumMember]
        SingleUse = 0,

        /// <summary>
        /// Certificate could be used multiple times in different purchases
        /// </summary>
        [EnumMember]
        MultipleUse = 1
    }
}
