/*
 * Command listener that writes data-changing SQL, together with its parameter values, to a debug
 * log. Its behaviour is driven by the ambient FullSqlLoggerContext read from
 * SqlLoggingMode.Context. A missing or disabled context, or empty command text, makes it do
 * nothing.
 */
using System;
using System.Data;
using System.Text;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.SessionFactory;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.SqlLogging
{
	public sealed class FullSqlLogger: IAdjustCommandListener
	{
		private readonly ILog commonLog = DaldeZaLogManager.GetLogger(typeof(FullSqlLogger), "DAL");
		private readonly ILog separatedLog = DaldeZaLogManager.GetFullSqlLogger();

		public void OnAdjustCommand(IDbCommand command)
		{
			FullSqlLoggerContext context = SqlLoggingMode.Context.Value;

			if (context == null)
				return;

			if (!context.Enabled)
				return;

			if (command.CommandText.IsNullOrEmpty())
				return;

			// TrimStart lets a select preceded by whitespace or line breaks still be recognised
			// and skipped. LogEverything keeps selects as well.
			if (!context.LogEverything && command.CommandText.TrimStart().StartsWith("select", StringComparison.InvariantCultureIgnoreCase))
				return;

			var sb = new StringBuilder();

			// Each parameter is written as "name = value, ", so the list ends with a trailing
			// comma.
			foreach (IDataParameter p in command.Parameters)
				sb.Append($"{p.ParameterName} = {p.Value}, ");

			((ILogDebug)(context.LogInCommonLog ? commonLog : separatedLog)).Debug($"FullSqlLogging[{context.OrganizationId}]: {command.CommandText}\r\n{sb}");
		}
	}
}
