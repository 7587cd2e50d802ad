using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Пол гостя.
    /// </summary>
    [DataContract]
    public enum Sex
    {
        [EnumMember]
        NotSpecified = 0,

        [EnumMember]
        Male = 1,

        [EnumMember]
        Female = 2,

        // Name used by jalneLio.Domain.
        Unknown = NotSpecified
    }
}
