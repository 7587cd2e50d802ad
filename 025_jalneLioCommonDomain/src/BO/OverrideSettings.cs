/*
 * Stores a settable default time zone id; while it is null, reads return "Russian Standard Time".
 */
namespace jalneLio.Common.Domain.BO
{
    public static class OverrideSettings
    {
        private static string currentTimeZoneId;

        public static string CurrentDefaultTimeZoneId
        {
            get => currentTimeZoneId ?? "Russian Standard Time";
            set => currentTimeZoneId = value;
        }
    }
}
