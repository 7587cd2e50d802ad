/*
 * The states of a card issue request, starting at Verification, which is zero and therefore the
 * default.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    public enum CardsIssueRequestStatus
    {
        [EnumMember]
        Verification = 0,

        [EnumMember]
        Rejected = 1,

        [EnumMember]
        Issued = 2,
    }
}
