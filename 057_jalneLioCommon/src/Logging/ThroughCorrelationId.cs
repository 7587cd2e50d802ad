using System;
using System.Threading;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Correlation id of the request the current thread works on. It goes through logs, responses
    /// and calls to other servers; TaskExtensions carries it to the threads a task runs on.
    /// </summary>
    public static class ThroughCorrelationId
    {
        private static readonly ThreadLocal<Guid> Current = new ThreadLocal<Guid>();

        /// <summary>True once this thread has set or read the id.</summary>
        public static bool IsValueCreated => Current.IsValueCreated;

        public static Guid CorrelationId
        {
            get => Current.Value;
            set => Current.Value = value;
        }

        public static string CorrelationIdString => CorrelationId.ToString();

        public static void GenerateCorrelationIdIfEmpty()
        {
            if (CorrelationId == Guid.Empty)
                CorrelationId = Guid.NewGuid();
        }

        public static void Reset()
        {
            CorrelationId = Guid.Empty;
        }
    }
}
