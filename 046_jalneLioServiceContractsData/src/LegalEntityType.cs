using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{    
    /// <summary>
    /// Legal entity types
    /// </summary>
    [DataContract]
    public enum LegalEntityType : byte
    {
        /// <summary>
        /// Business entity
        /// </summary>
        [EnumMember]
        Entity = 0,
        /// <summary>
        /// Phisisical individual
        /// </summary>
		[EnumMember]
        Individual = 1
    }
}
