/*
 * Generates and runs SQL Server T-SQL for schema changes. It covers dropping columns with their
 * constraints and statistics, dropping tables and foreign keys, renaming objects, building indexes
 * and primary keys, default constraints, procedures, functions, identity seeds, duplicate rows and
 * whole databases. Most methods format a script constant from the queries region or concatenate a
 * statement inline, then pass it to the session manager's ExecuteNativeUpdate. A few run a lookup
 * and the change it decides inside one RunTransacted call. Some scripts must be appended to one
 * another because the later one reads T-SQL variables the earlier one declares, and database-level
 * methods use a raw IDbConnection.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DdlHelper;
using jalneLio.Common.Hibernate.Helpers;
using NHibernate;
using NHibernate.Exceptions;
using Brarovo.Framework.Common;

namespace daldeZa.MsSql
{
    internal class MsSqlDdlHelper : DdlHelper
    {
        #region queries

        private const string DropConstraintsScript =
@"
DECLARE @tablename nvarchar(500), 
        @columnname nvarchar(500)

SELECT  @tablename = '{0}',
        @columnname = '{1}'


SELECT CONSTRAINT_NAME, 'C' AS type
INTO #dependencies
FROM INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE WHERE TABLE_NAME = @tablename AND COLUMN_NAME = @columnname

INSERT INTO #dependencies
select d.name, 'C'
from sys.default_constraints d
join sys.columns c ON c.column_id = d.parent_column_id AND c.object_id = d.parent_object_id
join sys.objects o ON o.object_id = d.parent_object_id
WHERE o.name = @tablename AND c.name = @columnname

INSERT INTO #dependencies
SELECT s.NAME, 'S'
FROM sys.stats AS s
INNER JOIN sys.stats_columns AS sc 
    ON s.object_id = sc.object_id AND s.stats_id = sc.stats_id
INNER JOIN sys.columns AS c 
    ON sc.object_id = c.object_id AND c.column_id = sc.column_id
WHERE s.object_id = OBJECT_ID(@tableName)
AND c.NAME = @columnname
AND s.NAME LIKE '_dta_stat%'

DECLARE @dep_name nvarchar(500)
DECLARE @type nchar(1)

DECLARE dep_cursor CURSOR
FOR SELECT * FROM #dependencies

OPEN dep_cursor

FETCH NEXT FROM dep_cursor 
INTO @dep_name, @type;

DECLARE @sql nvarchar(max)

WHILE @@FETCH_STATUS = 0
BEGIN
    SET @sql = 
        CASE @type
            WHEN 'C' THEN 'ALTER TABLE [' + @tablename + '] DROP CONSTRAINT [' + @dep_name + ']'
            WHEN 'S' THEN 'DROP STATISTICS [' + @tablename + '].[' + @dep_name + ']'
        END
    print @sql
    EXEC sp_executesql @sql
    FETCH NEXT FROM dep_cursor 
    INTO @dep_name, @type;
END

CLOSE dep_cursor

DEALLOCATE dep_cursor

DROP TABLE #dependencies
";

        private const string DropColumnScript =
@"
SET @sql = 'ALTER TABLE [' + @tablename + '] DROP COLUMN [' + @columnname + ']'
print @sql
EXEC sp_executesql @sql
";

        /// <summary>
        /// Formatted with {0} as the table name. It concatenates one ALTER TABLE ... DROP
        /// CONSTRAINT line per foreign key whose parent object is that table, meaning the foreign
        /// keys the table itself declares, and runs them all in one EXECUTE. It also declares the
        /// schema and table variables that DropTableScript reads.
        /// </summary>
        private const string DropForeignKeysScript =
@"
DECLARE @TableName varchar(255) = '{0}';
DECLARE @schemaName varchar(255) = 'dbo';
DECLARE @SQL NVARCHAR(MAX) = N'';

SELECT @SQL += N'
ALTER TABLE [' + OBJECT_NAME(PARENT_OBJECT_ID) + '] DROP CONSTRAINT [' + OBJECT_NAME(OBJECT_ID) + ']'
FROM SYS.OBJECTS
WHERE TYPE_DESC LIKE '%FOREIGN%' AND OBJECT_NAME(PARENT_OBJECT_ID) = @TableName;

EXECUTE(@SQL)
";

        /// <summary>
        /// Has no placeholders or declarations and reads the variables set by
        /// DropForeignKeysScript, so it only works appended to it, after the table's own foreign
        /// keys are gone. OBJECT_ID with type 'U' limits the drop to an existing user table, so a
        /// missing table is skipped rather than raising an error.
        /// </summary>
        private const string DropTableScript =
@"
SET @sql = 'IF OBJECT_ID(''' + @schemaName + '.' + @tableName + ''',''U'') IS NOT NULL DROP TABLE ' + @schemaName + '.' + @tableName
EXEC (@sql);";

        /// <summary>
        /// Formatted with {0} as the table and {1} as a comma-separated column list. ROW_NUMBER
        /// numbers each group of rows with equal values in those columns by ascending Id, and every
        /// row numbered above 1 is deleted, keeping the lowest Id. For example, rows with Id 3, 7
        /// and 9 that share values get numbers 1, 2 and 3, so 7 and 9 are removed.
        /// </summary>
        private const string DeleteDuplicatesScript =
@"
DELETE
FROM {0}
WHERE Id IN (
		SELECT Id
		FROM (
			SELECT Id
				,ROW_NUMBER() OVER (
					PARTITION BY {1} ORDER BY Id
					) AS [ItemNumber]
			FROM {0}
			) a
		WHERE ItemNumber > 1
		)
";
        #endregion

        /// <summary>
        /// The sqlQueryHelper handed to the base class is what CreateIndex later uses to render its
        /// column lists.
        /// </summary>
        internal MsSqlDdlHelper(SqlQueryHelper sqlQueryHelper)
            : base(sqlQueryHelper)
        {
        }

        #region Реализация методов DdlHelper

        public override void DropColumnWithConstraints(ISessionManager sessionManager, string table, string column)
        {
            if (sessionManager == null)
                throw new ArgumentNullException("sessionManager");
            if (table == null)
                throw new ArgumentNullException("table");
            if (column == null)
                throw new ArgumentNullException("column");

            // The two scripts are joined before formatting, so {0} and {1} fill
            // DropConstraintsScript's placeholders and the column drop runs in the same batch
            // using its variables.
            sessionManager.ExecuteNativeUpdate(string.Format(DropConstraintsScript + DropColumnScript, table, column));
        }

        public override void DropConstraints(ISessionManager sessionManager, string table, string column)
        {
            if (sessionManager == null)
                throw new ArgumentNullException("sessionManager");
            if (table == null)
                throw new ArgumentNullException("table");
            if (column == null)
                throw new ArgumentNullException("column");

            // Same batch without the column drop: the column stays, stripped of its constraints
            // and matching statistics.
            sessionManager.ExecuteNativeUpdate(string.Format(DropConstraintsScript, table, column));
        }

        public override void DropTableWithForeignKeys(ISessionManager sessionManager, string table)
        {
            if (table == null)
                throw new ArgumentNullException("table");
            // Only DropForeignKeysScript has a placeholder, so the single argument fills {0}. Both
            // scripts run as one batch, foreign keys first, then the table in the dbo schema.
            sessionManager.ExecuteNativeUpdate(string.Format(DropForeignKeysScript + DropTableScript, table));
        }

        public override void DropForeignKeysForTable(ISessionManager sessionManager, string table)
        {
            if (table == null)
                throw new ArgumentNullException("table");

            // Only foreign keys defined on this table are dropped; foreign keys on other tables
            // that point at it fail the parent-object filter and stay.
            sessionManager.ExecuteNativeUpdate(string.Format(DropForeignKeysScript,
                                                                  table));
        }

        public override void RenameTable(ISessionManager sessionManager, string currentName, string newName)
        {
            ValidateNameLength(newName);
            // Neither name goes through PrepareNames here, unlike ChangeColumn, so both reach
            // sp_rename exactly as passed.
            sessionManager.ExecuteNativeUpdate("EXEC sp_rename '" + currentName + "', '" + newName + "'");
        }

        public override void ChangeColumn(ISessionManager sessionManager, string table, string column, string type, bool notNull)
        {
            if (sessionManager == null)
                throw new ArgumentNullException("sessionManager");
            if (type == null)
                throw new ArgumentNullException("type");

            PrepareNames(ref table, ref column);
            // The table is bracketed but the column is not. Without notNull, no NULL or NOT NULL
            // clause is emitted.
            var sql = "alter table [" + table + "] alter column " + column + " " + type + " ";
            if (notNull)
                sql += " not null";

            sessionManager.ExecuteNativeUpdate(sql);
        }

        public override void CreateIndex(ISessionManager sessionManager, string indexName, string tableName, bool clustered, bool unique, string[] columnNames, string[] includedColumns, string filter, int fillFactor)
        {
            if (columnNames == null)
                throw new ArgumentNullException("columnNames");
            // An empty array is rejected as out of range, separately from null, since an index
            // needs at least one key column.
            if (!columnNames.Any())
                throw new ArgumentOutOfRangeException("columnNames");
            if (columnNames.Any(columnName => columnName == null))
                throw new ArgumentNullException("columnNames");
            // Both 0 and 100 are accepted; SQL Server treats them alike and fills leaf pages
            // completely.
            if (fillFactor < 0 || fillFactor > 100)
                throw new ArgumentOutOfRangeException("fillFactor", fillFactor, "fillFactor must be in [0,100]");

            PrepareNames(ref tableName, ref indexName);
            ValidateNameLength(indexName);

			// sys.indexes is searched by name across the whole database, not only this table, so
			// the name must be unused everywhere, although SQL Server itself only requires
			// uniqueness per table.
			var indexesWithSamName = sessionManager.ExecuteNativeGetUniqueResult<int>("select count(*) from sys.indexes where name = :indexName", q => q.SetString("indexName", indexName));

            if (indexesWithSamName > 0)
            {
				throw new GenericADOException($"Can't create index '{indexName}' with the same name as existing in DB to support same behaviour as PostgreSql.", null);
            }

			// A false flag interpolates null, which renders as nothing. A plain index therefore
			// comes out as CREATE   INDEX [IX_A] ON [T] (...), and SQL Server ignores the extra
			// spaces.
			var query = $"CREATE {(unique ? "UNIQUE" : null)} {(clustered ? "CLUSTERED" : null)} INDEX [{indexName}] ON [{tableName}] ({sqlQueryHelper.GetSqlColumnNames(columnNames)})";

            // When included columns are given, they become non-key columns rendered by the same
            // helper as the keys.
            if (!includedColumns.IsNullOrEmpty())
            {
                query += $" INCLUDE ({sqlQueryHelper.GetSqlColumnNames(includedColumns)})";
            }

            if (!string.IsNullOrWhiteSpace(filter))
            {
                // The filter is inserted verbatim as a SQL predicate, making a filtered index;
                // blank or whitespace text adds nothing.
                query += $" WHERE ({filter})";
            }

            // The fill factor clause is always appended; for example, fillFactor 80 ends the
            // statement with WITH (FILLFACTOR = 80).
            var fillFactorText = $" WITH (FILLFACTOR = {fillFactor})";
            query += fillFactorText;

            sessionManager.ExecuteNativeUpdate(query);
        }

        public override void DropIndex(ISessionManager sessionManager, string indexName, string tableName)
        {
            PrepareNames(ref tableName, ref indexName);
            // The index name goes in unbracketed while the table name is bracketed.
            sessionManager.ExecuteNativeUpdate("DROP INDEX " + indexName + " ON [" + tableName + "]");
        }

        public override void RenameIndex(ISessionManager sessionManager, string tableName, string oldIndexName, string newIndexName)
        {
            PrepareNames(ref tableName, ref oldIndexName, ref newIndexName);
            ValidateNameLength(newIndexName);

            // sp_rename needs the index addressed as table.index with object type INDEX, while the
            // new name is given bare, without the table prefix.
            sessionManager.ExecuteNativeUpdate("exec sp_rename N'" + tableName + "." + oldIndexName + "', N'" + newIndexName + "', N'INDEX'");
        }

        public override void MovePrimaryKeyToColumn(ISessionManager sessionManager, string table, string newPkColumn, bool clustered)
        {
            // The dynamic part looks up the name of the table's current primary key in
            // sys.key_constraints and drops it, since a table can hold only one primary key. The
            // following ALTER TABLE then adds a new primary key on newPkColumn with no explicit
            // name, so SQL Server generates one.
            sessionManager.ExecuteNativeUpdate($@"
DECLARE @sql NVARCHAR(MAX);

SELECT @sql = 'ALTER TABLE [{table}] DROP CONSTRAINT ' + name + ';'
    FROM sys.key_constraints
    WHERE [type] = 'PK'
    AND [parent_object_id] = OBJECT_ID('{table}');

EXEC sp_executeSQL @sql;
ALTER TABLE [{table}] ADD PRIMARY KEY {(clustered ? "CLUSTERED" : "NONCLUSTERED")} ({newPkColumn})");
        }

        public override void AddProcedureIfNeeded(ISessionManager sessionManager, string procedureName, string procedure, bool overrideIfExists)
        {
            if (sessionManager == null)
                throw new ArgumentNullException("sessionManager");

            ValidateNameLength(procedureName);
            // The existence check, the optional drop and the creation all run in one RunTransacted
            // call on the same session.
            sessionManager.RunTransacted(session =>
            {
                // sys.objects is matched by name only, so an object of any type with this name
                // counts as existing.
                var exists = session.CreateSQLQuery("SELECT COUNT(*) FROM sys.objects WHERE name = :procedureName")
                    .SetString("procedureName", procedureName)
                    .UniqueResult<int>() > 0;

                if (exists)
                {
                    // When the object exists and overriding is off, nothing changes, even if its
                    // stored body differs from procedure.
                    if (!overrideIfExists)
                    {
                        return;
                    }

                    // Dropping first lets the following creation statement reuse the name.
                    session.CreateSQLQuery("DROP PROCEDURE " + procedureName).ExecuteUpdate();
                }

                // procedure must hold the complete creation statement; it runs as given.
                session.CreateSQLQuery(procedure).ExecuteUpdate();
            });
        }

        /// <summary>
        /// Lists the default constraints of :tableName with their columns, limited to :columnName
        /// when it is given; null returns every default on the table. The aliases TableName,
        /// ConstraintName and ColumnName name the result columns.
        /// </summary>
        protected override string RequestDefaultConstraints
            => @"
select t.name TableName, dc.Name ConstraintName, c.name ColumnName
from sys.default_constraints dc 
join sys.tables t on dc.parent_object_id= t.object_id 
join sys.columns c on t.object_id=c.object_id and dc.parent_column_id=c.column_id
where t.name = :tableName AND (:columnName is null OR c.name = :columnName)
";

        public override void SetColumnDefaultValue(ISession session, string tableName, string column, string defaultValue)
        {
            if (string.IsNullOrWhiteSpace(column))
            {
                throw new ArgumentNullException("column");
            }

            PrepareNames(ref tableName, ref column);

            // SQL Server allows at most one default constraint per column, so SingleOrDefault
            // finds either that one or none.
            var constraint = GetDefaultColumnConstraints(session, tableName, column).SingleOrDefault();

            if (constraint != null)
            {
                // The old default is removed first because SQL Server rejects a second default on
                // the same column.
                session.CreateSQLQuery("ALTER TABLE " + tableName + " DROP CONSTRAINT " + constraint.ConstraintName).ExecuteUpdate();
            }

            // A null defaultValue therefore only removes the current default.
            if (defaultValue == null)
            {
                return;
            }

            // The name is built from the prepared names as DF_<table>_<column>; for example, table
            // Orders and column Status give DF_Orders_Status.
            var defaultConstraintName = "DF_" + tableName + "_" + column;

            // defaultValue is inserted as raw SQL, so a text default must carry its own quotes,
            // such as 'new' rather than new.
            session.CreateSQLQuery("ALTER TABLE " + tableName + " ADD CONSTRAINT " + defaultConstraintName + " DEFAULT " + defaultValue + " FOR " + column)
                .ExecuteUpdate();
        }

        public override void ResetIndentCounter<T>(ISessionManager sessionManager, string tableName, string columnName)
        {
            PrepareNames(ref tableName, ref columnName);

            sessionManager.RunTransacted(session =>
            {
                // Reads the column's current maximum as T.
                var maxId = session.CreateSQLQuery("select max(" + columnName + ") from " + tableName).UniqueResult<T>();
                // RESEED sets the identity's current value to that maximum, so with an increment
                // of 1 the next insert gets max + 1; for example, max 41 gives 42.
                session.CreateSQLQuery(string.Format("DBCC CHECKIDENT ('{0}', RESEED, {1})", tableName, maxId)).ExecuteUpdate();
            });
        }

        public override decimal GetServerVersion(ISessionManager sessionManager)
        {
            try
            {
                // SERVERPROPERTY('productversion') returns text such as 15.0.2000.5, which is
                // split on dots into its parts.
                var rawMajMinVer = sessionManager.ExecuteNativeGetUniqueResult<string>("SELECT SERVERPROPERTY('productversion');").Split('.');

                string majorMinorStr;

                switch (rawMajMinVer.Length)
                {
                    // A single part such as 15 is parsed as it stands.
                    case 1:
                        majorMinorStr = rawMajMinVer[0];
                        break;
                    case 0:
                    case 2:
                        majorMinorStr = "0.0";
                        break;
                    // Three or more parts keep only major and minor, so 15.0.2000.5 becomes 15.0
                    // and parses to 15.0.
                    default:
                        majorMinorStr = $"{rawMajMinVer[0]}.{rawMajMinVer[1]}";
                        break;
                }

                decimal returnValue;
                // decimal.TryParse uses the invariant culture, so the dot is always read as the
                // decimal separator whatever the system culture is.
                return decimal.TryParse(majorMinorStr, NumberStyles.Number, CultureInfo.InvariantCulture, out returnValue) ? returnValue : 0.0M;
            }
            catch
            {
                // Any failure in the query, the split or the parse ends in 0.0, the same value
                // returned for unparsable text.
                return 0.0M;
            }
        }

        /// <summary>
        /// The SQL Server keyword for a nonclustered index or key, supplied to the base class.
        /// </summary>
        protected override string NonclusteredWord { get; } = "NONCLUSTERED";

        public override void AddFunctionIfNeeded(ISessionManager sessionManager, string functionName, string function, bool overrideIfExists)
        {
            if (sessionManager == null)
                throw new ArgumentNullException("sessionManager");

            ValidateNameLength(functionName);
            // Follows the same check, drop and create sequence as AddProcedureIfNeeded, using DROP
            // FUNCTION on an existing object of this name.
            sessionManager.RunTransacted(session =>
            {
                var exists = session.CreateSQLQuery("SELECT COUNT(*) FROM sys.objects WHERE name = :functionName")
                    .SetString("functionName", functionName)
                    .UniqueResult<int>() > 0;

                if (exists)
                {
                    if (!overrideIfExists)
                    {
                        return;
                    }

                    session.CreateSQLQuery("DROP FUNCTION " + functionName).ExecuteUpdate();
                }

                session.CreateSQLQuery(function).ExecuteUpdate();
            });
        }

        public override void RenameColumn(ISessionManager sessionManager, string tableName, string currentColumnName, string newColumnName)
        {
            ValidateNameLength(newColumnName);
            // The column is addressed as table.column with object type COLUMN, and no PrepareNames
            // step runs on these names.
            sessionManager.ExecuteNativeUpdate("EXEC sp_rename '" + tableName + "." + currentColumnName + "', '" + newColumnName + "', 'COLUMN'");
        }

        public override void DropDatabase(IDbConnection connection, string database, int timeoutSeconds)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // MiscellaniousHelper.ValidateName checks the name before it is embedded in both the
            // string literal and the bracketed identifier.
            MiscellaniousHelper.ValidateName(database);

            // The drop only runs when sys.databases has a row with that name, so dropping a
            // database that does not exist does nothing.
            string sql =
                @"
                DECLARE @DatabaseName nvarchar(50) = N'" +
                database
                + @"'
                IF EXISTS(SELECT * FROM sys.databases where name=@DatabaseName)
                BEGIN
                    DROP DATABASE [" +
                database
                + @"];
                END ";

		    // The connection is opened when needed and left open afterwards; closing it stays with
		    // the caller.
		    if (connection.State != ConnectionState.Open)
		    {
			    connection.Open();
		    }

            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                // timeoutSeconds applies to this single command only.
                command.CommandTimeout = timeoutSeconds;
                command.ExecuteNonQuery();
            }
		}

        public override void KillSessions(IDbConnection connection, string database)
        {
            // Unlike DropDatabase, this method does not open the connection, so it must already be
            // open.
            using (var command = connection.CreateCommand())
            {
                // Switching to master first moves this session out of the target database, so it
                // is not among those killed. Then one kill statement is concatenated per session
                // whose current database is the target, and all run in a single EXEC. Single
                // quotes in the name are doubled so it stays one string literal.
                command.CommandText =
                    "USE [master];\r\n" +
                    "DECLARE @kill varchar(8000) = '';  \r\n" +
                    "SELECT @kill = @kill + 'kill ' + CONVERT(varchar(5), session_id) + ';'  \r\n" +
                    "FROM sys.dm_exec_sessions\r\n" +
                    "WHERE database_id  = db_id('" + database?.Replace("'", "''") + "')\r\n" +
                    "EXEC(@kill);";
                command.ExecuteNonQuery();
            }
        }

        public override void DeleteDuplicates(ISessionManager sessionManager, string table, string[] columnNames)
        {
            // Column names are joined with a comma and space into the PARTITION BY list, so
            // columns A and B give PARTITION BY A, B.
            sessionManager.ExecuteNativeUpdate(string.Format(DeleteDuplicatesScript, table, string.Join(", ", columnNames)));
        }

        #endregion
    }
}
