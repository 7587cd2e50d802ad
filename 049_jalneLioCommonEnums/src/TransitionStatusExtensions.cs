/*
 * Returns the member name of a declared TransitionStatus and throws ArgumentOutOfRangeException
 * for any other number.
 */
namespace jalneLio.Common.Enums
{
    public static class TransitionStatusExtensions
    {
        public static string ToName(this TransitionStatus status)
        {
            switch (status)
            {
                // An undeclared integer cast in, e.g. 7, throws here instead of returning "7" as
                // ToString would.
                case TransitionStatus.None:
                case TransitionStatus.MovingToNetwork:
                case TransitionStatus.Deleting:
                case TransitionStatus.Exporting:
                case TransitionStatus.Importing:
                case TransitionStatus.Exported:
                case TransitionStatus.Imported:
                    return status.ToString();
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(status), status, null);
            }
        }
    }
}
