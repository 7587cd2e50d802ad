namespace jalneLio.Common.Enums.ScheduledTasks
{
    /// <summary>
    /// Stage of a scheduled task: waiting, running, paused, or one of the final states (done,
    /// cancelled, aborted, failed for good).
    /// </summary>
    public enum ScheduledTaskStatus : byte
    {
        None = 0,
        WaitForExecution = 1,
        InProgress = 2,
        Paused = 3,
        Done = 4,
        Cancelled = 5,
        Aborted = 6,
        FinalFail = 7
    }
}
