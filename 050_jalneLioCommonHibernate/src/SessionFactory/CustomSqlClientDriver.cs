/*
 * Builds a SQL Server client driver that, on construction, fetches the "adjustCommandListeners"
 * list from the Spring application context.
 */
namespace jalneLio.Common.Hibernate.SessionFactory
{
	using System;
	using System.Collections.Generic;
	using NHibernate.AdoNet;
	using NHibernate.Driver;
	using Spring.Context;
	using Spring.Context.Support;
	using Spring.Objects.Factory;
	
	/// <summary>
	/// Кастомный SQL-драйвер.
	/// </summary>
	public class CustomSqlClientDriver : SqlClientDriver
	{
		private readonly IList<IAdjustCommandListener> listeners;
		/// <summary>
		/// Инициализация кастомного SQL-драйвера.
		/// </summary>
		/// <exception cref="ArgumentNullException">Выбрасывает ошибку, если слушателей нет.</exception>
		public CustomSqlClientDriver()
		{
			// Resolved by name from the global Spring context, so the context must be initialized
			// before NHibernate creates this driver; a null result aborts construction.
			this.listeners = ((IObjectFactory)ContextRegistry.GetContext()).GetObject<IList<IAdjustCommandListener>>("adjustCommandListeners");
			if (this.listeners == null)
			{
				throw new ArgumentNullException("listeners");
			}
		}
	}
}
