/*
 * Declares schema-changing operations for columns, tables, constraints, indexes, sequences,
 * functions and procedures, plus database-level utilities. Most members work through an
 * ISessionManager. Dropping a database and killing its sessions take a raw IDbConnection instead.
 */
using System.Data;

namespace jalneLio.Common.Domain.DAL
{
	public interface IDdlHelper
	{
		/// <summary>
		/// Read-only limit that a caller can compare a proposed object name's length against.
		/// </summary>
		int MaxDbObjectNameLength { get; }

		// Columns
		void DropColumnWithConstraints(ISessionManager sessionManager, string table, string column);

		/// <summary>
		/// Works from a table and column. DropConstraint below instead targets one named
		/// constraint.
		/// </summary>
		void DropConstraints(ISessionManager sessionManager, string table, string column);

		// Tables
		void DropTableWithForeignKeys(ISessionManager sessionManager, string table);

		void DropForeignKeysForTable(ISessionManager sessionManager, string table);

		void RenameColumn(ISessionManager sessionManager, string tableName, string currentColumnName, string newColumnName);

		void RenameTable(ISessionManager sessionManager, string currentName, string newName);

		/// <summary>
		/// Describes a single column by name, type and nullability. The default value is null when
		/// omitted, as in CreateColumn.
		/// </summary>
		void CreateTable(ISessionManager sessionManager, string table, string column, string type, bool notNull, string defaultValue = null);

		// Columns
		void CreateColumn(ISessionManager sessionManager, string table, string column, string type, bool notNull, string defaultValue = null);

		void ChangeColumn(ISessionManager sessionManager, string table, string column, string type, bool notNull);
		void ChangeColumnDefaultValue(ISessionManager sessionManager, string table, string column, string defaultValue);

		/// <summary>
		/// Unlike CreateColumn, it needs an initialValue instead of an optional default and has no
		/// nullability flag.
		/// </summary>
		void CreateNotNullColumn(ISessionManager sessionManager, string table, string column, string type, string initialValue);

		void CreateSequence(ISessionManager sessionManager, string sequenceName);

		void DropConstraint(ISessionManager sessionManager, string table, string constraintName);

		void DropTable(ISessionManager sessionManager, string table);
		
		// Indexes

		void CreateIndex(ISessionManager sessionManager, string indexName, string tableName, bool clustered, bool unique, string[] columnNames, string[] includedColumns,  string filter, int fillFactor = 80);

		void DropIndex(ISessionManager sessionManager, string indexName, string tableName);

		void RenameIndex(ISessionManager sessionManager, string tableName, string oldIndexName, string newIndexName);

		void AddCheckConstraint(ISessionManager sessionManager, string tableName, string constraintName, string constraintItself);

		/// <summary>
		/// Unlike the other Add methods, this returns a bool.
		/// </summary>
		bool AddUniqueConstraint(ISessionManager sessionManager, string tableName, params string[] columnNames);

		void AddForeignKeyConstraint(ISessionManager sessionManager, string tableName, string columnName, string parentTableName,
			string parentColumnName, string constraintName);

		/// <summary>
		/// Array overload for several columns. The overload above takes one child column name and
		/// one parent column name.
		/// </summary>
		void AddForeignKeyConstraint(ISessionManager sessionManager, string tableName, string[] columnsNames, string parentTableName,
			string[] parentColumnsNames, string constraintName);

		void AddPrimaryKey(ISessionManager sessionManager, string tableName, params string[] columnNames);

		/// <summary>
		/// Same as AddPrimaryKey but with a constraint name chosen by the caller. Both take the key
		/// columns as params.
		/// </summary>
		void AddPrimaryKeyWithName(ISessionManager sessionManager, string tableName, string constraintName, params string[] columnNames);

		void MovePrimaryKeyToColumn(ISessionManager sessionManager, string table, string newPkColumn, bool clustered);

		// Procedures and Functions

		void AddFunctionIfNeeded(ISessionManager sessionManager, string functionName, string function, bool overrideIfExists);
		
		void AddProcedureIfNeeded(ISessionManager sessionManager, string procedureName, string procedure, bool overrideIfExists);

		// Utils

		void DropDatabase(IDbConnection connection, string database, int timeoutSeconds);

		void KillSessions(IDbConnection connection, string database);

		void DeleteDuplicates(ISessionManager sessionManager, string table, string[] columnNames);

		void SetIndexFillFactor(ISessionManager sessionManager, string tableName, string indexName, int fillFactor);

		/// <summary>
		/// The struct constraint limits T to value types.
		/// </summary>
		void ResetIndentCounter<T>(ISessionManager sessionManager, string tableName, string columnName) where T : struct;

		decimal GetServerVersion(ISessionManager sessionManager);

		void DropColumnDefaultValue(ISessionManager sessionManager, string table, string column);
	}
}
