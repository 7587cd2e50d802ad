/*
 * Chooses between deleting only guests already marked as logically deleted and deleting all of
 * them.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public enum DeleteGuestsMode
    {
        [EnumMember]
        OnlyLogicallyDeleted = 0,
        [EnumMember]
        All = 1
    }
}
