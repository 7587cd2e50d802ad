namespace jalneLio.Common.Hibernate.SqlLogging
{
	using System;
	using Common.Logging;

	/// <summary>
	/// Логгер длинных SQL-запросов.
	/// </summary>
	public class LongSqlRequestLogger : RequestLogger<EmptyParams>
	{
		/// <summary>
		/// Инициализирует новый экземпляр <see cref="LongSqlRequestLogger"/>.
		/// </summary>
		/// <param name="log">Лог.</param>
		public LongSqlRequestLogger(ILog log) : base(log, "longSql") { }
		/// <summary>Шаблон сообщения.</summary>
		protected override string MessageTemplate
		{
			get
			{
				// Placeholders are filled by position with the arguments passed in AddMessage, so
				// their order must match.
				return "{area}{executionTime}{startAt}{message}";
			}
		}
		/// <summary>
		/// Добавление сообщения.
		/// </summary>
		/// <param name="executionTime">Время выполнения `ms`.</param>
		/// <param name="startAt">Время и дата начала.</param>
		/// <param name="message">Конечное сообщение.</param>
		public void AddMessage(int executionTime, DateTime startAt, string message)
		{
			// The null-conditional skips formatting completely when info level is disabled.
			Log.IfInfo?.Info(
				MessageTemplate,
				Area,
				executionTime,
				RequestLogger.GetFormattedDate(startAt),
				message);
		}
	}
}
