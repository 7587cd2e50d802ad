/*
 * Declares catalog queries run in an ISession. It has existence checks for tables, columns, views,
 * indexes, constraints, sequences, partition functions and schemes, and named objects. It also
 * looks up foreign keys, primary key names, index details, a column's type, nullability and
 * default, and the server name.
 */
using System.Collections.Generic;
using NHibernate;

namespace jalneLio.Common.Domain
{
	public interface IMetaTablesHelper
	{
		bool TableExists(ISession session, string table);

		bool ColumnExists(ISession session, string table, string column);

		bool ViewExists(ISession session, string viewName);

		bool IndexExists(ISession session, string indexName);

		/// <summary>
		/// Same arguments as IndexExists plus a table name that scopes the check.
		/// </summary>
		bool IndexExistsForTable(ISession session, string indexName, string tableName);

		bool ClusteredIndexExistsForTable(ISession session, string tableName);

		bool CheckConstraintExists(ISession session, string constraintName);

		bool UniqueConstraintExistsAtLeast(ISession session, string tableName, params string[] columnNames);

		/// <summary>
		/// Same signature as the AtLeast variant, a table plus the columns as params, so only the
		/// method chosen selects the mode.
		/// </summary>
		bool UniqueConstraintExistsStrict(ISession session, string tableName, params string[] columnNames);

		bool KeyConstraintExists(ISession session, string constraintName);

		bool ForeignKeyConstraintExists(ISession session, string constraintName);

		bool TableConstraintExists(ISession session, string constraintName);

		bool SequenceExists(ISession session, string sequenceName);

		/// <summary>
		/// Returns names for one table column. GetForeignKeys below takes no filter and returns
		/// ForeignKeyInfo items.
		/// </summary>
		ICollection<string> GetForeignKeyConstraintNames(ISession session, string tableName, string columnName);

		IList<ForeignKeyInfo> GetForeignKeys(ISession session);

		string GetPrimaryKeyConstraintName(ISession session, string tableName);

		bool ObjectExists(ISession session, string name);

		bool PartitionFunctionExists(ISession session, string name);

		bool PartitionSchemeExists(ISession session, string name);

		IList<IndexInfo> GetIndexesIncludingColumn(ISession session, string tableName, string columnName);

		IndexInfo GetIndexInfo(ISession session, string indexName);

		string GetColumnType(ISession session, string tableName, string columnName);

		bool IsColumnNullable(ISession session, string table, string column);

		string GetColumnDefaultValue(ISession session, string table, string column);

		string GetServerName(ISession session);
	}
}
