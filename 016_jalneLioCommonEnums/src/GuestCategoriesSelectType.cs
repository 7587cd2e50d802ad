/*
 * Chooses which guest categories apply: all of them, only the selected ones, or all except the
 * selected ones.
 */
using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    [DataContract]
    public enum GuestCategoriesSelectType
    {
        [EnumMember]
        All = 1,
        [EnumMember]
        OnlySelected = 2,
        [EnumMember]
        AllExceptSelected = 3
    }
}
