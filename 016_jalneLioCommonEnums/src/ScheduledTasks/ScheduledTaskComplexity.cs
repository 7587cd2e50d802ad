namespace jalneLio.Common.Enums.ScheduledTasks
{
    public enum ScheduledTaskComplexity
    {
        Lite = 0,
        Medium = 1,
        Heavy = 2,
        Priority = 3
    }
}
