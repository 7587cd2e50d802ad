using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain
{
    /// <summary>
    /// Category filter covering all categories, only the selected ones, or all except those.
    /// </summary>
    public enum GuestCategoriesSelectType
    {
        All = 0,
        OnlySelected = 1,
        AllExceptSelected = 2
    }
}
