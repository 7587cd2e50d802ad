namespace jalneLio.Common.Domain.DAL
{
	/// <summary>
	/// Builds the vendor-specific parts of native SQL: quoted names, row limits and locks.
	/// </summary>
	public interface ISqlQueryHelper
	{
		DbTypes DbType { get; }

		string GetSqlTableName(string tableName);

		string GetLockTableSqlCmd(string tableName);

		string GetTop(int batchSize);

		string GetTop(string topCountParameterName);

		string GetLimit(int batchSize);

		string GetLimit(string limitCountParameterName);
	}
}
