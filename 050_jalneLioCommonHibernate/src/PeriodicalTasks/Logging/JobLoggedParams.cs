namespace jalneLio.Common.Hibernate.PeriodicalTasks.Logging
{
    /// <summary>
    /// Параметры задачи, которые будут логированы.
    /// </summary>
    public enum JobLoggedParams
    {
        /// <summary>
        /// Explicit value starting at 1, so an unset value of 0 names no parameter.
        /// </summary>
        Attempt = 1
    }
}
