using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Images
{    
    /// <summary>    
    /// Image types
    /// </summary>
    [DataContract]
    public enum ImageType
    {
        /// <summary>
        /// Organization logo image
        /// </summary>
        [EnumMember]
        OrganizationLogo = 0,

        /// <summary>
        /// Mobile settings images
        /// </summary>
        [EnumMember]
        MobileSettings = 1
    }
}
