/*
 * Collects named lap times within one method and, on Dispose, logs them together when their sum
 * reaches the threshold. The stopwatch starts in the constructor and restarts at each
 * SaveExecutionTime, so each lap covers the time since the previous save. Time after the last save
 * is not counted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using jalneLio.Common.Logging.Log4Net;

namespace jalneLio.Common.Logging.TimeTracker
{
	public class CollectingTimeTracker : IDisposable
	{
		private readonly ILog log;
		private readonly TimeSpan minTimeToLog;
		private readonly string logLevel;
		private readonly string method;
		private readonly List<(string message, TimeSpan executionTime)> timeData = new List<(string, TimeSpan)>();
		private readonly Stopwatch stopwatch = new Stopwatch();
		private const string MessageTemplate = "{executionTime} {method} {message}";

		public CollectingTimeTracker(ILog log, int minTimeToLogSeconds = 10, string logLevel = "Debug", [CallerMemberName] string method = "")
		{
			this.log = log;
			this.minTimeToLog = TimeSpan.FromSeconds(minTimeToLogSeconds);
			this.logLevel = logLevel;
			this.method = method;
			stopwatch.Start();
		}

		public void SaveExecutionTime(string message)
		{
			timeData.Add((message, stopwatch.Elapsed));
			stopwatch.Restart();
		}
		
		public void Dispose()
		{
			var totalExecutionTime = new TimeSpan(timeData.Sum(x => x.executionTime.Ticks));
			// Laps of 4 s and 7 s sum to 11 s, which reaches the default 10 s and is logged. Laps
			// of 4 s and 5 s log nothing.
			if (totalExecutionTime < minTimeToLog)
				return;

			var sb = new StringBuilder();
			foreach (var (message, executionTime) in timeData)
			{
				sb.Append(message).Append(" ").Append(executionTime).AppendLine(";");
			}

			sb.Append("Total: ").Append(totalExecutionTime);

			// This is an exact, case-sensitive match; any other string logs at Debug.
			if (logLevel == "Info")
				log.Info(MessageTemplate, totalExecutionTime.TotalMilliseconds, method, sb.ToString());
			else
				log.Debug(MessageTemplate, totalExecutionTime.TotalMilliseconds, method, sb.ToString());
		}
	}
}
