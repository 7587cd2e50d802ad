/*
 * Batcher factory that builds a SqlLoggingBatchingBatcher for each request. It resolves the logger
 * named "sqlLogger" from the service locator once, in the constructor, and throws if none is
 * found; every batcher shares that logger.
 */
using System;
using System.Data.Common;
using CommonServiceLocator;
using NHibernate.AdoNet;
using NHibernate.Engine;
using NHibernate.SqlCommand;

namespace jalneLio.Common.Hibernate.SessionFactory
{
	public class SqlLoggingBatchingBatcherFactory : GenericBatchingBatcherFactory
	{
		private readonly ISqlLogger sqlLogger;

		public SqlLoggingBatchingBatcherFactory()
		{
			sqlLogger = ServiceLocator.Current.GetInstance<ISqlLogger>("sqlLogger");
			if (sqlLogger == null)
				throw new System.ArgumentNullException("sqlLogger");
		}

		public override IBatcher CreateBatcher(ConnectionManager connectionManager, NHibernate.IInterceptor interceptor)
		{
			return new SqlLoggingBatchingBatcher(connectionManager, interceptor, sqlLogger);
		}
	}
}
