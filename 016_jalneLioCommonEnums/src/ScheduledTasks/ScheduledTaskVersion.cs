namespace jalneLio.Common.Enums.ScheduledTasks
{
    /// <summary>
    /// Version of a task's stored parameters; 0 (the default) is the first version.
    /// </summary>
    public enum ScheduledTaskVersion
    {
        V2 = 2
    }
}
