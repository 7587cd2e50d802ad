/*
 * Rewrites every SQLite connection string so its Data Source sits under the application data
 * directory, then answers name and password queries from the stored string. Both constructors run
 * TransformConfigContainer inside the base-constructor call, so the base class only receives
 * containers whose paths are already rooted. The string-only constructor uses one string for both
 * the working and master connections and leaves Quartz null.
 */
using System.Data.Common;
using jalneLio.Common;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.Helpers;

namespace daldeZa.SQLite
{
	internal class SqliteConnectionStringHelper : BaseConnectionStringHelper
	{
		private const string DataSourceKey = "Data Source";

		public SqliteConnectionStringHelper(string connectionString, bool isTestEnvironment)
			: base(TransformConfigContainer(new DatabaseConfigContainer(connectionString, connectionString, null)), isTestEnvironment)
		{
		}

		public SqliteConnectionStringHelper(DatabaseConfigContainer dbConfigContainer, bool isTestEnvironment)
			: base(TransformConfigContainer(dbConfigContainer), isTestEnvironment)
		{
		}

		public override DbConnectionStringBuilder GetBuilder()
		{
			var connectionStringBuilder = new DbConnectionStringBuilder();
			connectionStringBuilder.ConnectionString = DatabaseConfigContainer.ConnectionString;
			return connectionStringBuilder;
		}

		/// <summary>
		/// Получить имя базы в связи с которой мыможем работать. Для SQLite это файл базы
		/// </summary>
		public override string GetDatabaseName()
		{
			object dataSourceObj;
			// TryGetValue leaves the out value null when Data Source is absent, and the check
			// below turns that into an empty name instead of a null.
			GetBuilder().TryGetValue(DataSourceKey, out dataSourceObj);
			if (dataSourceObj == null)
			{
				return string.Empty;
			}
			return dataSourceObj.ToString();
		}

		public override string GetQuartzDatabaseName()
		{
			return null;
		}

		public override string GetPasswordFreeConnectionString(string connectionString = null)
		{
			DbConnectionStringBuilder csb;
			if (connectionString != null)
			{
				// A caller-supplied string is parsed as it is, without the app-data rooting that
				// the stored strings received.
				csb = new DbConnectionStringBuilder();
				csb.ConnectionString = connectionString;
			}
			else
			{
				csb = GetBuilder();
			}

			// The Password entry is overwritten with an empty value instead of being removed, and
			// the stored configuration is not changed.
			csb["Password"] = "";

			return csb.ConnectionString;
		}

		protected override string ConnectionStringBuilderDatabaseKey => DataSourceKey;

		private static DatabaseConfigContainer TransformConfigContainer(DatabaseConfigContainer dbConfigContainer)
		{
			return new DatabaseConfigContainer(
				AddPathToConnectionString(dbConfigContainer.ConnectionString),
				AddPathToConnectionString(dbConfigContainer.MasterConnectionString),
				AddPathToConnectionString(dbConfigContainer.QuartzConnectionString));
		}

		private static string AddPathToConnectionString(string sourceConnectionString)
		{
			// Null passes through so that an absent master or Quartz string stays absent.
			if (sourceConnectionString == null)
			{
				return null;
			}
			var csb = new DbConnectionStringBuilder();
			csb.ConnectionString = sourceConnectionString;
			string fileLocation = AppEnvironment.GetAppDataLocation(CommonConstants.PosServerProductName);
			// For example, Data Source=pos.db becomes the app data directory joined with pos.db.
			// Path.Combine leaves an already absolute path unchanged. A missing Data Source key
			// makes the indexer read throw.
			csb[DataSourceKey] = System.IO.Path.Combine(fileLocation, csb[DataSourceKey].ToString());
			return csb.ConnectionString;
		}
	}
}
