/*
 * Wraps NHibernate's batching batcher so that each prepared, read, non-query and batched command
 * is passed to an ISqlLogger, together with a context stamped before the work began. The logger
 * gets the command after the base call returns, which lets it measure elapsed time from that
 * context.
 */
using System;
using System.Data.Common;
using NHibernate.AdoNet;
using NHibernate.Engine;
using NHibernate.SqlCommand;
using NHibernate.SqlTypes;

namespace jalneLio.Common.Hibernate.SessionFactory
{
    /// <summary>
    /// NHibernate-батчер, который логирует запросы с помощью заданного sqlLogger
    /// </summary>
    public sealed class SqlLoggingBatchingBatcher : GenericBatchingBatcher, IBatcher, IDisposable
    {
        private readonly ISqlLogger sqlLogger;

        public SqlLoggingBatchingBatcher(ConnectionManager connectionManager, NHibernate.IInterceptor interceptor, ISqlLogger sqlLogger)
            : base(connectionManager, interceptor)
        {
            this.sqlLogger = sqlLogger;
        }

        public override DbCommand PrepareBatchCommand(System.Data.CommandType type, SqlString sql, SqlType[] parameterTypes)
        {
            // The context is taken just before preparation, so for prepared commands the logged
            // duration covers only building the command, not running it.
            var context = new SqlLoggingContext();
            var result = base.PrepareBatchCommand(type, sql, parameterTypes);

            sqlLogger.Log(result, context);

            return result;
        }

        public override DbDataReader ExecuteReader(DbCommand cmd)
        {
            return this.WrapAndExecute(cmd, x => base.ExecuteReader(x));
        }

        public int ExecuteNonQuery(DbCommand cmd)
        {
            return this.WrapAndExecute(cmd, x => base.ExecuteNonQuery(x));
        }

        protected override void DoExecuteBatch(DbCommand ps)
        {
            this.WrapAndExecute(ps, x =>
            {
                base.DoExecuteBatch(x);
                return 0;
            });
        }

        /// <summary>
        /// Обертка и executeReader для того чтобы иметь возможность логгировать время выполнения
        /// </summary>
        private T WrapAndExecute<T>(DbCommand cmd, Func<DbCommand, T> exec)
        {
            // Created before exec so that its start tick precedes the database call; if exec
            // throws, the log call is never reached.
            var context = new SqlLoggingContext();
            var result = exec(cmd);

            sqlLogger.Log(cmd, context);

            return result;
        }
    }
}
