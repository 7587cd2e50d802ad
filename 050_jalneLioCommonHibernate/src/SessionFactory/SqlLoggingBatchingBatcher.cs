namespace jalneLio.Common.Hibernate.SessionFactory
{
	using System;
	using System.Data;
	using System.Data.Common;
	using NHibernate;
	using NHibernate.AdoNet;
	using NHibernate.Engine;
	using NHibernate.SqlCommand;
	using NHibernate.SqlTypes;

	/// <summary>
	/// Контекст логирования SQL-запросов.
	/// </summary>
	public class SqlLoggingContext
	{
		/// <summary>
		/// Инициализирует новый экземпляр <see cref="SqlLoggingContext"/>.
		/// </summary>
		public SqlLoggingContext()
		{
			// Wall-clock time is kept for reporting, and the tick count for measuring duration.
			this.StartAt = SystemTime.Now;
			// Environment.TickCount is in milliseconds and wraps after about 24.9 days, so a
			// difference is needed to measure elapsed time.
			this.StartTick = Environment.TickCount;
		}

		/// <summary>
		/// Время запуска SQL-запроса.
		/// </summary>
		public DateTime StartAt { get; }
		/// <summary>
		/// Время тика с запуска SQL-запроса.
		/// </summary>
		public int StartTick { get; }
	}
	/// <summary>
	/// Батчинг SQL-логгера.
	/// </summary>
	public sealed class SqlLoggingBatchingBatcher : SqlClientBatchingBatcher, IBatcher
	{
		#region Fields
		private readonly ISqlLogger sqlLogger;
		#endregion
		/// <summary>
		/// Инициализирует новый экземпляр <see cref="SqlLoggingBatchingBatcher"/>.
		/// </summary>
		/// <param name="connectionManager">Менеджер соединений.</param>
		/// <param name="interceptor">Перехватчик.</param>
		/// <param name="sqlLogger">SQL-логгер.</param>
		public SqlLoggingBatchingBatcher(ConnectionManager connectionManager, IInterceptor interceptor, ISqlLogger sqlLogger) : base(connectionManager, interceptor)
		{
			this.sqlLogger = sqlLogger;
		}

		/// <summary>
		/// Создает батчинг команду.
		/// </summary>
		/// <param name="type">Тип команды.</param>
		/// <param name="sql">SQL-запрос.</param>
		/// <param name="parameterTypes">Параметры.</param>
		/// <returns>Возвращает батчинг команду.</returns>
		public override DbCommand PrepareBatchCommand(CommandType type, SqlString sql, SqlType[] parameterTypes)
		{
			var context = new SqlLoggingContext();
			// The context is created before the base call, so the logged time includes preparing
			// the command.
			DbCommand command = base.PrepareBatchCommand(type, sql, parameterTypes);
			// Logs the command when it is prepared, separately from the log entry written when it
			// executes.
			this.sqlLogger.Log(command, context);
			return command;
		}
		/// <summary>
		/// Выполняет считывание DbDataReader.
		/// Этот метод расширяет ExecuteReader(...) логгированием запроса.
		/// </summary>
		/// <param name="cmd">Объект команды <see cref="IDbCommand"/>.</param>
		/// <returns><see cref="IDataReader"/>.</returns>
		public override DbDataReader ExecuteReader(DbCommand cmd)
		{
			// Timing stops when the reader is returned, not after all rows have been read.
			return WrapAndExecute(cmd, x => base.ExecuteReader(x));
		}
		/// <summary>
		/// Выполняет отправку неосновных запросов.
		/// Этот метод расширяет ExecuteNonQuery(...) логгированием запроса.
		/// </summary>
		/// <param name="cmd">Объект команды <see cref="IDbCommand"/>.</param>
		/// <returns>Количество обработанных запросов.</returns>
		public int ExecuteNonQuery(DbCommand cmd)
		{
			return WrapAndExecute(cmd, x => base.ExecuteNonQuery(x));
		}
		/// <summary>
		/// Выполняет отправку пакета.
		/// Этот метод расширяет DoExecuteBatch(...) логгированием запроса.
		/// </summary>
		/// <param name="ps">Объект подготовленной SQL-команды <see cref="IDbCommand"/>.</param>
		protected override void DoExecuteBatch(DbCommand ps)
		{
			WrapAndExecute(ps, x =>
			{
				base.DoExecuteBatch(x);
				// The batch call returns nothing, so 0 fills the generic result.
				return 0;
			});
		}
		/// <summary>
		/// Выполняет обертку команды в логгер и выполняет ее.
		/// </summary>
		/// <param name="cmd">Объект команды <see cref="IDbCommand"/>.</param>
		/// <param name="exec">Логгирование запроса.</param>
		/// <typeparam name="T">Тип значения.</typeparam>
		private T WrapAndExecute<T>(DbCommand cmd, Func<DbCommand, T> exec)
		{
			var context = new SqlLoggingContext();
			// If exec throws, nothing is logged, because Log runs only after a successful call.
			T result = exec.Invoke(cmd);
			this.sqlLogger.Log(cmd, context);
			return result;
		}
	}
}
