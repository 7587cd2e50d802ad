/*
 * The lifecycle status of a guest category, with a check for whether the category is active.
 */
namespace jalneLio.Common.Enums
{
    public enum GuestCategoryStatus
    {
        Undefined = 0,
        Active = 1,
        NotActive = 2,
        Deleting = 3,
        Deleted = 4,

        // Name used by jalneLio.Domain.
        Inactive = NotActive
    }

    public static class GuestCategoryStatusExtensions
    {
        public static bool IsActive(this GuestCategoryStatus status)
        {
            // Only Active counts; Deleting, Deleted, NotActive and its alias Inactive all give
            // false.
            return status == GuestCategoryStatus.Active;
        }
    }
}
