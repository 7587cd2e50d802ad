// ReSharper disable once CheckNamespace
namespace jalneLio.Common.Enums
{
    public static class RequestPriorityExtensions
    {
        /// <summary>
        /// Names Default and High directly; any other value uses Enum.ToString, which gives a
        /// number's digits when no member matches.
        /// </summary>
        public static string ToName(this RequestPriority priority)
        {
            switch (priority)
            {
                case RequestPriority.Default:
                    return "Default";
                case RequestPriority.High:
                    return "High";
                default:
                    return priority.ToString();
            }
        }
    }
}
