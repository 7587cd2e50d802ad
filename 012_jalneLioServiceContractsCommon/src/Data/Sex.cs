/*
 * Serializable data-contract enum of sex values, where zero means not specified.
 */
namespace jalneLio.Service.Contracts.Common.Data
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum Sex
    {
        [EnumMember]
        NotSpecified = 0,

        [EnumMember]
        Male = 1,

        [EnumMember]
        Female = 2
    }
}
