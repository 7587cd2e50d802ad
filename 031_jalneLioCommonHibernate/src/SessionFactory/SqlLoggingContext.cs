/*
 * Per-execution state for SQL loggers: the start time and tick count captured on construction,
 * plus diagnostics and a failure flag set afterwards.
 */
using System;
using jalneLio.Common.Hibernate.SqlLogging;

namespace jalneLio.Common.Hibernate.SessionFactory
{
	public class SqlLoggingContext
	{
		public SqlLoggingContext()
		{
			StartAt = SystemTime.Now;
			StartTick = Environment.TickCount;
		}

		public DateTime StartAt { get; }

		public int StartTick { get; }

		public SqlExecutionDiagnostics Diagnostics { get; set; }

		public bool Failed { get; set; }
	}
}
