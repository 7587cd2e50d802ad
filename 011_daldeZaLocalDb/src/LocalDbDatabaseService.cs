/*
 * Runs maintenance against a LocalDB server through a master connection string: checking,
 * creating, dropping, detaching and backing up databases, switching user mode, setting server
 * memory and granting an admin login. Each public method opens and disposes its own SqlConnection
 * and runs one batch, so calls share nothing but the connection string and timeouts fixed in the
 * constructor. Names and paths are spliced into SQL text through QuoteIdentifier or EscapeLiteral;
 * only the existence check passes its name as a parameter.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Microsoft.Data.SqlClient;
using jalneLio.Common.DBManagement;
using jalneLio.Common.Logging;

namespace daldeZa.LocalDb
{
	public class LocalDbDatabaseService : ILocalDbDatabaseService
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(LocalDbDatabaseService), "DbMaintenance");

		private readonly string masterConnectionString;

		/// <summary>
		/// Timeouts in seconds, copied into SqlCommand.CommandTimeout, where 0 means no limit;
		/// detach and login commands leave the default timeout.
		/// </summary>
		private readonly int backupTimeoutSeconds;
		private readonly int dropDatabaseTimeoutSeconds;
		private readonly int createDatabaseTimeoutSeconds;
		private readonly int configureTimeoutSeconds;

		public LocalDbDatabaseService(string masterConnectionString, int backupTimeoutSeconds, int dropDatabaseTimeoutSeconds, int createDatabaseTimeoutSeconds, int configureTimeoutSeconds)
		{
			this.masterConnectionString = masterConnectionString;
			this.backupTimeoutSeconds = backupTimeoutSeconds;
			this.dropDatabaseTimeoutSeconds = dropDatabaseTimeoutSeconds;
			this.createDatabaseTimeoutSeconds = createDatabaseTimeoutSeconds;
			this.configureTimeoutSeconds = configureTimeoutSeconds;
		}

		public bool WorkingDbExists(string databaseName)
		{
			// The database list is logged first for diagnosis; LogExistingDatabases catches its
			// own errors, so a logging failure does not stop the check.
			LogExistingDatabases(databaseName);

			using (var connection = new SqlConnection(masterConnectionString))
			{
				using (var command = new SqlCommand("select count(*) from sysdatabases where name = @DATABASE_NAME", connection))
				{
					connection.Open();
					command.Parameters.Add("DATABASE_NAME", SqlDbType.NVarChar).Value = databaseName;
					// ExecuteScalar returns the int from count(*), so any matching row, one or
					// more, yields true.
					return (int) command.ExecuteScalar() > 0;
				}
			}
		}

		/// <summary>
		/// Failure to open is not caught and throws, so true is the only value this returns.
		/// </summary>
		public bool CanConnectToWorkingDb(string workDbConnectionString)
		{
			using (var connection = new SqlConnection(workDbConnectionString))
			{
				connection.Open();
				return true;
			}
		}

		/// <summary>
		/// Any exception is caught and logged here, unlike LogExistingSysLogins, whose errors reach
		/// the caller.
		/// </summary>
		public void LogExistingDatabases(string databaseName)
		{
			try
			{
				var ds = new DataSet();
				using (var connection = new SqlConnection(masterConnectionString))
				{
					using (var command = new SqlCommand("select * from sysdatabases", connection))
					{
						connection.Open();
						var adap = new SqlDataAdapter(command);
						adap.Fill(ds, "sysdatabases");
					}
				}

				var table = ds.Tables["sysdatabases"];

				var message = new StringBuilder();
				message.AppendLine("Existing LocalDB databases:");
				message.AppendLine(DataTableLogHelper.ConvertToStringWithFormatting(table));
				Log.Info(message.ToString());
			}
			catch (Exception e)
			{
				Log.Error("Could not obtain existing databases.", e);
			}
		}

		public void LogExistingSysLogins()
		{
			var ds = new DataSet();
			using (var connection = new SqlConnection(masterConnectionString))
			{
				using (var command = new SqlCommand("select * from syslogins", connection))
				{
					connection.Open();
					var adap = new SqlDataAdapter(command);
					adap.Fill(ds, "syslogins");
				}
			}

			var table = ds.Tables["syslogins"];

			var message = new StringBuilder();
			message.AppendLine("Existing syslogins:");
			message.AppendLine(DataTableLogHelper.ConvertToStringWithFormatting(table));
			Log.Info(message.ToString());
		}

		public void CreateWorkingDb(string databaseName, string datafileFolderPath)
		{
			// For name Work and folder C:\Data this creates [Work] with files C:\Data\Work.mdf and
			// C:\Data\Work.ldf and log file [Work_log]; the name inside a path is escaped as a
			// literal because it sits in quotes, not bracketed.
			var createDbSql = string.Format(@"
CREATE DATABASE {0}
ON PRIMARY (
   NAME={0},
   FILENAME = '{1}\{2}.mdf'
)
LOG ON (
   NAME={3},
   FILENAME = '{1}\{2}.ldf'
)", QuoteIdentifier(databaseName), EscapeLiteral(datafileFolderPath), EscapeLiteral(databaseName), QuoteIdentifier(databaseName + "_log"));

			using (var connection = new SqlConnection(masterConnectionString))
			{
				using (var cmd = new SqlCommand(createDbSql, connection))
				{
					connection.Open();
					Log.Info("Creating database '" + databaseName + "'.\r\n" + createDbSql + ".");
					cmd.CommandTimeout = createDatabaseTimeoutSeconds;
					cmd.ExecuteNonQuery();
					Log.Info("DB '" + databaseName + "' created.");
				}
			}
		}

		public void DropWorkingDb(string databaseName)
		{
			// Setting single user with immediate rollback disconnects other sessions and rolls
			// back their transactions, so DROP does not fail on a database in use; both statements
			// run in one batch.
			var dropDbSql = string.Format(@"ALTER DATABASE {0} SET SINGLE_USER WITH ROLLBACK IMMEDIATE;
DROP DATABASE {0}", QuoteIdentifier(databaseName));
			using (var connection = new SqlConnection(masterConnectionString))
			{
				using (var cmd = new SqlCommand(dropDbSql, connection))
				{
					connection.Open();
					Log.Info("Dropping database: " + databaseName + ". Query:" + dropDbSql);
					cmd.CommandTimeout = dropDatabaseTimeoutSeconds;
					cmd.ExecuteNonQuery();
					Log.Info("DB " + databaseName + " dropped successfully.");
				}
			}
		}

		public void DetachDatabase(string databaseName)
		{
			// sp_detach_db takes the name as a string literal, so it is escaped rather than
			// bracketed.
			var detachDbSql = "exec sp_detach_db '" + EscapeLiteral(databaseName) + "'";
			using (var connection = new SqlConnection(masterConnectionString))
			{
				using (var cmd = new SqlCommand(detachDbSql, connection))
				{
					connection.Open();
					Log.InfoFormat("Detaching database '{0}'. Query: {1}", databaseName, detachDbSql);
					cmd.ExecuteNonQuery();
					Log.InfoFormat("DB '{0}' detached successfully.", databaseName);
				}
			}
		}

		public void SetDatabaseSingleUser(string databaseName)
		{
			using (var connection = new SqlConnection(masterConnectionString))
			{
				// Rolls back other sessions' open transactions and disconnects them;
				// SetDatabaseMultiUser reverses this.
				using (var cmd = new SqlCommand("ALTER DATABASE " + QuoteIdentifier(databaseName) + " SET SINGLE_USER WITH ROLLBACK IMMEDIATE", connection))
				{
					connection.Open();
					cmd.CommandTimeout = configureTimeoutSeconds;
					cmd.ExecuteNonQuery();
				}
			}
		}

		public void SetDatabaseMultiUser(string databaseName)
		{
			using (var connection = new SqlConnection(masterConnectionString))
			{
				using (var cmd = new SqlCommand("ALTER DATABASE " + QuoteIdentifier(databaseName) + " SET MULTI_USER", connection))
				{
					connection.Open();
					cmd.CommandTimeout = configureTimeoutSeconds;
					cmd.ExecuteNonQuery();
				}
			}
		}

		public void BackupDatabase(string databaseName, string backupPath)
		{
			// The N prefix makes the path a Unicode literal, so non-ASCII characters in it
			// survive.
			var backupDbSql = $"BACKUP DATABASE {QuoteIdentifier(databaseName)} TO DISK = N'{EscapeLiteral(backupPath)}'";
			using (var connection = new SqlConnection(masterConnectionString))
			{
				using (var cmd = new SqlCommand(backupDbSql, connection))
				{
					connection.Open();
					cmd.CommandTimeout = backupTimeoutSeconds;
					cmd.ExecuteNonQuery();
				}
			}
		}

		public void SetMemoryLimit(int maxMemoryMb)
		{
			using (var connection = new SqlConnection(masterConnectionString))
			{
				// max server memory is an advanced option, so advanced options are shown first and
				// hidden again at the end; each RECONFIGURE WITH OVERRIDE applies the preceding
				// change.
				using (var cmd = new SqlCommand($@"EXEC sp_configure 'show advanced options', 1
RECONFIGURE WITH OVERRIDE
EXEC sp_configure 'max server memory (MB)', {maxMemoryMb}
RECONFIGURE WITH OVERRIDE
EXEC sp_configure 'show advanced options', 0
RECONFIGURE WITH OVERRIDE",
					connection))
				{
					connection.Open();
					cmd.CommandTimeout = configureTimeoutSeconds;
					cmd.ExecuteNonQuery();
				}
			}

			Log.Info($"Database memory limit is set to {maxMemoryMb} Mb.");
		}

		public void EnsureAdminLogin(string builtInAdminsGroupName)
		{
			using (var connection = new SqlConnection(masterConnectionString))
			{
				// SUSER_ID takes the name as a string, so it gets the escaped literal, while
				// CREATE LOGIN and ALTER SERVER ROLE need the bracketed identifier; the role
				// membership is added on every call, even when the login already existed.
				var sql = string.Format(
					@"USE master;
IF SUSER_ID('{0}') IS NULL
BEGIN
   CREATE LOGIN {1} FROM WINDOWS WITH DEFAULT_DATABASE=[master];
END
ALTER SERVER ROLE [sysadmin] ADD MEMBER {1}", EscapeLiteral(builtInAdminsGroupName), QuoteIdentifier(builtInAdminsGroupName));

				Log.Debug("Checking (and creating if needed) the SQL login " + builtInAdminsGroupName + "...");
				using (var command = new SqlCommand(sql, connection))
				{
					connection.Open();
					command.ExecuteNonQuery();
				}
			}
		}

		private static string QuoteIdentifier(string name)
		{
			// Doubling a closing bracket keeps it inside the identifier: a]b becomes [a]]b]; null
			// becomes [].
			return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
		}

		private static string EscapeLiteral(string value)
		{
			// Doubling single quotes keeps the value inside a quoted literal: it's becomes it''s;
			// null becomes an empty string.
			return (value ?? string.Empty).Replace("'", "''");
		}
	}
}
