using System;
using System.Data.Common;
using System.Data.SQLite;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB.RevisionGenerator;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using NHibernate.Cfg.Loquacious;
using NHibernate.Driver;

namespace daldeZa.SQLite
{
	/// <summary>
	/// The SQLite parts: a database file (a relative Data Source lies in the POS data folder),
	/// NHibernate's SQLite driver over System.Data.SQLite, the extended SQLite dialect, SQLite DDL
	/// and metadata, and revisions from the seq_revision table.
	/// </summary>
	public class SqliteSpecificFactory : IVendorSpecificFactory
	{
		private readonly Lazy<SqliteConnectionStringHelper> connectionStringHelperHolder;
		private readonly SqliteMetaTablesHelper metaTablesHelper = new SqliteMetaTablesHelper();
		private readonly Lazy<DbInitializer> dbInitializerHolder;
		private readonly Lazy<IRevisionGenerator> revisionGeneratorHolder;
		private readonly Lazy<SqliteQueryHelper> sqlQueryHelperHolder =
			new Lazy<SqliteQueryHelper>(() => new SqliteQueryHelper(new SQLiteDialectExtended()));

		public SqliteSpecificFactory(DatabaseConfigContainer databaseConfigContainer, bool isTestEnvironment)
		{
			// Built on first use, so a factory made for a vendor that is not configured never parses
			// the connection strings.
			connectionStringHelperHolder = new Lazy<SqliteConnectionStringHelper>(
				() => new SqliteConnectionStringHelper(databaseConfigContainer, isTestEnvironment));
			dbInitializerHolder = new Lazy<DbInitializer>(() => new SqliteDbInitializer(connectionStringHelperHolder.Value));
			// The revision counter lives in its own file beside the database (<name>.revision.db): like a
			// sequence it is taken outside the session's transaction, which holds the database's write lock.
			revisionGeneratorHolder = new Lazy<IRevisionGenerator>(() => new SqliteSequenceRevisionGenerator(
				connectionStringHelperHolder.Value.GetConnectionString(), connectionString =>
				{
					var csb = new SQLiteConnectionStringBuilder(connectionString);
					csb.DataSource = System.IO.Path.ChangeExtension(csb.DataSource, ".revision.db");
					return new SQLiteConnection(csb.ConnectionString);
				}));
		}

		public DbTypes DbType => DbTypes.Sqlite;

		public IRevisionGenerator GetRevisionGenerator()
		{
			return revisionGeneratorHolder.Value;
		}

		public IDdlHelper GetDdlHelper()
		{
			return new SqliteDdlHelper(sqlQueryHelperHolder.Value);
		}

		public IConnectionStringHelper GetConnectionStringHelper()
		{
			return connectionStringHelperHolder.Value;
		}

		public IMetaTablesHelper GetMetaTablesHelper()
		{
			return metaTablesHelper;
		}

		public DbInitializer GetDbInitializer()
		{
			return dbInitializerHolder.Value;
		}

		public ISchemaUpdateScriptOperationsFactory GetSchemaUpdateOperationsFactory()
		{
			return new SqliteSchemaUpdateScriptOperationsFactory();
		}

		public string GetDriverClass()
		{
			return typeof(SQLite20Driver).AssemblyQualifiedName;
		}

		public string GetDialectString()
		{
			return GetDialectType().AssemblyQualifiedName;
		}

		public Type GetDialectType()
		{
			return typeof(SQLiteDialectExtended);
		}

		public DbConnection GetNewMasterConnection()
		{
			return new SQLiteConnection(connectionStringHelperHolder.Value.GetMasterConnectionString());
		}

		public void ApplySpecifics(DbIntegrationConfigurationProperties db)
		{
			db.Dialect<SQLiteDialectExtended>();
			db.Driver<SQLite20Driver>();
		}

		public ISqlQueryHelper GetSqlQueryHelper()
		{
			return sqlQueryHelperHolder.Value;
		}
	}
}
