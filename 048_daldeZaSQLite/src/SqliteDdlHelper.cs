/*
 * Implements schema changes for SQLite, whose ALTER TABLE can only rename things and add columns,
 * by editing the CREATE TABLE text that SQLite keeps in sqlite_master. Each change reads that
 * text, cuts or splices clauses in it, then applies it in one of two ways. When columns stay the
 * same, the text is tried on an empty temporary table and then written back into sqlite_master in
 * place. When columns or the primary key change, a new table is built from the text, rows are
 * copied into it, the old table is dropped and the new one takes its name, with indexes saved
 * beforehand and recreated afterwards. Most operations then run VACUUM in a separate session once
 * their transaction has committed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DdlHelper;
using jalneLio.Common.Hibernate.Helpers;
using NHibernate;
using NHibernate.Dialect;
using NHibernate.Exceptions;
using NHibernate.Transform;

namespace daldeZa.SQLite
{
	// Helper methods for SQLite DB operations.
	internal class SqliteDdlHelper : DdlHelper
	{
		/// <summary>
		/// Used by DropTableWithForeignKeys; IF EXISTS makes dropping a table that is not there
		/// succeed without error.
		/// </summary>
		private const string DropTableScript = "DROP TABLE IF EXISTS {0}";

		internal SqliteDdlHelper(SqlQueryHelper sqlQueryHelper)
			: base(sqlQueryHelper)
		{
		}

		/// <see cref="DdlHelper.DropColumnWithConstraints"/>
		public override void DropColumnWithConstraints(ISessionManager sessionManager, string table, string column)
		{
			if (sessionManager == null)
				throw new ArgumentNullException("sessionManager");
			if (table == null)
				throw new ArgumentNullException("table");
			if (column == null)
				throw new ArgumentNullException("column");

			// Names are prepared once, before the transaction, so that every lookup inside the
			// lambda matches against the same text.
			table = PrepareTableNameForSql(table);
			column = PrepareColumnNameForSql(column);

			// Check constraints on the column are stripped before the column itself, so the new
			// definition does not keep a constraint on a column it no longer has.
			RunTransactedAndVacuum(sessionManager, session =>
			{
				var createTableSql = GetAndCheckTableDefinitionSql(session, table);
				var newCreateSql = SqliteParser.RemoveCheckConstraintDefinitions(column, createTableSql);
				newCreateSql = SqliteParser.RemoveColumnDefinition(column, newCreateSql);
				// Saved index definitions are dropped before the copy so their names are free
				// again. After the rename, the same CREATE INDEX text builds them on the new
				// table, which now has the original name.
				var indexDefinitionsByTable = GetIndexDefinitionsByTable(session, table);
				DropIndexes(session, indexDefinitionsByTable.Keys);
				// The copy takes its column list from the new definition, so the dropped column's
				// data is not carried over.
				CopyDataAndReplaceTable(session, table, newCreateSql);
				CreateIndexes(session, indexDefinitionsByTable.Values);
			});
		}

		/// <see cref="DdlHelper.DropConstraints"/>
		public override void DropConstraints(ISessionManager sessionManager, string table, string column)
		{
			if (sessionManager == null)
				throw new ArgumentNullException("sessionManager");
			if (table == null)
				throw new ArgumentNullException("table");
			if (column == null)
				throw new ArgumentNullException("column");

			table = PrepareTableNameForSql(table);
			column = PrepareColumnNameForSql(column);

			RunTransactedAndVacuum(sessionManager, session =>
			{
				var createTableSql = GetAndCheckTableDefinitionSql(session, table);
				var newCreateSql = SqliteParser.RemoveCheckConstraintDefinitions(column, createTableSql);
				// The column set stays the same here, so no rows are copied; only the stored
				// definition text is replaced.
				CheckAndReplaceTableSchema(session, table, newCreateSql);
			});
		}

		/// <see cref="DdlHelper.DropTableWithForeignKeys"/>
		public override void DropTableWithForeignKeys(ISessionManager sessionManager, string table)
		{
			if (table == null)
				throw new ArgumentNullException("table");

			table = PrepareName(table);
			sessionManager.ExecuteNativeUpdate(string.Format(DropTableScript, table));
		}

		/// <see cref="DdlHelper.DropForeignKeysForTable"/>
		public override void DropForeignKeysForTable(ISessionManager sessionManager, string table)
		{
			if (table == null)
				throw new ArgumentNullException("table");

			table = PrepareName(table);
			sessionManager.RunTransacted(session =>
			{
				// This probe with limit 1 only checks whether any foreign key exists. Returning
				// leaves the lambda, so the schema is not touched, but the Vacuum below still
				// runs.
				var fkInfo = session
					.CreateSQLQuery("select * from pragma_foreign_key_list(:tableName) limit 1;")
					.SetString("tableName", table)
					.List();
				if (fkInfo == null || fkInfo.Count == 0)
					return;

				const string selectForeignKeys =
					"select [table] as ParentTable, [from] as FkColumn, [to] as ParentColumn" +
					" from pragma_foreign_key_list(:tableName)";

				var foreignKeys =
					session.
						CreateSQLQuery(selectForeignKeys)
						.SetString("tableName", table)
						.SetResultTransformer(new AliasToBeanResultTransformer(typeof(SqliteForeignKeyInfo)))
						.List<SqliteForeignKeyInfo>();

				var createTableSql = GetAndCheckTableDefinitionSql(session, table);
				// Each pass removes one clause from createTableSql and searches the updated text
				// from position 0, so later foreign keys are found in the already shortened
				// definition.
				foreach (var foreignKey in foreignKeys)
				{
					var sequence = new List<string>();
					var constraintFound = false;

					// For a named constraint, the sequence searched for starts with ", CONSTRAINT
					// name", so the leading comma and the name are cut together with the clause.
					var constraintName = SqliteParser.GetForeignKeyConstraintName(createTableSql, foreignKey.FkColumn, 0);
					if (!string.IsNullOrEmpty(constraintName))
					{
						sequence.AddRange(new[] { ", ", "CONSTRAINT ", constraintName });
						constraintFound = true;
					}

					sequence.AddRange(SqliteParser.ForeignKeyStartingSequence);
					// For FkColumn ParentId pointing to Parent(Id), the sequence ends with
					// "ParentId", ")", "REFERENCES ", "Parent", "(", "Id", ")". A clause that is
					// written differently is not matched, and the method throws.
					sequence.AddRange(new[] { foreignKey.FkColumn, ")", "REFERENCES ", foreignKey.ParentTable, "(", foreignKey.ParentColumn, ")" });

					int startIndex, closingIndex;
					if (!createTableSql.GetSequencePosition(0, out startIndex, out closingIndex, sequence.ToArray()))
					{
						throw new SqliteParsingException(
							"Foreign key definition not found for table " + table + " and FK column '" + foreignKey.FkColumn + "'.",
							createTableSql);
					}

					// For an unnamed clause, the comma that separated it from the previous
					// definition is not part of the match. It is trimmed from the preceding text
					// instead; for example "...ParentId INT," becomes "...ParentId INT".
					var fkColumnDef = createTableSql.Substring(0, startIndex).TrimEnd();
					if (!constraintFound && fkColumnDef.EndsWith(","))
						fkColumnDef = fkColumnDef.Substring(0, fkColumnDef.Length - 1);

					createTableSql = fkColumnDef + createTableSql.Substring(closingIndex);
				}

				// All foreign keys are removed from the text first, and the definition is then
				// tried and written back once.
				CheckAndReplaceTableSchema(session, table, createTableSql);
			});

			Vacuum(sessionManager);
		}

		/// <see cref="DdlHelper.RenameTable"/>
		public override void RenameTable(ISessionManager sessionManager, string currentName, string newName)
		{
			ValidateNameLength(newName);
			sessionManager.ExecuteNativeUpdate("alter table " + currentName + " rename to " + newName + ";");
		}

		/// <see cref="DdlHelper.AddForeignKeyConstraint"/>
		public override void AddForeignKeyConstraint(ISessionManager sessionManager, string tableName, string columnName,
			string parentTableName, string parentColumnName, string constraintName)
		{
			if (sessionManager == null)
				throw new ArgumentNullException("sessionManager");
			// The two ref calls prepare the child and parent names as pairs before they are
			// spliced into the SQL text.
			PrepareColumnNamesForSql(ref columnName, ref parentColumnName);
			PrepareTableNamesForSql(ref tableName, ref parentTableName);

			if (constraintName != null)
			{
				constraintName = PrepareName(constraintName);
				ValidateNameLength(constraintName);
			}

			sessionManager.RunTransacted(session =>
			{
				var createTableSql = GetAndCheckTableDefinitionSql(session, tableName);
				// A name that is already used, or any existing FOREIGN KEY clause on the same
				// column, is refused, so each column gets at most one table-level foreign key from
				// this method.
				if (constraintName != null && createTableSql.ContainsSequence("CONSTRAINT", constraintName))
				{
					throw new SqliteParsingException("Table " + tableName + " already contains constraint with name " + constraintName + ".",
						createTableSql);
				}

				if (createTableSql.ContainsSequence("FOREIGN", "KEY", "(", columnName, ")"))
				{
					throw new SqliteParsingException(
						"Table " + tableName + " already contains foreign key definition for column " + columnName + ".", createTableSql);
				}

				var constraintKeyword = constraintName == null ? string.Empty : "CONSTRAINT " + constraintName + " ";
				// The last character of the stored text, a ")" as ValidateTableSchema requires, is
				// dropped, and the clause is added in front of a new ")". For example, "CREATE
				// TABLE Child (Id INT, ParentId INT)" with name FK_X becomes "CREATE TABLE Child
				// (Id INT, ParentId INT, CONSTRAINT FK_X FOREIGN KEY (ParentId) REFERENCES
				// Parent(Id))".
				var newCreateSql = createTableSql.Substring(0, createTableSql.Length - 1) + ", " +
					constraintKeyword + "FOREIGN KEY (" + columnName + ") REFERENCES " +
					parentTableName + "(" + parentColumnName + "))";

				// Only the stored text changes, so rows that already exist are not checked against
				// the new foreign key.
				CheckAndReplaceTableSchema(session, tableName, newCreateSql);
			});

			Vacuum(sessionManager);
		}

		/// <see cref="DdlHelper.AddPrimaryKey"/>
		public override void AddPrimaryKey(ISessionManager sessionManager, string tableName, params string[] columnNames)
		{
			if (sessionManager == null)
				throw new ArgumentNullException("sessionManager");
			if (tableName == null)
				throw new ArgumentNullException("tableName");
			// An empty column array is rejected with the same exception as a null one.
			if (columnNames == null || !columnNames.Any())
				throw new ArgumentNullException("columnNames");

			tableName = PrepareTableNameForSql(tableName);
			columnNames = base.PrepareColumnNamesForSql(columnNames);

			RunTransactedAndVacuum(sessionManager, session =>
			{
				var createTableSql = GetAndCheckTableDefinitionSql(session, tableName);
				// The check matches any PRIMARY KEY in the text, whether it is inline on a column
				// or a table-level clause.
				if (createTableSql.ContainsSequence("PRIMARY", "KEY"))
				{
					throw new SqliteParsingException("Table " + tableName + " already contains primary key definition.", createTableSql);
				}

				var newCreateSql = createTableSql.Substring(0, createTableSql.Length - 1) + ", PRIMARY KEY (" + columnNames.JoinWithComma() + "));";
				// The rows are copied into a table that already has the key, so duplicate key
				// values make the INSERT, and with it the transaction, fail.
				CopyDataAndReplaceTable(session, tableName, newCreateSql);
			});
		}

		/// <summary>
		/// Moves the primary key to another column. It cuts the old key out of the definition,
		/// appends a table-level PRIMARY KEY clause for the new column, and rebuilds the table
		/// through the copy path.
		/// </summary>
		public override void MovePrimaryKeyToColumn(ISessionManager sessionManager, string table, string newPkColumn, bool clustered)
		{
			if (sessionManager == null)
				throw new ArgumentNullException("sessionManager");
			if (table == null)
				throw new ArgumentNullException("table");
			if (newPkColumn == null)
				throw new ArgumentNullException("newPkColumn");

			table = PrepareTableNameForSql(table);
			newPkColumn = PrepareColumnNameForSql(newPkColumn);

			RunTransactedAndVacuum(sessionManager, session =>
			{
				var metaTables = new SqliteMetaTablesHelper();
				// The value returned here is used below as a column name, both for the equality
				// check and to find that column's definition.
				var oldPkColumn = metaTables.GetPrimaryKeyConstraintName(session, table);
				if (string.IsNullOrEmpty(oldPkColumn))
				{
					throw new InvalidOperationException("Primary key not defined for table: " + table + ".");
				}
				// The comparison is ordinal and case-sensitive, so a value that differs only in
				// case passes and goes on to the rewrite.
				if (oldPkColumn == newPkColumn)
				{
					throw new InvalidOperationException("Primary key is already set to same column: " + oldPkColumn + ".");
				}

				var createTableSql = GetAndCheckTableDefinitionSql(session, table);
				var (pkColumnDefStart, pkColumnDefClosing) = SqliteParser.GetColumnDefinitionBounds(createTableSql, oldPkColumn);

				string newSql;

				// First the old key column's own definition is searched for an inline PRIMARY KEY.
				// If there is none, the whole parenthesised body is searched for a table-level
				// "PRIMARY KEY (" clause instead.
				if (!createTableSql.GetSequencePosition(pkColumnDefStart, pkColumnDefClosing, out var inlinePkStart, out var inlinePkClosing, "PRIMARY", "KEY"))
				{
					(pkColumnDefStart, pkColumnDefClosing) = SqliteParser.GetInnerBounds(createTableSql, '(');
					if (!createTableSql.GetSequencePosition(pkColumnDefStart, pkColumnDefClosing, out inlinePkStart, out inlinePkClosing, "PRIMARY", "KEY", "("))
					{
						throw new SqliteParsingException("Table " + table + " doesn't contain primary key definition.", createTableSql);
					}

					// GetClauseBounds widens the match to the whole table-level clause, which is
					// then removed from the text.
					var (chStart, chEnd) = SqliteParser.GetClauseBounds(createTableSql, pkColumnDefStart, pkColumnDefClosing, inlinePkStart);

					newSql = createTableSql.Substring(0, chStart) + createTableSql.Substring(chEnd);
				}
				else
				{
					// For an inline key, the cut runs from PRIMARY up to the next
					// column-constraint word, so constraints that follow it survive. If no such
					// word follows, the cut runs to the end of the column definition.
					var startOffset = SqliteParser.GetIndexOfAnyWord(createTableSql, inlinePkStart, pkColumnDefClosing, SqliteParser.ColumnConstraintStartWords);
					newSql = startOffset == -1
						? createTableSql.Substring(0, inlinePkStart) + createTableSql.Substring(pkColumnDefClosing)
						: createTableSql.Substring(0, inlinePkStart) + createTableSql.Substring(startOffset);
				}

				(_, pkColumnDefClosing) = SqliteParser.GetInnerBounds(newSql, '(');
				// append definition by using brackets "( ... )"
				newSql = newSql.Substring(0, pkColumnDefClosing) + ", PRIMARY KEY (" + newPkColumn + ")" + newSql.Substring(pkColumnDefClosing);

				// The closing bracket is looked up again in newSql because the cut moved the
				// offsets. The new table-level key is inserted just before that bracket, and the
				// copy path then enforces its uniqueness as rows are inserted.
				CopyDataAndReplaceTable(session, table, newSql);
			});
		}

		/// <see cref="DdlHelper.AddFunctionIfNeeded"/>
		public override void AddFunctionIfNeeded(ISessionManager sessionManager, string functionName, string function, bool overrideIfExists)
		{
			throw new NotImplementedException();
		}

		/// <see cref="DdlHelper.AddProcedureIfNeeded"/>
		public override void AddProcedureIfNeeded(ISessionManager sessionManager, string procedureName, string procedure, bool overrideIfExists)
		{
			throw new NotImplementedException();
		}

		/// <see cref="DdlHelper.RenameColumn"/>
		public override void RenameColumn(ISessionManager sessionManager, string tableName, string currentColumnName, string newColumnName)
		{
			ValidateNameLength(newColumnName);
			// Both names go into the statement exactly as passed; only the new name's length is
			// checked.
			sessionManager.ExecuteNativeUpdate("alter table " + tableName + " rename column " + currentColumnName + " to " + newColumnName + ";");
		}

		/// <see cref="DdlHelper.ChangeColumn"/>
		public override void ChangeColumn(ISessionManager sessionManager, string table, string column, string type, bool notNull)
		{
			if (sessionManager == null)
				throw new ArgumentNullException("sessionManager");
			if (table == null)
				throw new ArgumentNullException("table");
			if (column == null)
				throw new ArgumentNullException("column");
			if (type == null)
				throw new ArgumentNullException("type");

			table = PrepareTableNameForSql(table);
			column = PrepareColumnNameForSql(column);

			RunTransactedAndVacuum(sessionManager, session =>
			{
				var metaTables = new SqliteMetaTablesHelper();
				// Any existing default, whatever its value, stops the change before anything is
				// modified.
				var columnDefaultValue = metaTables.GetColumnDefaultValue(session, table, column);
				if (columnDefaultValue != null)
				{
					throw new GenericADOException("Change column operation not allowed for columns with default value constraint " +
												  "to support same behaviour as MS SQL Server.", null);
				}


				var createTableSql = GetAndCheckTableDefinitionSql(session, table);
				var newCreateSql = SqliteParser.RemoveColumnDefinition(column, createTableSql);
				var indexDefinitionsByTable = GetIndexDefinitionsByTable(session, table);
				DropIndexes(session, indexDefinitionsByTable.Keys);
				// The temporary table is built without the column. The column is then added back
				// with its new type, so it ends up last; for example (A, B, C) with B changed
				// becomes (A, C, B).
				var tempTableName = CreateTemporaryTable(session, table, newCreateSql);
				var addColumnSchema = GetCreateColumnQuery(HibernateUtil.GetDialect(session), tempTableName, column, type, notNull, null);
				session.CreateSQLQuery(addColumnSchema).ExecuteUpdate();
				// The temporary table's stored text is read again after the ADD COLUMN, so the
				// copy's column list includes the column that was added back. The copy matches
				// columns by name, so the new order does not misplace data.
				newCreateSql = GetTableDefinitionSql(session, tempTableName);
				CopyDataAndReplaceTable(session, table, newCreateSql, tempTableName);
				CreateIndexes(session, indexDefinitionsByTable.Values);
			});
		}

		/// <see cref="DdlHelper.ChangeColumnDefaultValue"/>
		public override void ChangeColumnDefaultValue(ISessionManager sessionManager, string table, string column, string defaultValue)
		{
			if (sessionManager == null)
				throw new ArgumentNullException("sessionManager");

			RunTransactedAndVacuum(sessionManager, session =>
			{
				// Name preparation happens inside SetColumnDefaultValue, so this method only
				// checks the session manager.
				SetColumnDefaultValue(session, table, column, defaultValue);
			});
		}

		/// <see cref="DdlHelper.DropConstraint"/>
		public override void DropConstraint(ISessionManager sessionManager, string table, string constraintName)
		{
			if (sessionManager == null)
				throw new ArgumentNullException("sessionManager");

			// Only check constraints can be dropped. The pattern requires ", CONSTRAINT name CHECK
			// (", so a constraint written without a preceding comma or of another kind is reported
			// as not found.
			PrepareNames(ref table, ref constraintName);

			RunTransactedAndVacuum(sessionManager, session =>
			{
				var createTableSql = GetAndCheckTableDefinitionSql(session, table);
				int startIndex;
				int openingIndex;
				// Check constraint part.
				if (!createTableSql.GetSequencePosition(0, out startIndex, out openingIndex, ",", "CONSTRAINT", constraintName, "CHECK", "("))
				{
					throw new SqliteParsingException("Check-constraint " + constraintName + " not found.", createTableSql);
				}
				// openingIndex is reused to hold the matching closing bracket. Cutting from the
				// comma through that bracket turns "CREATE TABLE T (A INT, CONSTRAINT CK_A CHECK
				// (A > 0))" into "CREATE TABLE T (A INT)".
				openingIndex = SqliteParser.GetClosingSymbolIndex(createTableSql, openingIndex, '(');
				if (openingIndex == -1)
				{
					throw new SqliteParsingException(
						"Can't find closing bracket for check-constraint " + constraintName + " definition",
						createTableSql);
				}
				var newCreateSql = createTableSql.Substring(0, startIndex) + createTableSql.Substring(openingIndex + 1);
				CheckAndReplaceTableSchema(session, table, newCreateSql);
			});
		}

		/// <summary>
		/// SQLite does not allow VACUUM inside a transaction, so it runs only after RunTransacted
		/// has returned.
		/// </summary>
		private void RunTransactedAndVacuum(ISessionManager sessionManager, Action<ISession> action)
		{
			sessionManager.RunTransacted(action);
			Vacuum(sessionManager);
		}

		/// <see cref="DdlHelper.CreateIndex"/>
		public override void CreateIndex(ISessionManager sessionManager, string indexName, string tableName, bool clustered, bool unique, string[] columnNames,
			string[] includedColumns, string filter, int fillFactor)
		{
			if (columnNames == null)
			{
				throw new ArgumentNullException("columnNames");
			}
			if (!columnNames.Any())
			{
				throw new ArgumentOutOfRangeException("columnNames");
			}
			if (columnNames.Any(columnName => columnName == null))
			{
				throw new ArgumentNullException("columnNames");
			}
			if (fillFactor < 0 || fillFactor > 100)
			{
				throw new ArgumentOutOfRangeException("fillFactor", fillFactor, "fillFactor must be in [0,100]");
			}

			PrepareNames(ref tableName, ref indexName);
			ValidateNameLength(indexName);

			// A table name that the dialect lists as a keyword is bracketed so that the CREATE
			// INDEX statement still parses.
			if (sessionManager.Dialect.Keywords.Contains(tableName))
			{
				tableName = "[" + tableName + "]";
			}

			IEnumerable<string> allColumns = new List<string>(columnNames);
			// SQLite has no INCLUDE clause, so included columns are appended to the indexed
			// columns.
			if (includedColumns != null && includedColumns.Any())
			{
				allColumns = allColumns.Concat(includedColumns);
			}

			var sql = "CREATE " + (unique ? "UNIQUE" : null) + " INDEX " + indexName +
				" ON " + tableName + " (" + string.Join(", ", allColumns) + ")";

			// A non-blank filter makes this a partial index through a WHERE clause.
			if (!string.IsNullOrWhiteSpace(filter))
				sql += " WHERE (" + filter + ")";

			sessionManager.ExecuteNativeUpdate(sql);
		}

		/// <see cref="DdlHelper.DropIndex"/>
		public override void DropIndex(ISessionManager sessionManager, string indexName, string tableName)
		{
			indexName = PrepareName(indexName);
			// SQLite index names are unique across the whole schema, so the table name is not
			// needed to drop one.
			sessionManager.ExecuteNativeUpdate("DROP INDEX " + indexName + ";");
		}

		/// <see cref="DdlHelper.RenameIndex"/>
		public override void RenameIndex(ISessionManager sessionManager, string tableName, string oldIndexName, string newIndexName)
		{
			tableName = PrepareTableNameForSql(tableName);
			PrepareNames(ref oldIndexName, ref newIndexName);
			ValidateNameLength(newIndexName);

			// SQLite cannot rename an index, so the stored CREATE INDEX text is read, the name is
			// replaced in it, and the index is dropped and created again.
			var indexSql = sessionManager.CallTransacted(session => GetObjectDefinitionSql(session, tableName, oldIndexName, "index"));

			var oldIndexNameStart = indexSql.IndexOf(oldIndexName, StringComparison.OrdinalIgnoreCase);
			if (oldIndexNameStart == -1)
			{
				throw new SqliteParsingException("Index name '" + oldIndexName + "' not found.", indexSql);
			}

			// The old name must occur exactly once in the text. For example, renaming index "Ix"
			// in "CREATE INDEX Ix ON Tix (X)" is refused because "Ix" also occurs inside "Tix".
			if (indexSql.IndexOf(oldIndexName, oldIndexNameStart + 1, StringComparison.OrdinalIgnoreCase) != -1)
			{
				throw new SqliteParsingException("Found more than one name '" + oldIndexName + "'.", indexSql);
			}

			// The new name must not appear anywhere in the text, so the replaced text still
			// contains exactly one occurrence of a name.
			if (indexSql.IndexOf(newIndexName, StringComparison.OrdinalIgnoreCase) != -1)
			{
				throw new SqliteParsingException("Index name '" + newIndexName + "' already exists.", indexSql);
			}

			indexSql = indexSql.Replace(oldIndexName, newIndexName);
			sessionManager.RunTransacted(session =>
			{
				session.CreateSQLQuery("drop index " + oldIndexName + ";").ExecuteUpdate();
				session.CreateSQLQuery(indexSql).ExecuteUpdate();
			});
		}

		/// <see cref="DdlHelper.AddCheckConstraint"/>
		public override void AddCheckConstraint(ISessionManager sessionManager, string tableName, string constraintName, string constraintItself)
		{
			if (tableName == null)
				throw new ArgumentNullException("tableName");
			if (constraintName == null)
				throw new ArgumentNullException("constraintName");
			if (constraintItself == null)
				throw new ArgumentNullException("constraintItself");

			PrepareNames(ref tableName, ref constraintName);
			ValidateNameLength(constraintName);

			sessionManager.RunTransacted(session =>
			{
				var createTableSql = GetAndCheckTableDefinitionSql(session, tableName);
				// The clause is placed before the final ")", as in AddForeignKeyConstraint. The
				// constraint expression is inserted unchanged, and rows that already exist are not
				// checked against it.
				var newCreateSql = createTableSql.Substring(0, createTableSql.Length - 1) + ", CONSTRAINT " + constraintName +
					" CHECK (" + constraintItself + "))";
				CheckAndReplaceTableSchema(session, tableName, newCreateSql);
			});
		}

		/// <summary>
		/// A new session is used so that VACUUM runs outside any transaction, and the session is
		/// disposed right afterwards.
		/// </summary>
		private static void Vacuum(ISessionManager sessionManager)
		{
			using (var session = sessionManager.SessionFactory.OpenSession())
			{
				session.CreateSQLQuery("VACUUM;").ExecuteUpdate();
			}
		}

		private static void ReplaceTableSchema(ISession session, string tableName, string newSql)
		{
			var sb = new StringBuilder();
			var tempTable = GenerateTempTableName();

			var dialect = HibernateUtil.GetDialect(session);
			// The sqlite_master lookup uses the bare tableName, while the ALTER statements use a
			// quoted name when the name is a keyword.
			var escapedName = dialect.Keywords.Contains(tableName) ? dialect.QuoteForTableName(tableName) : tableName;

			// sqlite_master - system table that may be updated only in the case when 'writable_schema = 1'.
			sb
				.AppendLine("pragma writable_schema = 1;")
				.AppendLine("update sqlite_master set sql = :sql where name = :tableName and type = 'table';")
				.AppendLine("pragma writable_schema = 0;")
				.Append("ALTER TABLE ").Append(escapedName).Append(" RENAME TO ").Append(tempTable).AppendLine(";")
				.Append("ALTER TABLE ").Append(tempTable).Append(" RENAME TO ").Append(escapedName).AppendLine(";");

			// The new definition is bound as a parameter, so its quotes and brackets are passed
			// without any escaping. The two renames end with the table under its original name.
			session.CreateSQLQuery(sb.ToString())
				.SetString("sql", newSql)
				.SetString("tableName", tableName)
				.ExecuteUpdate();
		}

		private static string GetAndCheckTableDefinitionSql(ISession session, string table)
		{
			var createTableSql = GetTableDefinitionSql(session, table);
			ValidateTableSchema(createTableSql, table);

			return createTableSql;
		}

		/// <summary>
		/// Tries the new definition by creating and dropping an empty table from it, so a
		/// definition that SQLite rejects throws before sqlite_master is edited.
		/// </summary>
		private static void CheckNewTableCreation(ISession session, string tableName, string createTableSql)
		{
			var tempTableName = CreateTemporaryTable(session, tableName, createTableSql);
			const string SqliteDropTableBySqlTemplate = "DROP TABLE {0};";
			session.CreateSQLQuery(
				string.Format(null, SqliteDropTableBySqlTemplate, tempTableName))
				.ExecuteUpdate();
		}

		private static string CreateTemporaryTable(ISession session, string tableName, string createTableSql)
		{
			var tableNameStartIndex = ValidateTableSchema(createTableSql, tableName);
			// If the stored text quotes the name but the caller's name is unquoted, the quotes are
			// added so the quotes are replaced together with the name. For 'CREATE TABLE "Orders"
			// (Id INT)' the index is 13, the name length becomes 8, and the result is "CREATE
			// TABLE TempTable_... (Id INT);".
			if (createTableSql[tableNameStartIndex] == '\"' && tableName[0] != '\"')
			{
				tableName = "\"" + tableName + "\"";
			}

			var tempTableName = GenerateTempTableName();

			var newSql = createTableSql.Substring(0, tableNameStartIndex) + tempTableName +
				createTableSql.Substring(tableNameStartIndex + tableName.Length) + ";";
			session.CreateSQLQuery(newSql).ExecuteUpdate();

			return tempTableName;
		}

		private static string GenerateTempTableName()
		{
			// A GUID with its dashes removed adds 32 hex digits, so the name is a plain
			// 42-character identifier that is unlikely to clash with an existing one.
			return "TempTable_" + Guid.NewGuid().ToString().Replace("-", "");
		}

		private static string GetTableDefinitionSql(ISession session, string tableName)
		{
			return GetObjectDefinitionSql(session, tableName, tableName, "table");
		}

		private static string GetObjectDefinitionSql(ISession session, string tableName, string objectName, string objectType)
		{
			var dialect = HibernateUtil.GetDialect(session);
			// sqlite_master stores names without quotes, so quoted input is unquoted before the
			// comparison.
			tableName = dialect.UnQuote(tableName);
			objectName = dialect.UnQuote(objectName);

			var createTableSql = session
				.CreateSQLQuery("select sql from sqlite_master where name = :objectName and type = :objectType and tbl_name = :tableName " +
					"and sql is not null;")
				.SetString("tableName", tableName)
				.SetString("objectName", objectName)
				.SetString("objectType", objectType)
				.UniqueResult<string>();

			// UniqueResult gives null when there is no row, and that null passes through the ?.
			// operator. Otherwise the text is trimmed so the checks for a trailing ")" are not
			// thrown off by whitespace.
			return createTableSql?.Trim();
		}

		private static int ValidateTableSchema(string createTableSql, string tableName)
		{
			// The quoted form is searched first, so for 'CREATE TABLE "Order" ...' the match
			// starts at the quote rather than inside it.
			var tableNameStartIndex = createTableSql.IndexOf("\"" + tableName + "\"", StringComparison.OrdinalIgnoreCase);
			if (tableNameStartIndex < 0)
			{
				tableNameStartIndex = createTableSql.IndexOf(tableName, StringComparison.OrdinalIgnoreCase);
			}
			if (tableNameStartIndex < 0)
			{
				throw new SqliteParsingException("Table name '" + tableName + "' not found in table definition", createTableSql);
			}

			const string createTableStatement = "CREATE TABLE";
			// All text before the name must be exactly CREATE TABLE, in any case, so forms such as
			// CREATE TEMP TABLE or CREATE TABLE IF NOT EXISTS are rejected.
			if (!createTableSql.Substring(0, tableNameStartIndex).Trim().Equals(createTableStatement, StringComparison.OrdinalIgnoreCase))
			{
				throw new SqliteParsingException("Table definition script doesn't start with '" + createTableStatement + "' clause.",
					createTableSql);
			}
			if (!createTableSql.EndsWith(")") && !createTableSql.EndsWith(");"))
			{
				throw new SqliteParsingException("Table definition script doesn't finish with ')' or ');.", createTableSql);
			}

			return tableNameStartIndex;
		}

		private static void CheckAndReplaceTableSchema(ISession session, string table, string newSql)
		{
			// The trial creation comes first, so a definition that fails leaves sqlite_master
			// unchanged.
			CheckNewTableCreation(session, table, newSql);
			ReplaceTableSchema(session, table, newSql);
		}

		/// <summary>
		/// Returns a map from index name to CREATE INDEX text for the table. Rows with null sql,
		/// which are automatic indexes, are left out since the table definition recreates them.
		/// </summary>
		private static Dictionary<string, string> GetIndexDefinitionsByTable(ISession session, string table)
		{
			const string selectScript =
				"SELECT m.name AS name, m.sql AS sql\r\n" +
				"FROM sqlite_master as m\r\n" +
				"WHERE m.type = 'index' and m.tbl_name = :tableName and m.sql is not null;";
			return
				session
					.CreateSQLQuery(selectScript)
					.SetString("tableName", table)
					.List()
					.Cast<object[]>()
					.ToDictionary(key => key[0].ToString(), val => val[1].ToString());
		}

		/// <summary>
		/// Builds the replacement table from newSql under a fresh temporary name, then moves the
		/// data across.
		/// </summary>
		private static void CopyDataAndReplaceTable(ISession session, string table, string newSql)
		{
			var tempTable = CreateTemporaryTable(session, table, newSql);

			CopyDataAndReplaceTable(session, table, newSql, tempTable);
		}

		private static void CopyDataAndReplaceTable(ISession session, string table, string newSql, string tempTable)
		{
			// Columns come from the new definition, so only the columns that remain are copied,
			// and each of them must also exist in the old table.
			var columns = SqliteParser.GetColumns(newSql);
			var sql = CreateDataCopySql(table, tempTable, columns);

			session.CreateSQLQuery(sql).ExecuteUpdate();

			// The old table is dropped only after the copy has run, and the new table is renamed
			// only after the old name is free.
			session.CreateSQLQuery("DROP TABLE " + table + ";").ExecuteUpdate();
			session.CreateSQLQuery("ALTER TABLE " + tempTable + " RENAME TO " + table + ";").ExecuteUpdate();
		}

		private static string CreateDataCopySql(string sourceTable, string targetTable, IEnumerable<string> columns)
		{
			var columnsStr = columns.JoinWithComma();
			// Produces "INSERT INTO TempTable_x (<cols>) SELECT <cols> FROM T;", so values move by
			// column name rather than by position.
			return "INSERT INTO " + targetTable + " (" + columnsStr + ") SELECT " + columnsStr + " FROM " + sourceTable + ";";
		}

		private static void CreateIndexes(ISession session, IEnumerable<string> indexesDefinitions)
		{
			foreach (var indexDef in indexesDefinitions)
			{
				session.CreateSQLQuery(indexDef).ExecuteUpdate();
			}
		}

		private static void DropIndexes(ISession session, IEnumerable<string> indexNames)
		{
			foreach (var indexName in indexNames)
			{
				// Each name comes from sqlite_master and is used as it stands, without quoting.
				session.CreateSQLQuery("DROP INDEX " + indexName + ";").ExecuteUpdate();
			}
		}

		/// <see cref="DdlHelper.KillSessions"/>
		public override void KillSessions(IDbConnection connection, string database)
		{
			throw new NotImplementedException();
		}

		/// <see cref="DdlHelper.DeleteDuplicates"/>
		public override void DeleteDuplicates(ISessionManager sessionManager, string table, string[] columnNames)
		{
			throw new NotImplementedException();
		}

		protected override string RequestDefaultConstraints =>
			"select :tableName TableName, name ConstraintName, name ColumnName\r\n" +
			"FROM pragma_table_info(:table_name)\r\n" +
			"WHERE (:columnName is null OR name = :columnName) AND dflt_value is not null;";

		/// <see cref="DdlHelper.SetColumnDefaultValue"/>
		public override void SetColumnDefaultValue(ISession session, string table, string column, string defaultValue)
		{
			table = PrepareTableNameForSql(table);
			column = PrepareColumnNameForSql(column);

			var createTableSql = GetTableDefinitionSql(session, table);
			var (startOffset, endOffset) = SqliteParser.GetColumnDefinitionBounds(createTableSql, column);
			// The search for DEFAULT is limited to this column's definition, so a DEFAULT on
			// another column is not matched.
			var defaultValueStart = SqliteParser.GetIndexOfAnyWord(createTableSql, startOffset, endOffset, "DEFAULT");

			string newSql;
			// change default value
			if (defaultValueStart == -1)
			{
				// If the column has no default and none is requested, nothing changes and no
				// rewrite happens.
				if (string.IsNullOrEmpty(defaultValue))
					return;

				// The new default is appended at the end of the column definition, after any
				// constraints it already has.
				newSql = createTableSql.Substring(0, endOffset) + " default " + defaultValue + createTableSql.Substring(endOffset);
			}
			else
			{
				// The old value runs from DEFAULT up to the next column-constraint word, or up to
				// the end of the column definition. For example, "Qty INT DEFAULT 1" set to 5
				// becomes "Qty INT DEFAULT 5 ", keeping the keyword as it was written.
				var hasOwnConstraints = SqliteParser.GetIndexOfAnyWord(createTableSql, defaultValueStart + "DEFAULT".Length, endOffset, SqliteParser.ColumnConstraintStartWords);
				if (hasOwnConstraints == -1)
				{
					hasOwnConstraints = endOffset;
				}

				newSql = string.IsNullOrEmpty(defaultValue)
					? createTableSql.Substring(0, defaultValueStart) + " " + createTableSql.Substring(hasOwnConstraints)
					: createTableSql.Substring(0, defaultValueStart + "DEFAULT".Length) + " " + defaultValue + " " + createTableSql.Substring(hasOwnConstraints);
			}

			// Only the stored text is replaced, so existing rows keep their values and the default
			// applies to later inserts.
			CheckAndReplaceTableSchema(session, table, newSql);
		}

		/// <see cref="DdlHelper.ResetIndentCounter{T}"/>
		public override void ResetIndentCounter<T>(ISessionManager sessionManager, string tableName, string columnName)
		{
			throw new NotImplementedException();
		}

		/// <see cref="DdlHelper.DropDatabase"/>
		public override void DropDatabase(IDbConnection connection, string database, int timeoutSeconds)
		{
			// The database argument is a file path; an open connection is closed first so the file
			// can be deleted.
			if (connection != null && connection.State != ConnectionState.Closed)
				connection.Close();

			// File.Delete does not throw when the file itself does not exist.
			File.Delete(database);
		}
	}
}
