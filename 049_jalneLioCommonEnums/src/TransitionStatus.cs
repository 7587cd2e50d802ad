/*
 * None equals default(int), 0, so an unset field reads as None.
 */
namespace jalneLio.Common.Enums
{
    public enum TransitionStatus
    {
        None = default(int),
        MovingToNetwork = 1,
        Deleting = 2,
        Exporting = 3,
        Importing = 4,
        Exported = 5,
        Imported = 6,
    }
}
