/*
 * Collects process and runtime metrics into a read-only snapshot and turns them into single-line
 * or multi-line text for logs. Capture puts all callers behind one lock and reuses the last
 * snapshot when called again within one second. Otherwise it reads raw values through CaptureRaw,
 * and CreateSnapshot derives per-second rates by comparing them with the raw values kept from the
 * previous real capture. Runtime members that may not exist are looked up once by reflection, and
 * a missing member or a failing read becomes a null value printed as n/a rather than an exception.
 * The first capture has no predecessor, so its rate fields stay null.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;

namespace jalneLio.Common.Diagnostics
{
    /// <summary>
    /// Runtime-метрики процесса для диагностики зависаний и высокой CPU-нагрузки.
    /// Обычный сервисный путь не делает полный GC и не запускает WMI/PerformanceCounter.
    /// </summary>
    public sealed class RuntimeDiagnosticsSnapshot
    {
        /// <summary>
        /// Guards the three static fields further down, which form the state shared between
        /// captures: the cached result, the raw values it was built from, and the time of that
        /// capture.
        /// </summary>
        private static readonly object Sync = new object();
        /// <summary>
        /// The refresh window is one second in Stopwatch ticks, because Stopwatch.Frequency is the
        /// number of ticks per second.
        /// </summary>
        private static readonly long MinRefreshTicks = Stopwatch.Frequency;
        /// <summary>
        /// Each reflection lookup resolves to null when the running runtime lacks the member, and
        /// every reader below checks for null and reports the value as unavailable instead of
        /// failing.
        /// </summary>
        private static readonly MethodInfo GetTotalAllocatedBytesMethod =
            typeof(GC).GetMethod("GetTotalAllocatedBytes", new[] { typeof(bool) });
        private static readonly MethodInfo GetGcMemoryInfoMethod =
            typeof(GC).GetMethod("GetGCMemoryInfo", Type.EmptyTypes);
        private static readonly PropertyInfo ActiveTimersProperty =
            typeof(Timer).GetProperty("ActiveCount", BindingFlags.Public | BindingFlags.Static);
        private static readonly PropertyInfo ThreadPoolPendingWorkItemsProperty =
            typeof(ThreadPool).GetProperty("PendingWorkItemCount", BindingFlags.Public | BindingFlags.Static);
        private static readonly PropertyInfo ThreadPoolThreadsProperty =
            typeof(ThreadPool).GetProperty("ThreadCount", BindingFlags.Public | BindingFlags.Static);
        private static readonly PropertyInfo ThreadPoolCompletedWorkItemsProperty =
            typeof(ThreadPool).GetProperty("CompletedWorkItemCount", BindingFlags.Public | BindingFlags.Static);
        private static readonly PropertyInfo MonitorLockContentionsProperty =
            typeof(Monitor).GetProperty("LockContentionCount", BindingFlags.Public | BindingFlags.Static);
        /// <summary>
        /// Static initializers run in textual order, so these four must stay below
        /// GetGcMemoryInfoMethod; placed above it they would see a null method and always be null.
        /// </summary>
        private static readonly PropertyInfo GcHeapSizeProperty = GetGcInfoProperty("HeapSizeBytes");
        private static readonly PropertyInfo GcCommittedBytesProperty = GetGcInfoProperty("TotalCommittedBytes");
        private static readonly PropertyInfo GcFragmentedBytesProperty = GetGcInfoProperty("FragmentedBytes");
        private static readonly PropertyInfo GcPauseTimePercentageProperty = GetGcInfoProperty("PauseTimePercentage");

        /// <summary>
        /// The last result handed out; within the refresh window every caller receives this same
        /// instance, which callers cannot change because its setters are private.
        /// </summary>
        private static RuntimeDiagnosticsSnapshot cachedSnapshot;
        /// <summary>
        /// Raw values of the last real capture, used as the baseline for rates in the next one.
        /// </summary>
        private static RawSnapshot previousRawSnapshot;
        private static long lastCaptureTimestamp;

        /// <summary>
        /// Private, so instances come only from CreateSnapshot through Capture.
        /// </summary>
        private RuntimeDiagnosticsSnapshot()
        {
        }

        public DateTimeOffset CapturedAt { get; private set; }
        public TimeSpan? Uptime { get; private set; }
        public TimeSpan ProcessCpuTotal { get; private set; }
        public double? ProcessCpuCores { get; private set; }
        public double? ProcessCpuPercentOfEnvironmentProcessorCount { get; private set; }
        public long WorkingSetBytes { get; private set; }
        public long PrivateMemoryBytes { get; private set; }
        public int ProcessThreads { get; private set; }
        public long ManagedMemoryBytes { get; private set; }
        public long? TotalAllocatedBytes { get; private set; }
        public double? AllocationBytesPerSecond { get; private set; }
        public long? GcHeapSizeBytes { get; private set; }
        public long? GcCommittedBytes { get; private set; }
        public long? GcFragmentedBytes { get; private set; }
        public double? GcPauseTimePercentage { get; private set; }
        public int Gen0Collections { get; private set; }
        public int Gen1Collections { get; private set; }
        public int Gen2Collections { get; private set; }
        public double? Gen0CollectionsPerSecond { get; private set; }
        public double? Gen1CollectionsPerSecond { get; private set; }
        public double? Gen2CollectionsPerSecond { get; private set; }
        public long? ActiveTimers { get; private set; }
        public long? ThreadPoolPendingWorkItems { get; private set; }
        public long? ThreadPoolThreads { get; private set; }
        public long? ThreadPoolCompletedWorkItems { get; private set; }
        public double? ThreadPoolCompletedWorkItemsPerSecond { get; private set; }
        public int ThreadPoolBusyWorkers { get; private set; }
        public int ThreadPoolBusyIo { get; private set; }
        public long? MonitorLockContentions { get; private set; }
        public double? MonitorLockContentionsPerSecond { get; private set; }

        /// <summary>
        /// Returns a cached or fresh snapshot. Example: calls at 0.0 s, 0.4 s and 1.2 s yield a new
        /// snapshot, then the same one again, then a new one whose rates cover the 1.2 s between
        /// the two real captures.
        /// </summary>
        public static RuntimeDiagnosticsSnapshot Capture()
        {
            // The timestamp is taken before waiting on the lock and serves both as the refresh
            // reference and as the raw Timestamp of a new capture.
            long currentTimestamp = Stopwatch.GetTimestamp();

            lock (Sync)
            {
                if (cachedSnapshot != null && currentTimestamp - lastCaptureTimestamp < MinRefreshTicks)
                    return cachedSnapshot;

                RawSnapshot currentRawSnapshot = CaptureRaw(currentTimestamp);
                // Elapsed time is measured between real captures, not between calls; it is null on
                // the very first capture, which leaves all rates null.
                double? elapsedSeconds = previousRawSnapshot == null
                    ? (double?)null
                    : (double)(currentRawSnapshot.Timestamp - previousRawSnapshot.Timestamp) / Stopwatch.Frequency;

                // previousRawSnapshot is replaced only after CreateSnapshot has compared against
                // it; swapping these lines would make every delta zero.
                cachedSnapshot = CreateSnapshot(currentRawSnapshot, previousRawSnapshot, elapsedSeconds);
                previousRawSnapshot = currentRawSnapshot;
                lastCaptureTimestamp = currentTimestamp;

                return cachedSnapshot;
            }
        }

        /// <summary>
        /// Joins name=value pairs with ", " using the invariant culture, so decimals use '.' and
        /// carry no group separators, and nullable values print as n/a. AppendMultiline splits on
        /// the same separator, so no value may itself contain ", ".
        /// </summary>
        public string ToLogString()
        {
            return string.Join(", ", new[]
            {
                string.Format(CultureInfo.InvariantCulture, "CapturedAt={0:O}", CapturedAt),
                $"Uptime={Format(Uptime)}",
                string.Format(CultureInfo.InvariantCulture, "ProcessCpuTotal={0:c}", ProcessCpuTotal),
                $"CpuCores={Format(ProcessCpuCores)}",
                string.Format(CultureInfo.InvariantCulture, "EnvironmentProcessorCount={0}", Environment.ProcessorCount),
                $"CpuPercentOfEnvironmentProcessorCount={Format(ProcessCpuPercentOfEnvironmentProcessorCount)}",
                string.Format(CultureInfo.InvariantCulture, "WorkingSetBytes={0}", WorkingSetBytes),
                string.Format(CultureInfo.InvariantCulture, "PrivateMemoryBytes={0}", PrivateMemoryBytes),
                string.Format(CultureInfo.InvariantCulture, "ProcessThreads={0}", ProcessThreads),
                string.Format(CultureInfo.InvariantCulture, "ManagedMemoryBytes={0}", ManagedMemoryBytes),
                $"TotalAllocatedBytes={Format(TotalAllocatedBytes)}",
                $"AllocationBytesPerSec={Format(AllocationBytesPerSecond)}",
                $"GcHeapSizeBytes={Format(GcHeapSizeBytes)}",
                $"GcCommittedBytes={Format(GcCommittedBytes)}",
                $"GcFragmentedBytes={Format(GcFragmentedBytes)}",
                $"GcPauseTimePercent={Format(GcPauseTimePercentage)}",
                string.Format(CultureInfo.InvariantCulture, "Gen0Collections={0}", Gen0Collections),
                string.Format(CultureInfo.InvariantCulture, "Gen1Collections={0}", Gen1Collections),
                string.Format(CultureInfo.InvariantCulture, "Gen2Collections={0}", Gen2Collections),
                $"Gen0PerSec={Format(Gen0CollectionsPerSecond)}",
                $"Gen1PerSec={Format(Gen1CollectionsPerSecond)}",
                $"Gen2PerSec={Format(Gen2CollectionsPerSecond)}",
                $"ActiveTimers={Format(ActiveTimers)}",
                $"ThreadPoolPending={Format(ThreadPoolPendingWorkItems)}",
                $"ThreadPoolThreads={Format(ThreadPoolThreads)}",
                $"ThreadPoolCompleted={Format(ThreadPoolCompletedWorkItems)}",
                $"ThreadPoolCompletedPerSec={Format(ThreadPoolCompletedWorkItemsPerSecond)}",
                string.Format(CultureInfo.InvariantCulture, "ThreadPoolBusyWorkers={0}", ThreadPoolBusyWorkers),
                string.Format(CultureInfo.InvariantCulture, "ThreadPoolBusyIo={0}", ThreadPoolBusyIo),
                $"MonitorLockContentions={Format(MonitorLockContentions)}",
                $"MonitorLockContentionsPerSec={Format(MonitorLockContentionsPerSecond)}"
            });
        }

        public void AppendMultiline(StringBuilder builder)
        {
            AppendMultiline(builder, null);
        }

        /// <summary>
        /// Writes a header and then one line per pair from ToLogString. When serviceStartHistory is
        /// not null it is placed directly after the Uptime line; the single-argument overload
        /// passes null, so nothing is inserted.
        /// </summary>
        public void AppendMultiline(StringBuilder builder, string serviceStartHistory)
        {
            builder.AppendLine("====================== Runtime Snapshot ======================");
            foreach (string logLine in ToLogString().Split(new[] { ", " }, StringSplitOptions.None))
            {
                builder.AppendLine(logLine);

                if (logLine.StartsWith("Uptime=", StringComparison.Ordinal) && serviceStartHistory != null)
                    builder.AppendLine(serviceStartHistory);
            }
        }

        /// <summary>
        /// Reads every raw metric once. Each process property is read inside Try, so one that
        /// throws falls back to zero or null instead of aborting the whole capture.
        /// </summary>
        private static RawSnapshot CaptureRaw(long timestamp)
        {
            // The lambdas below run synchronously inside this using block, before the Process
            // object is disposed.
            using (Process process = Process.GetCurrentProcess())
            {
                // Busy counts are derived as maximum minus available, e.g. 100 maximum and 93
                // available worker threads give 7 busy.
                ThreadPool.GetAvailableThreads(out int availableWorkerThreads, out int availableIoThreads);
                ThreadPool.GetMaxThreads(out int maxWorkerThreads, out int maxIoThreads);

                // This is null when the method is missing or throws. The GC property reads then
                // yield null too, because reading an instance property on a null target throws and
                // Try swallows it.
                object gcMemoryInfo = TryInvoke(GetGcMemoryInfoMethod, null);
                DateTimeOffset now = DateTimeOffset.UtcNow;
                // If the start time cannot be read it stays null, and the lifted subtraction below
                // makes Uptime null as well.
                DateTimeOffset? processStartTime = Try(() => new DateTimeOffset(process.StartTime.ToUniversalTime()), (DateTimeOffset?)null);

                // GetTotalMemory is called without forcing a collection, and false is passed as
                // the single bool argument of GetTotalAllocatedBytes. Static runtime properties
                // are read with a null target.
                var raw = new RawSnapshot
                {
                    Timestamp = timestamp,
                    CapturedAt = now,
                    Uptime = now - processStartTime,
                    ProcessCpuTotal = Try(() => process.TotalProcessorTime, TimeSpan.Zero),
                    WorkingSetBytes = Try(() => process.WorkingSet64, (long)0),
                    PrivateMemoryBytes = Try(() => process.PrivateMemorySize64, (long)0),
                    ProcessThreads = Try(() => process.Threads.Count, 0),
                    ManagedMemoryBytes = GC.GetTotalMemory(forceFullCollection: false),
                    TotalAllocatedBytes = TryInvokeLong(GetTotalAllocatedBytesMethod, null, false),
                    GcHeapSizeBytes = TryReadLong(GcHeapSizeProperty, gcMemoryInfo),
                    GcCommittedBytes = TryReadLong(GcCommittedBytesProperty, gcMemoryInfo),
                    GcFragmentedBytes = TryReadLong(GcFragmentedBytesProperty, gcMemoryInfo),
                    GcPauseTimePercentage = TryReadDouble(GcPauseTimePercentageProperty, gcMemoryInfo),
                    Gen0Collections = GC.CollectionCount(0),
                    Gen1Collections = GC.CollectionCount(1),
                    Gen2Collections = GC.CollectionCount(2),
                    ActiveTimers = TryReadLong(ActiveTimersProperty, null),
                    ThreadPoolPendingWorkItems = TryReadLong(ThreadPoolPendingWorkItemsProperty, null),
                    ThreadPoolThreads = TryReadLong(ThreadPoolThreadsProperty, null),
                    ThreadPoolCompletedWorkItems = TryReadLong(ThreadPoolCompletedWorkItemsProperty, null),
                    ThreadPoolBusyWorkers = maxWorkerThreads - availableWorkerThreads,
                    ThreadPoolBusyIo = maxIoThreads - availableIoThreads,
                    MonitorLockContentions = TryReadLong(MonitorLockContentionsProperty, null)
                };

                return raw;
            }
        }

        /// <summary>
        /// Copies the raw values first, then fills the rate fields only when a previous capture
        /// exists and time has advanced; otherwise they stay null.
        /// </summary>
        private static RuntimeDiagnosticsSnapshot CreateSnapshot(RawSnapshot current, RawSnapshot previous, double? elapsedSeconds)
        {
            var result = new RuntimeDiagnosticsSnapshot
            {
                CapturedAt = current.CapturedAt,
                Uptime = current.Uptime,
                ProcessCpuTotal = current.ProcessCpuTotal,
                WorkingSetBytes = current.WorkingSetBytes,
                PrivateMemoryBytes = current.PrivateMemoryBytes,
                ProcessThreads = current.ProcessThreads,
                ManagedMemoryBytes = current.ManagedMemoryBytes,
                TotalAllocatedBytes = current.TotalAllocatedBytes,
                GcHeapSizeBytes = current.GcHeapSizeBytes,
                GcCommittedBytes = current.GcCommittedBytes,
                GcFragmentedBytes = current.GcFragmentedBytes,
                GcPauseTimePercentage = current.GcPauseTimePercentage,
                Gen0Collections = current.Gen0Collections,
                Gen1Collections = current.Gen1Collections,
                Gen2Collections = current.Gen2Collections,
                ActiveTimers = current.ActiveTimers,
                ThreadPoolPendingWorkItems = current.ThreadPoolPendingWorkItems,
                ThreadPoolThreads = current.ThreadPoolThreads,
                ThreadPoolCompletedWorkItems = current.ThreadPoolCompletedWorkItems,
                ThreadPoolBusyWorkers = current.ThreadPoolBusyWorkers,
                ThreadPoolBusyIo = current.ThreadPoolBusyIo,
                MonitorLockContentions = current.MonitorLockContentions
            };

            if (previous == null || !elapsedSeconds.HasValue || elapsedSeconds.Value <= 0)
                return result;

            double seconds = elapsedSeconds.Value;
            // CPU use is the change in total processor time divided by wall time. Example: 10.0 s
            // to 11.5 s over 2 s gives 0.75 cores, which with 4 processors is 18.75 percent.
            double cpuDelta = (current.ProcessCpuTotal - previous.ProcessCpuTotal).TotalSeconds;
            // A negative delta leaves both CPU fields null rather than reporting a negative load.
            if (cpuDelta >= 0)
            {
                result.ProcessCpuCores = cpuDelta / seconds;
                // Math.Max keeps the divisor at least 1, so a processor count of zero cannot
                // divide by zero.
                result.ProcessCpuPercentOfEnvironmentProcessorCount =
                    result.ProcessCpuCores / Math.Max(1, Environment.ProcessorCount) * 100d;
            }

            // Each rate is null when either side is unavailable or when the counter went down
            // between captures.
            result.AllocationBytesPerSecond = GetRate(current.TotalAllocatedBytes, previous.TotalAllocatedBytes, seconds);
            result.ThreadPoolCompletedWorkItemsPerSecond = GetRate(
                current.ThreadPoolCompletedWorkItems,
                previous.ThreadPoolCompletedWorkItems,
                seconds);
            result.MonitorLockContentionsPerSecond = GetRate(
                current.MonitorLockContentions,
                previous.MonitorLockContentions,
                seconds);
            result.Gen0CollectionsPerSecond = GetRate(current.Gen0Collections, previous.Gen0Collections, seconds);
            result.Gen1CollectionsPerSecond = GetRate(current.Gen1Collections, previous.Gen1Collections, seconds);
            result.Gen2CollectionsPerSecond = GetRate(current.Gen2Collections, previous.Gen2Collections, seconds);

            return result;
        }

        /// <summary>
        /// Looks up a public instance property on the type that GetGCMemoryInfo returns. It yields
        /// null when that method was not found, and also when the type lacks the property.
        /// </summary>
        private static PropertyInfo GetGcInfoProperty(string name)
        {
            return GetGcMemoryInfoMethod
                ?.ReturnType
                .GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
        }

        /// <summary>
        /// Returns null both when the method is null and when the invocation throws, so callers
        /// cannot tell the two apart.
        /// </summary>
        private static object TryInvoke(MethodInfo method, object target, params object[] arguments)
        {
            return method == null ? null : Try(() => method.Invoke(target, arguments), null);
        }

        /// <summary>
        /// Converts the boxed result to long; a null result or a failing conversion gives null.
        /// </summary>
        private static long? TryInvokeLong(MethodInfo method, object target, params object[] arguments)
        {
            object value = TryInvoke(method, target, arguments);
            return value == null ? (long?)null : Try(() => Convert.ToInt64(value, CultureInfo.InvariantCulture), (long?)null);
        }

        /// <summary>
        /// A null target reads a static property. A null property, or any exception from the read
        /// or the conversion, gives null.
        /// </summary>
        private static long? TryReadLong(PropertyInfo property, object target)
        {
            if (property == null)
                return null;

            return Try(() => Convert.ToInt64(property.GetValue(target), CultureInfo.InvariantCulture), (long?)null);
        }

        /// <summary>
        /// Works like TryReadLong but converts to double, which the pause-time percentage needs.
        /// </summary>
        private static double? TryReadDouble(PropertyInfo property, object target)
        {
            if (property == null)
                return null;

            return Try(() => Convert.ToDouble(property.GetValue(target), CultureInfo.InvariantCulture), (double?)null);
        }

        /// <summary>
        /// Returns the per-second difference of two counters. Example: 1200 then 1500 over 2 s
        /// gives 150, while 1500 then 1200 gives null. CreateSnapshot calls this only with seconds
        /// greater than zero.
        /// </summary>
        private static double? GetRate(long? current, long? previous, double seconds)
        {
            return current.HasValue && previous.HasValue && current.Value >= previous.Value
                ? (current.Value - previous.Value) / seconds
                : (double?)null;
        }

        /// <summary>
        /// This overload handles the collection counts. The subtraction happens in int and the
        /// division promotes the result to double, so 10 then 13 over 2 s gives 1.5.
        /// </summary>
        private static double? GetRate(int current, int previous, double seconds)
        {
            return current >= previous ? (current - previous) / seconds : (double?)null;
        }

        /// <summary>
        /// Formats null as n/a.
        /// </summary>
        private static string Format(long? value)
        {
            return value?.ToString(CultureInfo.InvariantCulture) ?? "n/a";
        }

        /// <summary>
        /// Prints up to three decimals and drops trailing zeros: 18.75 stays 18.75, 1.23456 becomes
        /// 1.235 and 2.0 becomes 2.
        /// </summary>
        private static string Format(double? value)
        {
            return value?.ToString("0.###", CultureInfo.InvariantCulture) ?? "n/a";
        }

        private static string Format(TimeSpan? value)
        {
            // Uses the constant format, so 90 minutes prints as 01:30:00 and one day plus two
            // hours prints as 1.02:00:00.
            return value?.ToString("c", CultureInfo.InvariantCulture) ?? "n/a";
        }

        /// <summary>
        /// Catches every exception and returns the fallback, so no read failure reaches the caller
        /// of Capture and none is recorded anywhere.
        /// </summary>
        private static T Try<T>(Func<T> action, T fallback)
        {
            try { return action(); }
            catch { return fallback; }
        }

        /// <summary>
        /// Holds the values of one capture as read, plus the Stopwatch Timestamp that rate
        /// computations measure against; a null field means that value could not be read.
        /// </summary>
        private sealed class RawSnapshot
        {
            public long Timestamp;
            public DateTimeOffset CapturedAt;
            public TimeSpan? Uptime;
            public TimeSpan ProcessCpuTotal;
            public long WorkingSetBytes;
            public long PrivateMemoryBytes;
            public int ProcessThreads;
            public long ManagedMemoryBytes;
            public long? TotalAllocatedBytes;
            public long? GcHeapSizeBytes;
            public long? GcCommittedBytes;
            public long? GcFragmentedBytes;
            public double? GcPauseTimePercentage;
            public int Gen0Collections;
            public int Gen1Collections;
            public int Gen2Collections;
            public long? ActiveTimers;
            public long? ThreadPoolPendingWorkItems;
            public long? ThreadPoolThreads;
            public long? ThreadPoolCompletedWorkItems;
            public int ThreadPoolBusyWorkers;
            public int ThreadPoolBusyIo;
            public long? MonitorLockContentions;
        }
    }
}
