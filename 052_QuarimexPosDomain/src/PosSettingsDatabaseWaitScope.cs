/*
 * Temporarily lowers the database lock wait for the current transaction to 3000 ms and restores it
 * on Dispose. The constructor detects PostgreSQL or SQL Server from the session connection. It
 * saves the current lock timeout and sets the short one through commands enlisted in the session
 * transaction; other connection types get a scope that does nothing. ReadSettings fetches at most
 * one PosSettings row.
 */
using System;
using System.Globalization;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common.Logging;
using Microsoft.Data.SqlClient;
using Npgsql;
using NHibernate;

namespace Quarimex.Pos.Domain
{
	public sealed class PosSettingsDatabaseWaitScope : IDisposable
	{
		public const int LockTimeoutMilliseconds = 3000;

		private readonly ISession session;
		private readonly SqlConnection connection;
		private readonly int previousTimeout;
		private readonly NpgsqlConnection postgresConnection;
		private readonly string previousPostgresTimeout;
		private bool completed;

		public PosSettingsDatabaseWaitScope(ISession session)
		{
			this.session = session;
			connection = session.Connection as SqlConnection;
			postgresConnection = session.Connection as NpgsqlConnection;

			if (postgresConnection != null)
			{
				using (var command = postgresConnection.CreateCommand())
				{
					command.CommandTimeout = 3;
					session.Transaction.Enlist(command);
					command.CommandText = "SELECT current_setting('lock_timeout')";
					previousPostgresTimeout = (string)command.ExecuteScalar();
					// With is_local true the setting lasts only until the current transaction
					// ends, so PostgreSQL reverts it on commit or rollback even without Dispose.
					command.CommandText = "SELECT set_config('lock_timeout', '3000ms', true)";
					command.ExecuteScalar();
				}
				return;
			}

			if (connection == null)
			{
				return;
			}

			using (var command = connection.CreateCommand())
			{
				command.CommandTimeout = 3;
				session.Transaction.Enlist(command);
				command.CommandText = "SELECT @@LOCK_TIMEOUT";
				previousTimeout = Convert.ToInt32(command.ExecuteScalar(), CultureInfo.InvariantCulture);
				try
				{
					command.CommandText = "SET LOCK_TIMEOUT " + LockTimeoutMilliseconds.ToString(CultureInfo.InvariantCulture);
					command.ExecuteNonQuery();
				}
				catch
				{
					// SET LOCK_TIMEOUT stays on the SQL Server session, so a pooled connection
					// left in an unknown state is discarded by clearing its pool.
					SqlConnection.ClearPool(connection);
					throw;
				}
			}
		}

		public static PosSettings ReadSettings(ISession session)
		{
			return session.QueryOver<PosSettings>()
				.Take(1)
				.SingleOrDefault();
		}

		public void Complete()
		{
			completed = true;
		}

		public void Dispose()
		{
			if (postgresConnection != null)
			{
				// Without Complete the Postgres value is not restored here, leaving the reset to
				// the end of the transaction.
				if (!completed)
				{
					return;
				}
				using (var command = postgresConnection.CreateCommand())
				{
					command.CommandTimeout = 3;
					session.Transaction.Enlist(command);
					command.CommandText = "SELECT set_config('lock_timeout', @previous, true)";
					command.Parameters.AddWithValue("previous", previousPostgresTimeout);
					command.ExecuteScalar();
				}
				return;
			}

			if (connection == null)
			{
				return;
			}

			try
			{
				using (var command = connection.CreateCommand())
				{
					command.CommandTimeout = 3;
					session.Transaction.Enlist(command);
					command.CommandText = "SET LOCK_TIMEOUT " + previousTimeout.ToString(CultureInfo.InvariantCulture);
					command.ExecuteNonQuery();
				}
			}
			catch (Exception ex)
			{
				// Restoring failed, so the connection may still carry the 3000 ms timeout;
				// clearing the pool keeps it from being reused before the error is logged and
				// rethrown.
				SqlConnection.ClearPool(connection);
				DaldeZaLogManager.GetLogger(typeof(PosSettingsDatabaseWaitScope))
					.Error("Failed to restore SQL lock timeout after updating POS settings; connection pool invalidated.", ex);
				throw;
			}
		}
	}
}
