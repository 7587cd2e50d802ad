/*
 * Holds descriptive data about one managed thread: its ids, pool and background flags, name, tag,
 * start time and two GUIDs.
 */
using System;

namespace jalneLio.Common.Diagnostics
{
    public class ManagedThreadInfo
    {
        public int ManagedId { get; set; }

        public bool IsThreadPoolThread { get; set; }

        public bool IsBackground { get; set; }

        public string Name { get; set; }

        public string Tag { get; set; }

        public DateTime Started { get; set; }

        /// <summary>
        /// This is recomputed on every read as SystemTime.Now minus Started, so it keeps growing,
        /// and a default Started gives a very large span.
        /// </summary>
        public TimeSpan Lifetime => SystemTime.Now - Started;

        public int LastKnownOsId { get; set; }

        public Guid RegistrationId { get; set; }

        public Guid CorrelationId { get; set; }
    }
}
