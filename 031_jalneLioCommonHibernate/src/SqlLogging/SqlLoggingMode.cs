/*
 * Disposable scope whose Dispose clears the thread-local full-SQL logging context that
 * SqlLoggingModeFactory sets.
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
