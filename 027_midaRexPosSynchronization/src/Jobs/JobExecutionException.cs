using System;

namespace midaRex.Pos.Synchronization.Jobs
{
    /// <summary>
    /// Thrown by BaseJob to ask for the job to run again at once.
    /// </summary>
    public class JobExecutionException : Exception
    {
        public bool RefireImmediately { get; set; }
    }
}
