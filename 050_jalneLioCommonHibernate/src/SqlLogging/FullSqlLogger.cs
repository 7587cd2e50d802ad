namespace jalneLio.Common.Hibernate.SqlLogging
{
	using System;
	using System.Data;
	using System.Text;
	using SessionFactory;
	using Common.Logging;

	/// <summary>
	/// Логгер полных SQL-запросов.
	/// </summary>
	public class FullSqlLogger : IAdjustCommandListener
	{
		private readonly ILog commonLog = DaldeZaLogManager.GetLogger(typeof(FullSqlLogger));
		private readonly ILog separatedLog = DaldeZaLogManager.GetFullSqlLogger();

		/// <summary>
		/// Вызывается перед началом выполнения команды. Позволяет проверить и модифицировать команду.
		/// </summary>
		/// <param name="command">Собственно команда.</param>
		public void OnAdjustCommand(IDbCommand command)
		{
			// Logging is per-context; with no ambient context set, nothing is logged.
			var context = SqlLoggingMode.Context.Value;
			if (context == null)
			{
				return;
			}
			if (!context.Enabled)
			{
				return;
			}
			if (command.CommandText.IsNullOrEmpty())
			{
				return;
			}
			// Unless LogEverything is set, statements beginning with "select" are skipped,
			// ignoring case and leading whitespace.
			if (!context.LogEverything && command.CommandText.TrimStart().StartsWith("select", StringComparison.InvariantCultureIgnoreCase))
			{
				return;
			}
			var paramsString = new StringBuilder();
			foreach (IDataParameter param in command.Parameters)
			{
				// Every parameter is followed by ", ", so the list ends with a trailing separator.
				paramsString.Append(string.Format("{0} = {1}, ", param.ParameterName, param.Value));
			}
			
			(context.LogInCommonLog ? this.commonLog : this.separatedLog).Debug(
				string.Format("FullSqlLogging[{0}]: {1}\r\n{2}",
				context.OrganizationId, command.CommandText, paramsString));
		}
	}
	/// <summary>
	/// Контекст логирования полных SQL-запросов.
	/// </summary>
	public class FullSqlLoggerContext
	{
		/// <summary>
		/// Инициализация нового экземпляра контекста логирования полных SQL-запросов.
		/// </summary>
		/// <param name="enabled">Флаг включен/выключен.</param>
		/// <param name="organizationId">Id организации.</param>
		/// <param name="logEverything">Флаг логирования всего.</param>
		/// <param name="logInCommonLog">Флаг логирования в общем логе.</param>
		public FullSqlLoggerContext(bool enabled, Guid organizationId, bool logEverything, bool logInCommonLog)
		{
			this.Enabled = enabled;
			this.OrganizationId = organizationId;
			this.LogEverything = logEverything;
			this.LogInCommonLog = logInCommonLog;
		}

		/// <summary>
		/// Флаг включен/выключен.
		/// </summary>
		public bool Enabled { get; }
		/// <summary>
		/// Id организации.
		/// </summary>
		public Guid OrganizationId { get; }
		/// <summary>
		/// Логирование всего.
		/// </summary>
		public bool LogEverything { get; }
		/// <summary>
		/// Логирование в общем логе.
		/// </summary>
		public bool LogInCommonLog { get; }
	}
	
}
