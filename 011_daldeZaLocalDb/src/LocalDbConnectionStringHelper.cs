using System;
using System.Data.Common;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.Helpers;
using Microsoft.Data.SqlClient;

namespace daldeZa.LocalDb
{
	/// <summary>
	/// Connection strings of a LocalDB database, e.g. "Data Source=(localdb)\MSSQLLocalDB;Initial
	/// Catalog=midaRexPOS": the instance is the part of the data source after the backslash.
	/// </summary>
	public class LocalDbConnectionStringHelper : BaseConnectionStringHelper
	{
		public LocalDbConnectionStringHelper(DatabaseConfigContainer databaseConfigContainer, bool isTestEnvironment)
			: base(databaseConfigContainer, isTestEnvironment)
		{
		}

		/// <summary>
		/// Throws ArgumentException when the configured string has no Initial Catalog, so every
		/// member built on it needs a catalog. The string is parsed again on each call.
		/// </summary>
		public override DbConnectionStringBuilder GetBuilder()
		{
			var builder = new SqlConnectionStringBuilder(DatabaseConfigContainer.ConnectionString);
			if (string.IsNullOrEmpty(builder.InitialCatalog))
				throw new ArgumentException("Initial catalog must be defined.");
			return builder;
		}

		public override string GetDatabaseName()
		{
			return ((SqlConnectionStringBuilder)GetBuilder()).InitialCatalog;
		}

		public override string GetQuartzDatabaseName()
		{
			var quartzConnectionString = GetQuartzConnectionString();
			// Null when no Quartz connection string is configured. A configured one without a
			// catalog gives an empty name, not an error.
			return quartzConnectionString == null ? null : new SqlConnectionStringBuilder(quartzConnectionString).InitialCatalog;
		}

		public override string GetPasswordFreeConnectionString(string connectionString = null)
		{
			// With no argument the configured string is used and must carry a catalog. A passed
			// string is not checked for one.
			var builder = connectionString == null ? (SqlConnectionStringBuilder)GetBuilder() : new SqlConnectionStringBuilder(connectionString);
			builder.UserID = "";
			builder.Password = "";
			return builder.ConnectionString;
		}

		public string GetInstanceName()
		{
			var dataSource = ((SqlConnectionStringBuilder)GetBuilder()).DataSource;
			// The last backslash is used, and a data source without one is returned whole as the
			// instance name.
			var separator = dataSource.LastIndexOf('\\');
			return separator < 0 ? dataSource : dataSource.Substring(separator + 1);
		}

		protected override string ConnectionStringBuilderDatabaseKey => "database";
	}
}
