/*
 * Prepares SQL Server databases through a connection to the master database.
 * WaitConnectionAndInitDb checks that the working database exists, and the scheduler database too
 * when a scheduler connection string is configured, creating any that are missing. ConfigureDb
 * later turns on read-committed snapshot isolation for the same databases. Each of these two
 * methods opens its own master connection and reuses it for both databases. Recreating and backing
 * up are not supported.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;

namespace daldeZa.MsSql
{
    internal sealed class MsSqlDbInitializer : DbInitializer
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(MsSqlDbInitializer), "DbMaintenance");
        private readonly string quartzConnectionString;
        private readonly string quartzDatabaseName;
        private const string SetReadCommittedQuery =
@"USE [{0}]
IF EXISTS ( SELECT * FROM sys.databases 
            WHERE is_read_committed_snapshot_on = 0 
              AND name = @DatabaseName)
BEGIN
    ALTER DATABASE [{0}] SET SINGLE_USER with rollback immediate;
    ALTER DATABASE [{0}] SET READ_COMMITTED_SNAPSHOT ON;
    ALTER DATABASE [{0}] SET MULTI_USER;
END
";
        public MsSqlDbInitializer(IConnectionStringHelper connectionStringHelper) : base(connectionStringHelper)
        {
            var cb = connectionStringHelper.GetBuilder();
            DbConnectionString = cb.ToString();
            quartzConnectionString = connectionStringHelper.GetQuartzConnectionString();
            // The cast requires the helper to be a MsSqlConnectionStringHelper; any other helper
            // throws InvalidCastException here.
            quartzDatabaseName = ((MsSqlConnectionStringHelper)connectionStringHelper).GetQuartzDatabaseName();
        }

        /// <summary>
        /// Any failure to open or query propagates as an exception, and true is returned once both
        /// databases have been checked.
        /// </summary>
        protected override bool WaitConnectionAndInitDb()
        {
            using (var masterConnection = new SqlConnection(MasterConnectionString))
            {
                Log.DebugFormat("Trying to open connection to master DB: {0}", GetConnectionStringForLog(MasterConnectionString));
                masterConnection.Open();
                CheckExistOrCreate(masterConnection, DbConnectionString, DatabaseName, "work");
                if (!string.IsNullOrEmpty(quartzConnectionString))
                {
                    CheckExistOrCreate(masterConnection, quartzConnectionString, quartzDatabaseName, "quartz");
                }
                // Drops pooled connections from every pool in the process, including the test
                // connections that were just closed.
                SqlConnection.ClearAllPools();
                return true;
            }
        }

        private void CheckExistOrCreate(SqlConnection masterConnection, string dbConnectionString, string databaseName, string label)
        {
            // An existing database is accepted only if it is not in single-user mode and a
            // connection with its own connection string opens. A missing database is created but
            // not opened here.
            if(WorkingDbExists(masterConnection, databaseName))
            {
                if (IsSingleUserMode(masterConnection, databaseName))
                    throw new Exception("DB in single user mode");
                using (var dbConnection = new SqlConnection(dbConnectionString))
                {
                    Log.DebugFormat("Trying to open connection to {0} DB: {1}", label, GetConnectionStringForLog(dbConnectionString));
                    dbConnection.Open();
                }
                Log.DebugFormat("{0} DB is available: {1}.", label, databaseName);
            }
            else
                CreateWorkingDb(masterConnection, databaseName);
        }

        /// <summary>
        /// Reported as false, consistent with the backup method, which throws.
        /// </summary>
        protected override bool CanBeBackedUp
        {
            get { return false; }
        }

        public override void ConfigureDb()
        {
            base.ConfigureDb();
            SetReadCommittedSnapshot(MasterConnectionString, DatabaseName, quartzDatabaseName);
        }

        private static bool IsSingleUserMode(SqlConnection masterConnection, string databaseName)
        {
            // A missing database yields a null description, so the comparison is not true and 0 is
            // returned.
            using (var command = new SqlCommand("if (SELECT user_access_desc FROM sys.databases WHERE name = @DataBaseName) = 'SINGLE_USER' select 1 else select 0", masterConnection))
            {
                command.Parameters.Add("DataBaseName", SqlDbType.NVarChar).Value = databaseName;
                return ((int) command.ExecuteScalar()) == 1;
            }
        }

        private static bool WorkingDbExists(SqlConnection connection, string databaseName)
        {
            const string sqlForDatabaseExisting = "select count(*) from sysdatabases where name = @DATABASE_NAME";

            using (var command = new SqlCommand(sqlForDatabaseExisting, connection))
            {
                command.Parameters.Add("DATABASE_NAME", SqlDbType.NVarChar).Value = databaseName;
                // count(*) comes back as an int, so the cast holds; the lookup matches the exact
                // name in the legacy sysdatabases view.
                return ((int) command.ExecuteScalar()) > 0;
            }
        }

        private static void CreateWorkingDb(DbConnection connection, string databaseName)
        {
            Log.DebugFormat("Database does not exist, creating {0}...", databaseName);

            using (var command = new SqlCommand(CreateDatabaseSql, connection as SqlConnection))
            {
                command.Parameters.Add("DATABASE_NAME", SqlDbType.NVarChar).Value = databaseName;
                Log.DebugFormat("Creating database: {0} ({1})", databaseName, CreateDatabaseSql);
                command.ExecuteNonQuery();
                Log.DebugFormat("DB {0} created", databaseName);
            }
        }

        public override void RecreateWorkingDb()
        {
            throw new NotSupportedException();
        }

        public override string BackupDatabaseInternal(string location, DatabaseBackupMode backupMode = DatabaseBackupMode.Full)
        {
            throw new NotSupportedException();
        }

        private void SetReadCommittedSnapshot(string masterConnectionString, string databaseName, string quartzDatabaseName)
        {
            using (var connection = new SqlConnection(masterConnectionString))
            {
                connection.Open();
                SetReadCommittedSnapshotInternal(databaseName, connection);
                // Checks the field rather than the parameter, which matches the condition used
                // when the databases were created.
                if (!string.IsNullOrEmpty(quartzConnectionString))
                {
                    SetReadCommittedSnapshotInternal(quartzDatabaseName, connection);
                }
            }
        }

        private static void SetReadCommittedSnapshotInternal(string databaseName, SqlConnection connection)
        {
            var name = databaseName ?? string.Empty;
            // Closing brackets are doubled so the name stays inside one bracketed identifier; for
            // example, a]b becomes [a]]b]. A null name becomes empty text.
            using (var command = new SqlCommand(string.Format(SetReadCommittedQuery, name.Replace("]", "]]")), connection))
            {
                command.Parameters.Add("DatabaseName", SqlDbType.NVarChar).Value = name;
                Log.DebugFormat("Setting READ COMMITTED SNAPSHOT isolation for {0}...", databaseName);
                command.ExecuteNonQuery();
                Log.Debug("READ COMMITTED SNAPSHOT isolation is set ON");
            }
        }

        /// <summary>
        /// The database files go into the folder of master's data file, found by stripping
        /// master.mdf from its path. The name is bracket-quoted for CREATE DATABASE and has its
        /// single quotes doubled inside the file names. If the first attempt fails, up to ten more
        /// follow with a counter suffix: for Work, the first try uses Work.mdf and Work_log.ldf,
        /// then Work_1.mdf and Work_1_log.ldf, and so on through Work_10. The loop stops at the
        /// first success.
        /// </summary>
        private const string CreateDatabaseSql = @"DECLARE @dbFolder VARCHAR(MAX)
	,@script NVARCHAR(MAX)
	,@quotedName NVARCHAR(MAX)
	,@literalName NVARCHAR(MAX)

SET @quotedName = QUOTENAME(@DATABASE_NAME)
SET @literalName = REPLACE(@DATABASE_NAME, '''', '''''')

SET @dbFolder = (
		SELECT physical_name AS current_file_location
		FROM sys.master_files
		WHERE NAME = 'master'
		);
SET @dbFolder = Replace(@dbFolder, 'master.mdf', '')

SELECT @dbFolder;

BEGIN TRY
	SET @script = 'CREATE DATABASE ' + @quotedName + '
ON (NAME = ''' + @literalName + ''', FILENAME = ''' + @dbFolder + @literalName + '.mdf'')    
LOG ON (NAME = ''' + @literalName + '_log'', FILENAME = ''' + @dbFolder + @literalName + '_log.ldf'');'

	PRINT @script

	EXEC (@script);
END TRY

BEGIN CATCH
	PRINT ERROR_MESSAGE()

	DECLARE @error BIT
	DECLARE @counter INT

	SET @error = 1
	SET @counter = 0

	WHILE (
			@error = 1
			AND @counter < 10
			)
	BEGIN TRY
		SET @error = 0
		SET @counter = @counter + 1
		SET @script = 'CREATE DATABASE ' + @quotedName + '
ON (NAME = ''' + @literalName + ''', FILENAME = ''' + @dbFolder + @literalName + '_' + cast(@counter AS VARCHAR) + '.mdf'')    
LOG ON (NAME = ''' + @literalName + '_log'', FILENAME = ''' + @dbFolder + @literalName + '_' + cast(@counter AS VARCHAR) + '_log.ldf'');'

		PRINT @script

		EXEC (@script);
	END TRY

	BEGIN CATCH
		SET @error = 1

		PRINT ERROR_MESSAGE()
	END CATCH
END CATCH";
    }
}
