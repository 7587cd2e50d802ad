// ReSharper disable once CheckNamespace
namespace jalneLio.Common.Enums.ScheduledTasks
{
    public static class ScheduledTaskComplexityExtensions
    {
        /// <summary>
        /// Returns "Heavy", "Medium", "Lite" or "Priority" for those four levels without
        /// reflection; other values fall back to Enum.ToString, so a number with no member gives
        /// its digits.
        /// </summary>
        public static string ToName(this ScheduledTaskComplexity complexity)
        {
            switch (complexity)
            {
                case ScheduledTaskComplexity.Heavy:
                    return "Heavy";
                case ScheduledTaskComplexity.Medium:
                    return "Medium";
                case ScheduledTaskComplexity.Lite:
                    return "Lite";
                case ScheduledTaskComplexity.Priority:
                    return "Priority";
                default:
                    return complexity.ToString();
            }
        }
    }
}
