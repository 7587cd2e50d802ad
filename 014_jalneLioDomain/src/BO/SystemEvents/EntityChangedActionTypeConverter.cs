/*
 * Turns an EntityChangedActionType value into its display name through an extension method with a
 * fixed switch over the five known members.
 */
namespace jalneLio.Domain.BO.SystemEvents
{
    /// <summary>
    /// Конвертер EventType.
    /// </summary>
    public static class EntityChangedActionTypeConverter
    {
        /// <summary>
        /// Конвертировать в строку.
        /// </summary>
        /// <param name="eventType">Тип.</param>
        public static string ToName(this EntityChangedActionType eventType)
        {
            switch (eventType)
            {
                case EntityChangedActionType.Unknown:
                    return "Unknown";
                case EntityChangedActionType.Insert:
                    return "Insert";
                case EntityChangedActionType.Update:
                    return "Update";
                case EntityChangedActionType.Delete:
                    return "Delete";
                case EntityChangedActionType.Restore:
                    return "Restore";
                default:
                    // Any other value falls back to the enum's own ToString, which gives a
                    // member's name or, for a value with no named member, its number as text.
                    return eventType.ToString();
            }
        }
    }
}
