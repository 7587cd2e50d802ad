using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Certificates
{
    /// <summary>
    /// Types of certificate counteragents
    /// </summary>
    [DataContract]
    public enum CertificateCounteragentType
    {
        /// <summary>
        /// Certificate's counteragent is guest
        /// </summary>
        [EnumMember]
        Guest = 0,

        /// <summary>
        /// Certificate's counteragent is legal entity
        /// </summary>
        [EnumMember]
        LegalEntity = 1,

        /// <summary>
        /// Certificate's counteragent is organization
        /// </summary>
        [EnumMember]
        Organization = 2
    }
}
