/*
 * Measures the stages of one ADO.NET command execution: total time, time spent acquiring
 * connections, and the time SqlClient reports between its write-command before and after events.
 * Instances nest through an AsyncLocal ambient value, so static hooks and the diagnostic listener
 * find the execution running on the current async flow. Dispose stops the clock and restores the
 * parent; ToString then builds and caches a one-line summary.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Microsoft.Data.SqlClient;

namespace jalneLio.Common.Hibernate.SqlLogging
{
	public sealed class SqlExecutionDiagnostics : IDisposable
	{
		private static readonly AsyncLocal<SqlExecutionDiagnostics> Ambient = new AsyncLocal<SqlExecutionDiagnostics>();
		private readonly SqlExecutionDiagnostics parent;
		private readonly DbCommand command;
		private readonly long start = Stopwatch.GetTimestamp();
		private readonly int busyStart = BusyWorkers();
		private long commandStart;
		private long commandTicks;
		private long connectionTicks;
		private bool commandObserved, commandRunning, disposed;
		private int connectionCalls, busyEnd;
		private string error, summary;
		private long total;

		public SqlExecutionDiagnostics(DbCommand command)
		{
			// Forces the one-time SqlClient listener subscription so that command events reach
			// Current.
			SqlClientObserver.EnsureInitialized();
			this.command = command;
			parent = Ambient.Value;
			Ambient.Value = this;
		}

		public static SqlExecutionDiagnostics Current => Ambient.Value;

		public void Failed(Exception exception) => error = exception.GetType().Name;

		/// <summary>
		/// Adds to whichever execution is ambient; when none is, the call is dropped.
		/// </summary>
		public static void ConnectionAcquired(long elapsedTicks)
		{
			var current = Current;
			if (current == null) return;
			current.connectionTicks += elapsedTicks;
			current.connectionCalls++;
		}

		public void CommandEvent(DbCommand eventCommand, bool before)
		{
			// Events for other commands are ignored. A repeated Before keeps the first start time,
			// an After with nothing running is ignored, and repeated pairs accumulate.
			if (!ReferenceEquals(command, eventCommand)) return;
			if (before)
			{
				if (commandRunning) return;
				commandStart = Stopwatch.GetTimestamp();
				commandRunning = true;
			}
			else if (commandRunning)
			{
				commandTicks += Stopwatch.GetTimestamp() - commandStart;
				commandRunning = false;
				commandObserved = true;
			}
		}

		public void Dispose()
		{
			// A second call, such as the using block's Dispose after the explicit one in
			// ExecuteLogged, changes nothing.
			if (disposed) return;
			total = Stopwatch.GetTimestamp() - start;
			busyEnd = BusyWorkers();
			disposed = true;
			Ambient.Value = parent;
		}

		public override string ToString()
		{
			if (!disposed) return "SqlStages incomplete";
			if (summary != null) return summary;
			// Without a completed Before/After pair, both values read "unavailable". Remaining
			// time is total minus command and connection ticks, floored at 0: 50 ms total, 30 ms
			// command and 25 ms connection give 0.000.
			var sqlClient = commandObserved && !commandRunning ? Milliseconds(commandTicks) : "unavailable";
			var otherNh = commandObserved && !commandRunning ? Milliseconds(Math.Max(0, total - commandTicks - connectionTicks)) : "unavailable";
			var connectionIds = "clientConnectionId=unavailable sqlSessionId=unavailable";
			// If the connection is not open, or reading its ids throws, the placeholder text is
			// kept.
			try
			{
				if (command.Connection is SqlConnection connection && connection.State == System.Data.ConnectionState.Open)
					connectionIds = $"clientConnectionId={connection.ClientConnectionId} sqlSessionId={connection.ServerProcessId}";
			}
			catch {}
			summary = "SqlStages totalMs=" + Milliseconds(total) +
				" connectionAcquireMs=" + Milliseconds(connectionTicks) +
				$" connectionAcquireCalls={connectionCalls} sqlClientMs={sqlClient} otherNhMs={otherNh} " +
				$"busyWorkersStart={busyStart} busyWorkersEnd={busyEnd} {connectionIds} error={error ?? "none"}. " +
				"Connection acquisition includes pool wait/open; sqlClient includes server/network/driver; reader consumption excluded.";
			return summary;
		}

		/// <summary>
		/// At a frequency of 10,000,000, 25,000 ticks gives "2.500".
		/// </summary>
		private static string Milliseconds(long ticks)
			=> (ticks * 1000.0 / Stopwatch.Frequency).ToString("F3", CultureInfo.InvariantCulture);

		private static int BusyWorkers()
		{
			ThreadPool.GetMaxThreads(out var max, out _);
			ThreadPool.GetAvailableThreads(out var available, out _);
			return max - available;
		}

		private sealed class SqlClientObserver : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
		{
			/// <summary>
			/// Subscribes once, when the type initializes; EnsureInitialized only touches the field
			/// to force that.
			/// </summary>
			private static readonly IDisposable Subscription = DiagnosticListener.AllListeners.Subscribe(new SqlClientObserver());

			public static void EnsureInitialized() => _ = Subscription;

			public void OnNext(DiagnosticListener listener)
			{
				if (listener.Name == "SqlClientDiagnosticListener")
					listener.Subscribe(this, name => Current != null && IsCommandEvent(name));
			}

			private static bool IsCommandEvent(string name)
				=> name == "Microsoft.Data.SqlClient.WriteCommandBefore" ||
				   name == "Microsoft.Data.SqlClient.WriteCommandAfter" ||
				   name == "Microsoft.Data.SqlClient.WriteCommandError";

			public void OnNext(KeyValuePair<string, object> value)
			{
				try
				{
					// The Command property is read by reflection. A missing or non-DbCommand value
					// becomes null and fails the reference check in CommandEvent. Error events end
					// the running span in the same way as After events.
					if (Current == null || value.Value == null || !IsCommandEvent(value.Key)) return;
					var commandProperty = value.Value.GetType().GetProperty("Command");
					var eventCommand = commandProperty?.GetValue(value.Value) as DbCommand;
					Current.CommandEvent(eventCommand, value.Key.EndsWith("Before", StringComparison.Ordinal));
				}
				catch {}
			}

			public void OnError(Exception error) {}
			public void OnCompleted() {}
		}
	}
}
