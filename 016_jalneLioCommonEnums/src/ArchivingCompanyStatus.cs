namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Backed by a byte, so every value must stay within 0 to 255.
    /// </summary>
    public enum ArchivingCompanyStatus : byte
    {
        New = 0,
        InProgress = 1,
        Completed = 2,
        Failed = 3,
        Aborted = 4,

        // Names used by jalneLio.Domain; ProcessingPartially: some of the company's data is processed, the rest waits.
        None = New,
        InProcess = InProgress,
        ProcessingCompleted = Completed,
        ProcessingPartially = 5
    }
}
