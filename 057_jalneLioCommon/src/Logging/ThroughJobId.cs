using System.Threading;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Id of the job run the current thread works for; null outside jobs.
    /// </summary>
    public static class ThroughJobId
    {
        private static readonly ThreadLocal<string> Current = new ThreadLocal<string>();

        public static string JobExecutionId
        {
            get => Current.Value;
            set => Current.Value = value;
        }
    }
}
