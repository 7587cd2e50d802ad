namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Система, на которой произошло внешнее логирование (поле Site записей ExternalLogging).
    /// No caller names a system yet, so only the unset value stands here.
    /// </summary>
    public enum ServerInstance
    {
        Unknown = 0
    }
}
