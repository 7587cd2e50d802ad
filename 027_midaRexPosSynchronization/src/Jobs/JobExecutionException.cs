using System;

namespace midaRex.Pos.Synchronization.Jobs
{
    /// <summary>
    /// Local type, not the Quartz one: the scheduler refires only on Quartz.JobExecutionException.
    /// </summary>
    public class JobExecutionException : Exception
    {
        public bool RefireImmediately { get; set; }
    }
}
