/*
 * Inspects a database through NHibernate and produces the statements that upgrade its schema. The
 * constructor opens a connection once to fix IsFreshDb from whether a DBVersion table exists.
 * GetDbVersion first adds any missing columns to older DBVersion and ExecutedScripts tables, then
 * reads one DBVersion row. Script generation asks NHibernate for a full creation script on a fresh
 * database or with no connection, and otherwise for an update script diffed against live metadata,
 * passing each statement through a vendor-specific transform.
 */
namespace jalneLio.Common.Hibernate.DAL.SchemaUpgrade
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using Domain;
    using Domain.BO.DB;
    using Domain.DAL;

    using NHibernate;
    using NHibernate.Cfg;
    using NHibernate.Dialect;
    using NHibernate.Dialect.Schema;
    using NHibernate.Impl;
    using NHibernate.SqlTypes;
    using NHibernate.Tool.hbm2ddl;

    public sealed class HibernateUpgradesManager
    {
        /// <summary>
        /// Supplies the transform that each generated statement passes through.
        /// </summary>
        private readonly ISchemaUpdateScriptOperationsFactory operationsFactory;

        private readonly Configuration configuration;

        private readonly ISessionManager sessionManager;

        /// <summary>
        /// Filled on first use of the Dialect property.
        /// </summary>
        private Dialect dialect;

        public HibernateUpgradesManager(Configuration cfg, IVendorSpecificFactory vendorSpecificFactory, ISessionManager sessionManager)
        {
            this.configuration = cfg;
            this.sessionManager = sessionManager;
            // The connection is disposed after the check, and IsFreshDb is never recomputed, so
            // creating DBVersion later does not change which kind of script is generated.
            using (var connection = GetConnection())
            {
                IsFreshDb = !TableExists("DBVersion", connection);
            }

            operationsFactory = vendorSpecificFactory.GetSchemaUpdateOperationsFactory();
        }

        public bool IsFreshDb { get; }

        /// <summary>
        /// A null connection is accepted and yields the full creation script.
        /// </summary>
        public List<string> GenerateSchemaUpgradeScripts(IDbConnection connection)
        {
            var scripts = GenerateUpdateScript(connection);
            return scripts;
        }

        [SuppressMessage("Microsoft.Security", "CA2100", Justification = "The queries does not accept arguments and contains valid SQL content.")]
        private Dialect Dialect => dialect ?? (dialect = ((SessionFactoryImpl)sessionManager.SessionFactory).Dialect);

        public IDbConnection GetConnection()
        {
            // The caller owns the returned connection and must dispose of it, as the constructor
            // does.
            return ((SessionFactoryImpl)sessionManager.SessionFactory).ConnectionProvider.GetConnection();
        }

        /// <summary>
        /// DatabaseMetadata needs a DbConnection, hence the type check; the lookup passes no
        /// catalog or schema and an unquoted name.
        /// </summary>
        private bool TableExists(string tableName, IDbConnection connection)
        {
            if (tableName == null)
            {
                throw new ArgumentNullException("tableName");
            }

            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (!(connection is DbConnection))
            {
                throw new ArgumentException("Connection should be instance of DbConnection");
            }

            var metaData = new DatabaseMetadata((DbConnection)connection, Dialect, true);
            var tableMetadata = metaData.GetTableMetadata(tableName, null, null, false);
            return tableMetadata != null;
        }

        /// <summary>
        /// A missing table yields false rather than an exception.
        /// </summary>
        private bool ColumnExists(string tableName, string columnName, IDbConnection connection)
        {
            if (tableName == null)
            {
                throw new ArgumentNullException("tableName");
            }

            if (columnName == null)
            {
                throw new ArgumentNullException("columnName");
            }

            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (!(connection is DbConnection))
            {
                throw new ArgumentException("Connection should be instance of DbConnection");
            }

            var metaData = new DatabaseMetadata((DbConnection)connection, Dialect, true);
            var tableMetadata = metaData.GetTableMetadata(tableName, null, null, false);
            if (tableMetadata == null)
            {
                return false;
            }

            var columnMetadata = tableMetadata.GetColumnMetadata(columnName);
            return columnMetadata != null;
        }

        public DBVersion GetDbVersion(IDbConnection connection)
        {
            var tableExists = TableExists("DBVersion", connection);
            // Runs before the early return, because the ExecutedScripts columns are checked even
            // when DBVersion is absent.
            UpdateDbVersionColumns(connection, tableExists);

            if (!tableExists)
            {
                return null;
            }

            return TryGetDbVersion();
        }

        private DBVersion TryGetDbVersion()
        {
            // Checks again for the table inside a transaction: PostgreSQL and SQLite go through
            // schema metadata, and other dialects query sysobjects with OBJECT_ID.
            if (!sessionManager.CallTransacted(session => Dialect is PostgreSQL83Dialect || Dialect is SQLiteDialect
                ? new DatabaseMetadata(session.Connection, Dialect).GetTableMetadata("DBVersion", null, null, false) != null
                : session.CreateSQLQuery("SELECT 1 FROM dbo.sysobjects WHERE id = OBJECT_ID(:name)").SetString("name", "DBVersion").UniqueResult<int>() != 0))
            {
                return null;
            }

            DBVersion dbVersion = null;
            sessionManager.RunTransacted(session =>
                {
                    // Takes one row with no ordering, so the database decides which row comes back
                    // when there are several; an empty table yields null.
                    var list = session
                        .CreateCriteria(typeof(DBVersion))
                        .SetMaxResults(1)
                        .List<DBVersion>();
                    if (list != null && list.Count > 0)
                    {
                        dbVersion = list[0];
                    }
                });
            return dbVersion;
        }

        public DBVersion GetOrCreateDbVersion()
        {
            DBVersion result = null;
            // When no row exists, a new DBVersion with default property values is saved in the
            // same transacted call and returned.
            sessionManager.RunTransacted(session =>
                {
                    result = TryGetDbVersion();
                    if (result == null)
                    {
                        result = new DBVersion();
                        session.Save(result);
                    }
                });
            return result;
        }

        /// <summary>
        /// Brings older schemas forward. Each ALTER is guarded by ColumnExists, so once the columns
        /// exist a rerun changes nothing. Column types come from the dialect, giving
        /// vendor-specific type names.
        /// </summary>
        private void UpdateDbVersionColumns(IDbConnection connection, bool tableExists)
        {
            var dateTimeTypeName = Dialect.GetTypeName(SqlTypeFactory.DateTime);
            var stringTypeName = Dialect.GetTypeName(SqlTypeFactory.GetString(255));

            if (tableExists)
            {
                var guidTypeName = Dialect.GetTypeName(SqlTypeFactory.Guid);
                var booleanTypeName = Dialect.GetTypeName(SqlTypeFactory.Boolean);

                if (!ColumnExists("DBVersion", "ImportedRevision", connection))
                {
                    sessionManager.ExecuteNativeUpdate("alter table DBVersion add ImportedRevision bigint null");
                }

                if (!ColumnExists("DBVersion", "ImportedPart", connection))
                {
                    sessionManager.ExecuteNativeUpdate("alter table DBVersion add ImportedPart bigint null");
                }

                if (!ColumnExists("DBVersion", "IsDeleted", connection))
                {
                    sessionManager.ExecuteNativeUpdate("alter table DBVersion add IsDeleted " + booleanTypeName + " null");
                }

                if (!ColumnExists("DBVersion", "WhenDeleted", connection))
                {
                    sessionManager.ExecuteNativeUpdate("alter table DBVersion add WhenDeleted " + dateTimeTypeName + " NULL");
                }

                if (!ColumnExists("DBVersion", "InstanceId", connection))
                {
                    sessionManager.ExecuteNativeUpdate("alter table DBVersion add InstanceId " + guidTypeName + " NULL");
                }

                if (!ColumnExists("DBVersion", "InstanceName", connection))
                {
                    sessionManager.ExecuteNativeUpdate("alter table DBVersion add InstanceName " + stringTypeName + " NULL");
                }

                // The Id column is added first without NOT NULL. Every existing row then gets a
                // fresh guid, and only then is NOT NULL and the primary key applied, since
                // existing rows need values before the constraint can hold.
                if (TableExists("ExecutedScripts", connection) && !ColumnExists("ExecutedScripts", "Id", connection))
                {
                    bool isNpgsql = Dialect is PostgreSQL83Dialect;
                    var newIdFuncName = isNpgsql ? "uuid_generate_v4()" : "NEWID()";
                    sessionManager.ExecuteNativeUpdate("alter table ExecutedScripts add Id " + guidTypeName);
                    sessionManager.ExecuteNativeUpdate("update ExecutedScripts set Id = " + newIdFuncName);

                    // PostgreSQL sets NOT NULL in a separate statement and builds the primary key
                    // from a unique index; the other branch changes the type and nullability in
                    // one ALTER COLUMN.
                    if (isNpgsql)
                    {
                        sessionManager.ExecuteNativeUpdate("alter table ExecutedScripts alter column Id type " + guidTypeName);
                        sessionManager.ExecuteNativeUpdate("alter table ExecutedScripts alter column Id set not null");
                        sessionManager.ExecuteNativeUpdate("create unique index PK_ExecutedScripts on ExecutedScripts (Id)");
                        sessionManager.ExecuteNativeUpdate("alter table ExecutedScripts add primary key using index PK_ExecutedScripts");
                    }
                    else
                    {
                        sessionManager.ExecuteNativeUpdate("alter table ExecutedScripts alter column Id " + guidTypeName + " not null");
                        sessionManager.ExecuteNativeUpdate("alter table ExecutedScripts add constraint PK_ExecutedScripts primary key (Id)");
                    }
                }
            }

            // Runs whether or not DBVersion exists. Only WhenExecuted is checked, but Version is
            // added in the same step, so the two appear together. The defaults fill existing rows
            // so that NOT NULL can hold.
            if (TableExists("ExecutedScripts", connection))
            {
                if (!ColumnExists("ExecutedScripts", "WhenExecuted", connection))
                {
                    sessionManager.ExecuteNativeUpdate(
                        $"ALTER TABLE ExecutedScripts ADD WhenExecuted {dateTimeTypeName} NOT NULL DEFAULT '2016-01-01 00:00:00'");
                    sessionManager.ExecuteNativeUpdate(
                        $"ALTER TABLE ExecutedScripts ADD Version {stringTypeName} NOT NULL DEFAULT '0.0.0.0'");
                }
            }
        }

        /// <summary>
        /// Uses the full creation script when the connection is null or the database was fresh at
        /// construction, and otherwise an update script built from live metadata. Each statement is
        /// replaced by its transform's result.
        /// </summary>
        private List<string> GenerateUpdateScript(IDbConnection connection)
        {
            if (connection != null && !(connection is DbConnection))
            {
                throw new ArgumentException("Connection should be instance of DbConnection");
            }

            var metaData = connection != null && !this.IsFreshDb ? new DatabaseMetadata((DbConnection)connection, Dialect, true) : null;

            var scriptDatas = metaData == null ? configuration.GenerateSchemaCreationScript(Dialect) : configuration.GenerateSchemaUpdateScript(Dialect, metaData);

            return scriptDatas.Select(tableUpdateScript => operationsFactory.CreateTransform(tableUpdateScript).GetResult()).ToList();
        }
    }
}
