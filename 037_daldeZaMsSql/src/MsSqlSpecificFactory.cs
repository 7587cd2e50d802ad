using System;
using System.Data.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB.RevisionGenerator;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.SessionFactory;
using Microsoft.Data.SqlClient;
using NHibernate.Cfg.Loquacious;
using NHibernate.Dialect;

namespace daldeZa.MsSql
{
	/// <summary>
	/// The SQL Server parts: Microsoft.Data.SqlClient driver, MsSql2012 dialect, SQL Server DDL and
	/// metadata, and revisions from the Seq_Revision sequence.
	/// </summary>
	public class MsSqlSpecificFactory : IVendorSpecificFactory
	{
		/// <summary>
		/// Built on first GetDbInitializer call. Subclasses that override that method never build
		/// it.
		/// </summary>
		private readonly Lazy<DbInitializer> dbInitializerHolder;
		/// <summary>
		/// A single query helper, created once, serves both GetDdlHelper and GetSqlQueryHelper.
		/// </summary>
		private readonly SqlQueryHelperHolder sqlQueryHelperHolder = new SqlQueryHelperHolder();

		public MsSqlSpecificFactory(DatabaseConfigContainer databaseConfigContainer, bool isTestEnvironment)
			: this(new MsSqlConnectionStringHelper(databaseConfigContainer, isTestEnvironment))
		{
		}

		/// <summary>
		/// For SQL Server variants with their own connection strings (LocalDB); they also give their
		/// own DbInitializer.
		/// </summary>
		protected MsSqlSpecificFactory(IConnectionStringHelper connectionStringHelper)
		{
			ConnectionStringHelper = connectionStringHelper;
			MetaTablesHelper = new MsSqlMetaTablesHelper();
			// The lambda reads ConnectionStringHelper, which is assigned above, so the order of
			// these lines matters.
			dbInitializerHolder = new Lazy<DbInitializer>(() => new MsSqlDbInitializer(ConnectionStringHelper));
		}

		/// <summary>
		/// Virtual so SQL Server variants can report their own type.
		/// </summary>
		public virtual DbTypes DbType => DbTypes.MsSql;

		protected IConnectionStringHelper ConnectionStringHelper { get; }

		protected IMetaTablesHelper MetaTablesHelper { get; }

		public virtual IRevisionGenerator GetRevisionGenerator()
		{
			// A new generator on each call, using the connection string as it is at that moment.
			return new MsSqlSequenceRevisionGenerator(ConnectionStringHelper.GetConnectionString());
		}

		public IDdlHelper GetDdlHelper()
		{
			return new MsSqlDdlHelper(sqlQueryHelperHolder.Value);
		}

		public IConnectionStringHelper GetConnectionStringHelper()
		{
			return ConnectionStringHelper;
		}

		public IMetaTablesHelper GetMetaTablesHelper()
		{
			return MetaTablesHelper;
		}

		public virtual DbInitializer GetDbInitializer()
		{
			return dbInitializerHolder.Value;
		}

		public ISchemaUpdateScriptOperationsFactory GetSchemaUpdateOperationsFactory()
		{
			return new MsSqlSchemaUpdateScriptOperationsFactory();
		}

		public string GetDriverClass()
		{
			// NHibernate takes the driver and the dialect as assembly-qualified type names.
			return typeof(CustomSqlClientDriver).AssemblyQualifiedName;
		}

		public string GetDialectString()
		{
			return GetDialectType().AssemblyQualifiedName;
		}

		public Type GetDialectType()
		{
			return typeof(MsSql2012Dialect);
		}

		public DbConnection GetNewMasterConnection()
		{
			// The caller owns the returned connection and must dispose of it.
			return new SqlConnection(ConnectionStringHelper.GetMasterConnectionString());
		}

		/// <summary>
		/// Keep the dialect and driver in step with GetDialectType and GetDriverClass.
		/// </summary>
		public void ApplySpecifics(DbIntegrationConfigurationProperties db)
		{
			db.Dialect<MsSql2012Dialect>();
			db.Driver<CustomSqlClientDriver>();
		}

		public ISqlQueryHelper GetSqlQueryHelper()
		{
			return sqlQueryHelperHolder.Value;
		}

		private sealed class SqlQueryHelperHolder : Lazy<MsSqlQueryHelper>
		{
			/// <summary>
			/// Its own dialect instance for building query text, apart from the one NHibernate
			/// configures.
			/// </summary>
			public SqlQueryHelperHolder() : base(() => new MsSqlQueryHelper(new MsSql2012Dialect()))
			{
			}
		}
	}
}
