/*
 * Creates batchers that log SQL. It resolves the ISqlLogger registered under "sqlLogger" once per
 * factory and hands that same instance to every batcher it builds; construction fails if the
 * locator yields null.
 */
using System;
using NHibernate.AdoNet;
using NHibernate.Engine;
using CommonServiceLocator;

namespace jalneLio.Common.Hibernate.SessionFactory
{
    /// <summary>
    /// Фабрика для создания NHibernate-комманд с логированием
    /// </summary>
    public class SqlLoggingBatchingBatcherFactory : GenericBatchingBatcherFactory
    {
        private readonly ISqlLogger sqlLogger;

        public SqlLoggingBatchingBatcherFactory()
        {
            this.sqlLogger = ServiceLocator.Current.GetInstance<ISqlLogger>("sqlLogger");
            if(this.sqlLogger == null)
                throw new ArgumentNullException("sqlLogger");
        }

        public override IBatcher CreateBatcher(ConnectionManager connectionManager, NHibernate.IInterceptor interceptor)
        {
            return new SqlLoggingBatchingBatcher(connectionManager, interceptor, this.sqlLogger);
        }
    }
}
