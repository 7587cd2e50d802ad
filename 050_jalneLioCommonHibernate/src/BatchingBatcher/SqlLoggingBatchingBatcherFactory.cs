/*
 * Reads the slow-SQL thresholds once, when the factory is constructed, from the
 * "overridableAppSettings" configuration section, and passes the same values to every batcher it
 * creates.
 */
using System;
using NHibernate;
using NHibernate.AdoNet;
using NHibernate.Engine;

namespace jalneLio.Common.Hibernate.BatchingBatcher
{
    public class SqlLoggingBatchingBatcherFactory : SqlClientBatchingBatcherFactory
    {
        private readonly int longSqlThresholdMs;
        private readonly int? veryLongSqlThresholdMs;
        private readonly bool enabled = true;

        public SqlLoggingBatchingBatcherFactory()
        {
            var thresholdStr = ConfigHelper.Instance.GetValue("LongSqlThresholdMs", "overridableAppSettings");
            var veryLongSqlThresholdStr = ConfigHelper.Instance.GetValue("VeryLongSqlThresholdMs", "overridableAppSettings");
            // A missing or empty LongSqlThresholdMs disables logging and leaves the threshold at
            // 0. A non-numeric value makes Int32.Parse throw here, in the constructor.
            if (String.IsNullOrEmpty(thresholdStr))
                enabled = false;
            else 
                longSqlThresholdMs = Int32.Parse(thresholdStr);
            // Without VeryLongSqlThresholdMs the value stays null and no stack traces are logged.
            if (!String.IsNullOrEmpty(veryLongSqlThresholdStr))
                veryLongSqlThresholdMs = Int32.Parse(veryLongSqlThresholdStr);
        }

        public override IBatcher CreateBatcher(ConnectionManager connectionManager, IInterceptor interceptor)
        {
            return new SqlLoggingBatchingBatcher(connectionManager, interceptor, enabled, longSqlThresholdMs, veryLongSqlThresholdMs);
        }
    }
}
