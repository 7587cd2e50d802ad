using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace RabbitMqClient
{
    /// <summary>
    /// One listener's view of its dispatcher at an instant.
    /// </summary>
    public sealed class RabbitMqDispatcherSnapshot
    {
        public RabbitMqDispatcherSnapshot(
            string queue,
            string effectiveMode,
            string requestedMode,
            bool switching,
            int liveDedicatedWorkers,
            int busyDedicatedWorkers,
            int queued,
            int concurrencyLimit,
            int executingMessages,
            bool hotDispatchEnabled = false)
        {
            Queue = queue;
            EffectiveMode = effectiveMode;
            RequestedMode = requestedMode;
            Switching = switching;
            LiveDedicatedWorkers = liveDedicatedWorkers;
            BusyDedicatedWorkers = busyDedicatedWorkers;
            Queued = queued;
            ConcurrencyLimit = concurrencyLimit;
            ExecutingMessages = executingMessages;
            HotDispatchEnabled = hotDispatchEnabled;
        }

        /// <summary>The configured listener queue.</summary>
        public string Queue { get; }

        /// <summary>The mode executing deliveries now.</summary>
        public string EffectiveMode { get; }

        /// <summary>The requested mode.</summary>
        public string RequestedMode { get; }

        /// <summary>
        /// True when the requested mode has changed but the effective one has not switched yet.
        /// </summary>
        public bool Switching { get; }

        /// <summary>
        /// Dedicated worker threads alive on the dispatcher now.
        /// </summary>
        public int LiveDedicatedWorkers { get; }

        /// <summary>
        /// Dedicated workers executing a message at this instant (including blocking I/O). An approximation: it is read without
        /// holding the dispatcher's locks.
        /// </summary>
        public int BusyDedicatedWorkers { get; }

        /// <summary>Messages queued locally, not the broker backlog.</summary>
        public int Queued { get; }

        /// <summary>
        /// The current mode's concurrency limit.
        /// </summary>
        public int ConcurrencyLimit { get; }

        public int ExecutingMessages { get; }

        public bool HotDispatchEnabled { get; }
    }

    /// <summary>
    /// Keeps a thread-safe registry of dispatcher snapshot readers for diagnostics.
    /// </summary>
    public static class RabbitMqDispatcherDiagnostics
    {
        /// <summary>
        /// Keyed by a rising id so the same reader can be registered twice and each registration
        /// removes only its own entry.
        /// </summary>
        private static readonly ConcurrentDictionary<long, Func<RabbitMqDispatcherSnapshot>> Readers =
            new ConcurrentDictionary<long, Func<RabbitMqDispatcherSnapshot>>();

        private static long nextId;

        /// <summary>
        /// Registers a reader; disposing the result unregisters it.
        /// </summary>
        public static IDisposable Register(Func<RabbitMqDispatcherSnapshot> reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            var id = Interlocked.Increment(ref nextId);
            Readers[id] = reader;
            return new Registration(id);
        }

        public static RabbitMqDispatcherSnapshot[] GetSnapshot()
        {
            return ReadSnapshots(out _);
        }

        private static RabbitMqDispatcherSnapshot[] ReadSnapshots(out int unavailable)
        {
            var snapshots = new List<RabbitMqDispatcherSnapshot>();
            unavailable = 0;
            // Enumerating a ConcurrentDictionary never throws on concurrent changes; a reader
            // added or removed meanwhile may or may not be included.
            foreach (var reader in Readers.Values)
            {
                try
                {
                    var snapshot = reader();
                    if (snapshot != null)
                    {
                        snapshots.Add(snapshot);
                    }
                    else
                    {
                        // A reader that returns null is counted as unavailable, like one that
                        // throws, so the totals show how many listeners were missed.
                        unavailable++;
                    }
                }
                catch (Exception)
                {
                    // One dispatcher disposed concurrently with the read must not lose the whole report.
                    unavailable++;
                }
            }
            // Sorted by ordinal queue name so repeated reports list listeners in a stable order
            // regardless of registration order.
            return snapshots
                .OrderBy(s => s.Queue, StringComparer.Ordinal)
                .ToArray();
        }

        /// <summary>
        /// Renders the snapshot for the diagnostics page. The numbers are approximate (counters read under no lock), hence the notice in the heading.
        /// </summary>
        public static string FormatSummary()
        {
            var snapshots = ReadSnapshots(out var unavailable);
            var text = new StringBuilder("RabbitMQ dispatchers (approximate local counters):");
            text.AppendLine();
            text.AppendLine(
                "  RabbitMq.UseAsyncDispatch affects only listeners marked ModeControl=BizSetting; ModeControl=fixed listeners retain their configured mode. Dedicated workers belong only to bounded dispatch.");
            text.AppendLine(
                "  BusyDedicatedWorkers counts workers executing messages (including blocking I/O), not admission waits; Queued is local queued messages, not broker backlog.");
            text.AppendLine(
                $"  Total: Listeners={snapshots.Length}, Unavailable={unavailable}, HotSwitchableListeners={snapshots.Count(s => s.HotDispatchEnabled)}, BoundedListeners={snapshots.Count(s => s.EffectiveMode == "bounded")}, SemaphoreListeners={snapshots.Count(s => s.EffectiveMode == "semaphore")}, LiveDedicatedWorkers={snapshots.Sum(s => (long)s.LiveDedicatedWorkers)}, BusyDedicatedWorkers={snapshots.Sum(s => (long)s.BusyDedicatedWorkers)}, ExecutingMessages={snapshots.Sum(s => (long)s.ExecutingMessages)}, Queued={snapshots.Sum(s => (long)s.Queued)}");
            foreach (var snapshot in snapshots
                         .OrderBy(s => s.EffectiveMode == "bounded" ? 0 : s.HotDispatchEnabled ? 1 : 2)
                         .ThenBy(s => s.Queue, StringComparer.Ordinal))
            {
                text.AppendLine(
                    $"  Queue={OneLine(snapshot.Queue)}, ModeControl={(snapshot.HotDispatchEnabled ? "BizSetting" : "fixed")}, EffectiveMode={OneLine(snapshot.EffectiveMode)}, RequestedMode={OneLine(snapshot.RequestedMode)}, Switching={snapshot.Switching}, LiveDedicatedWorkers={snapshot.LiveDedicatedWorkers}, BusyDedicatedWorkers={snapshot.BusyDedicatedWorkers}, ExecutingMessages={snapshot.ExecutingMessages}, Queued={snapshot.Queued}, Limit={snapshot.ConcurrencyLimit}");
            }
            // Trims the trailing newline left by the last AppendLine.
            return text.ToString().TrimEnd();
        }

        private static string OneLine(string value)
        {
            // Line breaks in names are replaced so each listener stays on one report line; null
            // becomes empty.
            return value?.Replace('\r', ' ').Replace('\n', ' ') ?? "";
        }

        private sealed class Registration : IDisposable
        {
            private readonly long id;

            public Registration(long id)
            {
                this.id = id;
            }

            public void Dispose()
            {
                Readers.TryRemove(id, out _);
            }
        }
    }
}
