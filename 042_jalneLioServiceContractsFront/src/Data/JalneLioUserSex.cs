using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
    /// <summary>
    /// Sex of a guest as sent to fronts and API clients; zero means not given.
    /// </summary>
    [DataContract]
    public enum JalneLioUserSex
    {
        [EnumMember]
        Unspecified = 0,

        [EnumMember]
        Male = 1,

        [EnumMember]
        Female = 2
    }
}
