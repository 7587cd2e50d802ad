/*
 * Selects all categories, only selected ones, or all others; 0 has no member.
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
        AllExceptSelected = 3,
    }
}
