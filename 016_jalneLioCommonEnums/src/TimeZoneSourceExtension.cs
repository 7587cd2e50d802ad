// ReSharper disable once CheckNamespace
namespace jalneLio.Common.Enums
{
    public static class TimeZoneSourceExtension
    {
        /// <summary>
        /// A switch names the four listed time zone sources; anything else goes through
        /// Enum.ToString, so an unmatched number gives its digits.
        /// </summary>
        public static string ToName(this TimeZoneSource source)
        {
            switch (source)
            {
                case TimeZoneSource.Default:
                    return "Default";
                case TimeZoneSource.Company:
                    return "Company";
                case TimeZoneSource.Organization:
                    return "Organization";
                case TimeZoneSource.FixedTimeZone:
                    return "FixedTimeZone";
                default:
                    return source.ToString();
            }
        }
    }
}
