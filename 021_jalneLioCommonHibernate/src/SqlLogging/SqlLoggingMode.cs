/*
 * Holds the calling thread's full SQL logging context; disposing any instance clears that thread's
 * context, whoever set it.
 */
using System;
using System.Threading;
using jalneLio.Common.Logging;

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
