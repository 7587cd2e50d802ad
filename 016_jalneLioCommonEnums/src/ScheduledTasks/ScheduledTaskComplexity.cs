namespace jalneLio.Common.Enums.ScheduledTasks
{
    public enum ScheduledTaskComplexity
    {
        Lite = 0,
        Medium = 1,
        Heavy = 2,
        Priority = 3,

        // Workload weights in units, from the lightest to the heaviest task.
        Testing = 1,
        Minimal = 10,
        Minimum = 25,
        Normal = 50,
        Default = 100,
        High = 200,
        Maximum = 500,
        CloseOrganization = 1000
    }
}
