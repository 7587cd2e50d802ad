/*
 * Fans one command out to several SQL loggers in list order, passing the same context so that each
 * measures from the same start. An exception from one logger stops the loggers after it.
 */
using System.Collections.Generic;
using System.Data;
using jalneLio.Common.Hibernate.SessionFactory;

namespace jalneLio.Common.Hibernate.SqlLogging
{
    /// <summary>Объединяет несколько <see cref="ISqlLogger"/> в один</summary>
    public class SqlLoggerContainer : ISqlLogger
    {
        private readonly IList<ISqlLogger> loggers;

        /// <param name="loggers">Логгеры</param>
        public SqlLoggerContainer(IList<ISqlLogger> loggers)
        {
            this.loggers = loggers;
        }

        public void Log(IDbCommand cmd, SqlLoggingContext context)
        {
            foreach(var sqlLogger in loggers)
            {
                sqlLogger.Log(cmd, context);
            }
        }
    }
}
