using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Organization states
    /// </summary>
    [DataContract]
    public enum OrganizationStatus
    {
        /// <summary>
        /// Organization is under setting-up and in test mode
        /// </summary>
        [EnumMember]
        Test = 0,
        /// <summary>
        /// Organization is working and guest cards are active
        /// </summary>
        [EnumMember]
        Working = 1,
        /// <summary>
        /// Organization is in demo mode
        /// </summary>
        [EnumMember]
        Demo = 2,
        /// <summary>
        /// Logically deleted organization
        /// </summary>
        [EnumMember]
        Deleted = 3
    }
}
