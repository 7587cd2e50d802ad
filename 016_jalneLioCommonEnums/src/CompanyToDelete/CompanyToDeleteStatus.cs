namespace jalneLio.Common.Enums.CompanyToDelete
{
    /// <summary>
    /// Stage of a planned company deletion.
    /// </summary>
    public enum CompanyToDeleteStatus
    {
        Planned = 0,
        DeletionStarted = 1,
        Completed = 2,
        Error = 3,
        Canceled = 4
    }
}
