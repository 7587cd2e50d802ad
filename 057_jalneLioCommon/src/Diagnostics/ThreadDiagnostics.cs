/*
 * Tracks which managed threads have registered work and reports them alongside the process's OS
 * threads. `Register` must run on the thread being tracked. It records the managed id, the current
 * correlation id, a tag and the OS thread id, read from kernel32 on Windows and from the Linux
 * gettid syscall otherwise. `Unregister` finds the entry through a reverse index and removes it.
 * `Dump` builds a text report with thread-pool and state statistics, a runtime snapshot, a table
 * of registered managed threads joined to OS data, and a table of all OS threads. OS-thread
 * activity records outlive `Unregister` and are pruned only by `Dump`, once their OS id is gone
 * from the process.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using jalneLio.Common.Logging;
using Newtonsoft.Json;
using Brarovo.Framework.Common;
using ThreadState = System.Diagnostics.ThreadState;

namespace jalneLio.Common.Diagnostics
{
	public static class ThreadDiagnostics
	{
		// x64 only
		private const long SYS_gettid = 186L;

		// === WINDOWS === reads OS thread ID directly from TEB/TIB, no extra syscall, very fast, no other dependencies
		// (Works with any C# version, including net48)
		[DllImport("kernel32.dll")]
		private static extern uint GetCurrentThreadId();

		// === LINUX === "thread id" (SYS_gettid) is the same as system version of OS thread ID, but OS-specific
		[DllImport("libc")]
		private static extern long syscall(long number);

		/// <summary>
		/// The outer key is `ManagedThreadId`, and the inner key is the registration id. One
		/// managed thread can hold several live registrations, for example a pool thread reused by
		/// different work.
		/// </summary>
		private static readonly ConcurrentDictionary<int, ConcurrentDictionary<Guid, ManagedThreadInfo>> ManagedThreads = new ConcurrentDictionary<int, ConcurrentDictionary<Guid, ManagedThreadInfo>>();
		/// <summary>
		/// Maps each registration id back to its managed id, so `Unregister` needs only the Guid to
		/// find the outer entry.
		/// </summary>
		private static readonly ConcurrentDictionary<Guid, int> RegistrationIndex = new ConcurrentDictionary<Guid, int>();

		/// <summary>
		/// Keyed by OS thread id, this keeps the last registered tag and time. `Unregister` does
		/// not touch it.
		/// </summary>
		private static readonly ConcurrentDictionary<int, OsThreadInfo> MappedOsThreads = new ConcurrentDictionary<int, OsThreadInfo>();

		/// <summary>
		/// ВАЖНО: вызывать только в том потоке который нужно зарегистрировать. В новых потоках (под др. correlation id) вызывать Unregister
		/// </summary>
		public static Guid Register(string tag = null)
		{
			// The OS id is read from the calling thread, so calling `Register` on behalf of
			// another thread would record the wrong OS id.
			var t = Thread.CurrentThread;

			var threadRegistrationId = Guid.NewGuid();
			ThroughCorrelationId.GenerateCorrelationIdIfEmpty();
			// The correlation id current at registration is stored with the entry and shown in the
			// dump.
			var correlationId = ThroughCorrelationId.CorrelationId;

			var info = new ManagedThreadInfo
			{
				RegistrationId = threadRegistrationId,
				CorrelationId = correlationId,
				ManagedId = t.ManagedThreadId,
				IsBackground = t.IsBackground,
				IsThreadPoolThread = t.IsThreadPoolThread,
				Name = t.Name,
				Tag = tag,
				Started = SystemTime.Now,
				LastKnownOsId = (int)GetCurrentSystemThreadId(),
			};

			var dict = ManagedThreads.GetOrAdd(info.ManagedId, _ => new ConcurrentDictionary<Guid, ManagedThreadInfo>());
			dict[threadRegistrationId] = info;
			RegistrationIndex[threadRegistrationId] = info.ManagedId;

			// When the OS id is already known, the existing record is mutated in place with the
			// new tag and time rather than being replaced.
			MappedOsThreads.AddOrUpdate(info.LastKnownOsId, _ => new OsThreadInfo
			{
				Id = info.LastKnownOsId,
				LastActivity = info.Tag,
				LastActivityDate = SystemTime.Now,
			}, (_, existing) =>
			{
				existing.LastActivityDate = SystemTime.Now;
				existing.LastActivity = info.Tag;
				return existing;
			});

			return threadRegistrationId;
		}

		public static void Unregister(Guid registrationId)
		{
			try
			{
				// Guid.Empty is treated as "nothing registered" and ignored.
				if (registrationId == Guid.Empty)
					return;
				// Removing from the index first means a second `Unregister` with the same id finds
				// nothing and leaves both dictionaries untouched.
				if (RegistrationIndex.TryRemove(registrationId, out var managedId))
					if (ManagedThreads.TryGetValue(managedId, out var threadCorrelations))
					{
						threadCorrelations.TryRemove(registrationId, out _);
						// The per-thread dictionary is dropped once its last registration is
						// removed, so the "Registered managed threads" count in `Dump` reflects
						// only threads with live registrations.
						if (threadCorrelations.IsEmpty)
							ManagedThreads.TryRemove(managedId, out _);
					}
			}
			catch { }
		}

		public static string Dump() => Dump(null);

		public static string Dump(string serviceStartHistory)
		{
			var runtimeSnapshot = RuntimeDiagnosticsSnapshot.Capture();
			// `ToArray` takes point-in-time copies, so registrations added or removed while the
			// report is built do not affect it.
			var managedThreadsSnapshot = ManagedThreads.ToArray();
			var managedThreads = managedThreadsSnapshot.SelectMany(p => p.Value.ToArray()).Select(kvp => kvp.Value).OrderBy(v => v.Started).ToList();

			using var process = Process.GetCurrentProcess();
			var threads = process.Threads.Cast<ProcessThread>().ToList();

			var sb = new System.Text.StringBuilder();
			// Used for OS thread lifetimes. Registered entries use `SystemTime.Now` for `Started`.
			var now = DateTime.Now;

			sb.AppendLine($"=== Thread Diagnostics @ {now:O} (PID {process.Id}) ===");

			sb.AppendLine("=== Overall stats ===");
			sb.AppendLine($"OS threads total: {threads.Count}");
			{
				ThreadPool.GetMinThreads(out var minWorker, out var minIocp);
				ThreadPool.GetMaxThreads(out var maxWorker, out var maxIocp);
				ThreadPool.GetAvailableThreads(out var availWorker, out var availIocp);

				sb.AppendLine($"ThreadPool: workers min {minWorker}, IOCP min {minIocp}");
				// Busy equals max minus available. For example, a max of 32767 with 32760
				// available gives "7/32767".
				sb.AppendLine($"ThreadPool: workers busy {maxWorker - availWorker}/{maxWorker}, IOCP busy {maxIocp - availIocp}/{maxIocp}");
			}
			{
				// The first count is the number of managed threads with registrations, and the
				// second is their total registrations. For example, one pool thread holding two
				// registrations shows "1 (registrations: 2)".
				var totalManagedThreadCount = managedThreadsSnapshot.Length;
				var totalRegistrationCount = managedThreads.Count;
				sb.AppendLine($"Registered managed threads: {totalManagedThreadCount} (registrations: {totalRegistrationCount})");
			}

			// `ThreadState` is read through `Try` because reading it can throw for a thread that
			// has exited. Such threads are grouped as Unknown.
			foreach (var stateGroup in threads.GroupBy(t => Try(() => t.ThreadState, ThreadState.Unknown)).OrderBy(g => g.Key.ToString()))
				sb.AppendLine($"  {stateGroup.Key, -11}: {stateGroup.Count()}");

			// A wait reason is read only for threads in `Wait`, and all others count under "-".
			// Groups are sorted so the most common reason comes first.
			foreach (var waitGroup in threads.Select(pt => Try(() => pt.ThreadState == ThreadState.Wait ? pt.WaitReason.ToString() : "-", "n/a")).GroupBy(x => x).OrderByDescending(g => g.Count()))
				sb.AppendLine($"  WaitReason {waitGroup.Key, -14}: {waitGroup.Count()}");
			
			runtimeSnapshot.AppendMultiline(sb, serviceStartHistory);

			// Lets each registered entry find its OS thread by `LastKnownOsId`.
			var threadsById = threads.ToDictionary(p => p.Id, p => p);

			sb.AppendLine();

			sb.AppendLine("================== Registered Managed Threads ==================");
			sb.AppendLine(
				$"{"ManagedId",9} | " +
				$"{"CorrelationId",-36} | " +
				$"{"OSId",6} | " +
				$"{"ThreadPool",-10} | " +
				$"{"IsBackground",-12} | " +
				$"{"Name",-10} | {"Tag",-150} | {"Started", -23} | {"Lifetime", -18} | " +
				$"{"State",-9} | " +
				$"{"WaitReason",-14} | " +
				$"{"CPU",-12}"
			);
			foreach (var info in managedThreads)
			{
				var isThreadPoolStr = info.IsThreadPoolThread.ToString();
				var isBackgroundStr = info.IsBackground.ToString();

				sb.Append($"{info.ManagedId,9} | " +
				          $"{info.CorrelationId,-36} | " +
				          $"{info.LastKnownOsId,6} | " +
				          $"{isThreadPoolStr,-10} | " +
				          $"{isBackgroundStr,-12} | " +
				          $"{info.Name ?? "-",-10} | {(info.Tag?.Cut(150) ?? "-"),-150} | {info.Started, -23:yyyy-MM-ddTHH:mm:ss.fff} | {FormatTimeSpan(info.Lifetime), -18} | ");

				// The OS columns stay "-" when no OS id was recorded or that OS thread is no
				// longer in the process.
				var osPart = "-";
				if (info.LastKnownOsId != 0 && threadsById.TryGetValue(info.LastKnownOsId, out var pt))
				{
					string state = Try(() => pt.ThreadState.NullSafeToString(), "n/a");
					string wait = Try(() => pt.ThreadState == ThreadState.Wait ? pt.WaitReason.NullSafeToString() : "-", "n/a");
					string cpu = FormatTimeSpan(pt.TotalProcessorTime);
					osPart = $" {state,-9} | {wait,-14} | {cpu,-12}";
				}

				sb.AppendLine(osPart);
			}

			sb.AppendLine("========================== OS Threads ==========================");
			sb.AppendLine(
				$"{"OSId",6} | " +
				$"{"Started",-23} | " +
				$"{"Lifetime",-18} | " +
				$"{"CPU",-19} | " +
				$"{"User",-19} | " +
				$"{"Kernel",-19} | " +
				$"{"State",-11} | " +
				$"{"WaitReason",-14} | " +
				$"{"LastDetectedActivity",-150} | " +
				$"{"LastActivityDate",10}"
			);
			// StartTime can throw for an exited thread, so such threads fall back to the earliest
			// start time when ordering.
			foreach (var pt in threads.OrderBy(t => Try(() => t.StartTime, DateTime.MinValue)))
			{
				string started = Try(() => pt.StartTime.ToString("yyyy-MM-ddTHH:mm:ss.fff"), "n/a");
				string life = Try(() => (now - pt.StartTime).NullSafeToString(), "n/a");
				string cpu = Try(() => FormatTimeSpan(pt.TotalProcessorTime), "n/a");
				string user = Try(() => FormatTimeSpan(pt.UserProcessorTime), "n/a");
				string kern = Try(() => FormatTimeSpan(pt.PrivilegedProcessorTime), "n/a");
				string state = Try(() => pt.ThreadState.NullSafeToString(), "n/a");
				string wait = Try(() => pt.ThreadState == ThreadState.Wait ? pt.WaitReason.NullSafeToString() : "-", "n/a");

				// `info` is null for OS threads that never registered, so the last two columns
				// print blank.
				MappedOsThreads.TryGetValue(pt.Id, out var info);

				sb.AppendLine(
					$"{pt.Id,6} | " +
					$"{started,-23} | " +
					$"{life,-18} | " +
					$"{cpu,-19} | " +
					$"{user,-19} | " +
					$"{kern,-19} | " +
					$"{state,-11} | " +
					$"{wait,-14} | " +
					$"{info?.LastActivity?.Cut(150),-150} | " +
					$"{info?.LastActivityDate, 10:yyyy-MM-ddTHH:mm:ss.fff}");
			}

			// Removes activity records for OS ids no longer present. This happens only here, so
			// these records accumulate until `Dump` is called.
			var activeOsThreadIds = threads.Select(pt => pt.Id).ToHashSetOrEmpty();
			foreach (var id in MappedOsThreads.Keys)
				if (!activeOsThreadIds.Contains(id))
					MappedOsThreads.TryRemove(id, out _);

			return sb.ToString();
		}

		private static string FormatTimeSpan(TimeSpan? ts)
		{
			// Days are shown as the first field. For example, 1 day 2 h 3 min 4.5 s prints
			// "01:02:03:04.5000000", and null prints zeros.
			return ts.HasValue
				? ts.Value.ToString(@"dd\:hh\:mm\:ss\.fffffff")
				: "00:00:00.0000000";
		}

		//
		// == Current Thread Id extraction ==
		//

		private static uint GetCurrentSystemThreadId()
		{
			// Non-Windows platforms all take the Linux path.
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
				return GetCurrentThreadId();

			return GetCurrentThreadIdLinux();
		}

		private static uint GetCurrentThreadIdLinux()
		{
			// The syscall's long result is truncated to uint.
			return (uint)syscall(SYS_gettid);
		}

		//
		// == Utils == 
		//

		private static T Try<T>(Func<T> f, T fallback)
		{
			// Any exception is swallowed and replaced by the fallback, so a single unreadable
			// thread property never aborts the dump.
			try { return f(); }
			catch { return fallback; }
		}
	}

	/// <summary>
	/// `Register` creates one record per OS thread id and afterwards updates it in place, without
	/// replacing it.
	/// </summary>
	public class OsThreadInfo
	{
		public int Id { get; set; }
		public DateTime LastActivityDate { get; set; }
		public string LastActivity { get; set; }
	}
}
