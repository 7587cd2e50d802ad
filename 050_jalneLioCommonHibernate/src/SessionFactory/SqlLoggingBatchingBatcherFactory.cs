namespace jalneLio.Common.Hibernate.SessionFactory
{
	using System;
	using NHibernate;
	using NHibernate.AdoNet;
	using NHibernate.Engine;
	using Spring.Context.Support;

	/// <summary>
	/// Фабрика батчинг SQL-логгера.
	/// </summary>
	public class SqlLoggingBatchingBatcherFactory : SqlClientBatchingBatcherFactory
	{
		private readonly ISqlLogger sqlLogger;
		/// <summary>
		/// Инициализировать новый экземпляр <see cref="SqlLoggingBatchingBatcherFactory"/>.
		/// </summary>
		/// <exception cref="ArgumentNullException">Выбрасывает ошибку, если логгер пустой.</exception>
		public SqlLoggingBatchingBatcherFactory()
		{
			// Resolved once per factory from the Spring context, and every batcher the factory
			// creates shares this logger.
			this.sqlLogger = ((Spring.Objects.Factory.IObjectFactory)ContextRegistry.GetContext()).GetObject<ISqlLogger>("sqlLogger");
			if (this.sqlLogger == null)
			{
				throw new ArgumentNullException("sqlLogger");
			}
		}
		/// <summary>
		/// Создать батчинг SQL-логгер.
		/// </summary>
		/// <param name="connectionManager">Менеджер соединений.</param>
		/// <param name="interceptor">Перехватчик.</param>
		/// <returns>Возвращает батчинг SQL-логгер.</returns>
		public override IBatcher CreateBatcher(ConnectionManager connectionManager, IInterceptor interceptor)
		{
			// Each batcher receives the shared logger, so they do not each resolve it separately.
			return new SqlLoggingBatchingBatcher(connectionManager, interceptor, this.sqlLogger);
		}
	}
}
