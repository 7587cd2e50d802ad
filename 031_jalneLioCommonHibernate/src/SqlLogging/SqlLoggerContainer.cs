/*
 * Composite logger that forwards each call, in list order, to every contained logger; an exception
 * from one logger skips the remaining ones and propagates.
 */
using System.Collections.Generic;
using System.Data;
using jalneLio.Common.Hibernate.SessionFactory;

namespace jalneLio.Common.Hibernate.SqlLogging
{
	public class SqlLoggerContainer : ISqlLogger
	{
		private readonly IList<ISqlLogger> loggers;

		public SqlLoggerContainer(IList<ISqlLogger> loggers)
		{
			this.loggers = loggers;
		}

		public void Log(IDbCommand cmd, SqlLoggingContext context)
		{
			foreach (var logger in loggers)
				logger.Log(cmd, context);
		}
	}
}
