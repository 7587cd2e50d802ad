/*
 * Extends NHibernate's generic batching batcher so reader, non-query and batch executions run
 * through ExecuteLogged. ExecuteLogged times each one with SqlExecutionDiagnostics and a Sql
 * measurement, then passes the command and a context to the injected logger. PrepareBatchCommand
 * also logs once, right after building the command, with a fresh context that has no diagnostics.
 */
using System;
using System.Data;
using System.Data.Common;
using CommonServiceLocator;
using NHibernate.AdoNet;
using NHibernate.Engine;
using NHibernate.SqlCommand;
using NHibernate.SqlTypes;

namespace jalneLio.Common.Hibernate.SessionFactory
{
	public sealed class SqlLoggingBatchingBatcher : GenericBatchingBatcher, IBatcher
	{
		private readonly ISqlLogger sqlLogger;

		public SqlLoggingBatchingBatcher(ConnectionManager connectionManager, NHibernate.IInterceptor interceptor, ISqlLogger sqlLogger) : base(connectionManager, interceptor)
		{
			this.sqlLogger = sqlLogger;
		}

		public override DbCommand PrepareBatchCommand(CommandType type, SqlString sql, SqlType[] parameterTypes)
		{
			var context = new SqlLoggingContext();
			var command = base.PrepareBatchCommand(type, sql, parameterTypes);
			sqlLogger.Log(command, context);
			return command;
		}

		public override DbDataReader ExecuteReader(DbCommand cmd)
		{
			return WrapAndExecute<DbDataReader>(cmd, base.ExecuteReader);
		}

		public int ExecuteNonQuery(DbCommand cmd)
		{
			return WrapAndExecute<int>(cmd, base.ExecuteNonQuery);
		}

		protected override void DoExecuteBatch(DbCommand ps)
		{
			// DoExecuteBatch returns nothing, so the lambda returns 0 to fit the Func.
			WrapAndExecute<int>(ps, x => { base.DoExecuteBatch(x); return 0; });
		}

		private T WrapAndExecute<T>(DbCommand cmd, Func<DbCommand, T> exec)
		{
			return ExecuteLogged(cmd, exec, sqlLogger);
		}

		internal static T ExecuteLogged<T>(DbCommand cmd, Func<DbCommand, T> exec, ISqlLogger sqlLogger)
		{
			var context = new SqlLoggingContext();
			using (var diagnostics = new Common.Hibernate.SqlLogging.SqlExecutionDiagnostics(cmd))
			{
				try
				{
					using (Common.Hibernate.SqlLogging.SyncDiagnosticsContext.Measure(Common.Hibernate.SqlLogging.SyncDiagnosticsContext.Operation.Sql))
						return exec(cmd);
				}
				catch (Exception ex)
				{
					// Marks the failure for loggers and records the exception type before
					// rethrowing the exception unchanged.
					context.Failed = true;
					diagnostics.Failed(ex);
					throw;
				}
				finally
				{
					// Dispose must run before diagnostics reach the loggers, because ToString
					// reports incomplete stages until then; the using block's later Dispose
					// changes nothing.
					diagnostics.Dispose();
					context.Diagnostics = diagnostics;
					// After a failure, logger exceptions are swallowed so the original exception
					// propagates; after success they reach the caller.
					if (context.Failed)
						try { sqlLogger.Log(cmd, context); } catch { }
					else
						sqlLogger.Log(cmd, context);
				}
			}
		}
	}
}
