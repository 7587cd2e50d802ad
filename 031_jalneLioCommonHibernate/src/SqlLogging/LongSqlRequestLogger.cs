/*
 * Request logger for the "longSql" area that writes one info entry per message, holding the area,
 * execution time, formatted start time and text; nothing is written when Log.IfInfo is null.
 */
using System;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.SqlLogging
{
	public class LongSqlRequestLogger : RequestLogger<EmptyParams>
	{
		public LongSqlRequestLogger(ILog log) : base(log, "longSql")
		{
		}

		protected override string MessageTemplate { get { return "{area} {executionTime} {startAt} {message}"; } }

		public void AddMessage(int executionTime, DateTime startAt, string message)
		{
			Log.IfInfo?.Info(MessageTemplate, Area, executionTime, GetFormattedDate(startAt), message);
		}
	}
}
