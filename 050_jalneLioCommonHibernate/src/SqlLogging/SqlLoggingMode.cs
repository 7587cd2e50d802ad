/*
 * Holds each thread's full SQL logging context. Disposing clears the context for the current
 * thread.
 */
using System;
using System.Threading;

namespace jalneLio.Common.Hibernate.SqlLogging
{
	public class SqlLoggingMode : IDisposable
	{
		public static readonly ThreadLocal<FullSqlLoggerContext> Context = new ThreadLocal<FullSqlLoggerContext>(() => null);

		public void Dispose()
		{
			Context.Value = null;
		}
	}
}
