/*
 * Lists the supported database kinds and declares a helper. The helper yields the main, master and
 * Quartz connection strings and database names, a test-environment variant and a password-free
 * form.
 */
using System.Data.Common;

namespace jalneLio.Common.Domain
{
	public enum DbTypes
	{
		LocalDb,
		MsSql,
		Sqlite,
		PostgreSql,
		SqlAzure
	}

	public interface IConnectionStringHelper
	{
		#region Additional info

		string GetMasterConnectionString();

		string GetConnectionString();

		DbConnectionStringBuilder GetBuilder();

		#endregion

		#region Additional parsed info

		string GetDatabaseName();

		string GetQuartzConnectionString();

		string GetQuartzDatabaseName();

		#endregion

		string CreateConnectionStringForTestEnvironment(string sourceConnectionString);

		string GetPasswordFreeConnectionString(string connectionString = null);
	}
}
