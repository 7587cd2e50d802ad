/*
 * Composite logger that passes each command to every contained logger in list order. An exception
 * from one logger stops those after it.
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
			foreach (ISqlLogger logger in loggers)
			{
				logger.Log(cmd, context);
			}
		}
	}
}
