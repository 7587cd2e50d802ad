namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Статус выполнения регламентного задания
    /// </summary>
    public enum ScheduledTaskExecutionStatus
    {
        /// <summary>
        /// None is the default value of the enum.
        /// </summary>
        None,
        Failed,
        Success,
        Completed,
        Aborted
    }
}
