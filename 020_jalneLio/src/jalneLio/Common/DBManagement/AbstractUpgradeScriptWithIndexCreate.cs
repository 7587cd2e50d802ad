/*
 * Adds guarded index and constraint creation to the upgrade script base. Every index create path
 * first checks that the table and its key columns exist and that the name is unused on that table.
 * Check constraints are checked for table and name only. On any failed check the code logs a
 * warning and returns instead of throwing; otherwise it hands the work to DdlHelper. Index renames
 * follow the same pattern, with an extra lookup on PostgreSQL for an index stored under the Cut
 * form of the old name.
 */
using System;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Domain;


namespace jalneLio.Common.DBManagement
{
	public class AbstractUpgradeScriptWithIndexCreate : AbstractUpgradeScript
	{
		private const string RunInReleaseToSkip = "If this script is not yours - run upgrade in configuration 'Release' first to skip errors.";

		/// <summary>
		/// Creates a plain non-clustered, non-unique index over the given columns, in the order
		/// given.
		/// </summary>
		protected void CreateIndex(string indexName, string tableName, params string[] columnNames) {
			if (IsAllowToCreateIndex(indexName, tableName, columnNames)) {
				CreateIndexInternal(indexName, tableName, false, false, columnNames);
			}
		}

		protected void CreateIndex(string indexName, string tableName, bool clustered, bool unique, params string[] columnNames) {
			if (IsAllowToCreateIndex(indexName, tableName, columnNames)) {
				CreateIndexInternal(indexName, tableName, clustered, unique, columnNames);
			}

		}

		protected void CreateFilteredIndex(string indexName, string tableName, bool unique,
									 string filter, params string[] columnNames) {
			if (IsAllowToCreateIndex(indexName, tableName, columnNames)) {
				DdlHelper.CreateIndex(CurrentSessionManager, indexName, tableName, false, unique, columnNames, null, filter);
			}
		}

		/// <summary>
		/// Checks in order that the table exists, that each column exists (stopping at the first
		/// missing one), and that no index of this name exists on this table. Each failure logs one
		/// warning and returns false.
		/// </summary>
		private bool IsAllowToCreateIndex(string indexName, string tableName, params string[] columnNames) {
			var noteStart = "Can't create index '" + indexName + "': ";
			if (!TableExists(tableName)) {
				var msg = noteStart + " table with name '" + tableName + "' does not exist.";
				Log.Warn(msg);
				return false;
			}
			foreach (var columnName in columnNames) {
				if (!ColumnExists(tableName, columnName)) {
					var msg = noteStart + " column with name '" + columnName + "' does not exist in table " + tableName + ".";
					Log.Warn(msg);
					return false;
				}
			}
			if (IndexExistsForTable(indexName, tableName)) {
				Log.Warn(noteStart + " index with name '" + indexName + "' already exists for table with name '" + tableName + "'.");
				return false;
			}
			return true;
		}

		private bool TableHasClusteredIndex(string tableName) {
			return CurrentSessionManager.CallTransacted(session => MetaTablesHelper.ClusteredIndexExistsForTable(session, tableName));
		}

		/// <summary>
		/// A clustered request is dropped with a warning when the table already has a clustered
		/// index, since a table can hold only one.
		/// </summary>
		private void CreateIndexInternal(string indexName, string tableName, bool clustered, bool unique, 
			params string[] columnNames) {
			if (clustered && TableHasClusteredIndex(tableName)) {
				Log.Warn("Table " + tableName + " already has clustered index.");
				return;
			}
			DdlHelper.CreateIndex(CurrentSessionManager, indexName, tableName, clustered, unique, columnNames, null, null);
		}

		/// <summary>
		/// Renames only when the old index exists on the table and the new name is free. Otherwise
		/// one or both warnings are logged and nothing changes.
		/// </summary>
		protected void RenameIndex(string tableName, string oldIndexName, string newIndexName) {
			var oldIndexExists = IndexExistsForTable(oldIndexName, tableName);
			var newIndexExists = IndexExistsForTable(newIndexName, tableName);
			if (oldIndexExists && !newIndexExists) {
				DdlHelper.RenameIndex(CurrentSessionManager, tableName, oldIndexName, newIndexName);
			} else {
				var msg = "Can't rename index '" + oldIndexName + "': ";
				if (!oldIndexExists) {
					Log.Warn(msg + " it doesn't exist.");
				}
				if (newIndexExists) {
					Log.Warn(msg + " index with name " + newIndexName + " already exists.");
				}
			}
		}

        /// <summary>
        /// Only indexColumnNames go through IsAllowToCreateIndex; the included columns are passed
        /// on unchecked.
        /// </summary>
        protected void CreateIndexIncludeColumns(string indexName, string tableName, bool unique, string[] indexColumnNames,
                                                    string[] includedColumnNames, string filter)
        {
            if (IsAllowToCreateIndex(indexName, tableName, indexColumnNames))
            {
                DdlHelper.CreateIndex(CurrentSessionManager, indexName, tableName, false, unique, indexColumnNames,
                    includedColumnNames, filter);
            }
        }

        protected void CreateIndexIncludeColumns(string indexName, string tableName, string[] indexColumnNames, string[] includedColumnNames)
        {
            if (IsAllowToCreateIndex(indexName, tableName, indexColumnNames))
            {
                DdlHelper.CreateIndex(CurrentSessionManager, indexName, tableName, false, false, indexColumnNames,
                    includedColumnNames, null);
            }
        }


        protected void CreateCheckConstraint(string constraintName, string tableName, string filter)
        {
            if (IsAllowToCreateConstraint(constraintName, tableName))
            {
                DdlHelper.AddCheckConstraint(CurrentSessionManager, tableName, constraintName, filter);
            }
        }

        /// <summary>
        /// A name already used by a table, check or key constraint blocks creation.
        /// </summary>
        private bool IsAllowToCreateConstraint(string constraintName, string tableName)
        {
            var noteStart = "Can't create constraint '" + constraintName + "': ";
            if (!TableExists(tableName))
            {
                var msg = noteStart + " table with name '" + tableName + "' does not exist.";
                Log.Warn(msg);
                return false;
            }

            if (TableConstraintExists(constraintName) || CheckConstraintExists(constraintName) || KeyConstraintExists(constraintName))
            {
                Log.Warn(noteStart + " constraint with name '" + constraintName + "' already exists.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// createIndexAction receives the table name and the new index name, and runs only when no
        /// rename took place.
        /// </summary>
        protected void RenameOrCreateIndex(string tableName, string oldIndexName, string newIndexName, Action<string, string> createIndexAction) {
			if (RenameIndexWithLongName(tableName, oldIndexName, newIndexName)) {
				return;
			}
			createIndexAction(tableName, newIndexName);
		}

		/// <summary>
		/// Returns true once an index with the old name, or on PostgreSQL its Cut form, is found.
		/// This lookup is not limited to the table, while RenameIndex checks again per table and
		/// may only log warnings.
		/// </summary>
		protected bool RenameIndexWithLongName(string tableName, string oldIndexName, string newIndexName) {
			if (IndexExists(oldIndexName)) {
				RenameIndex(tableName, oldIndexName, newIndexName);
				return true;
			}
			// On PostgreSQL the old name is also tried after Cut to
			// DdlHelper.MaxDbObjectNameLength, so an index stored under that form is still found.
			if (HibernateUtil.IsPostgres()) {
				var longName = oldIndexName.Cut(DdlHelper.MaxDbObjectNameLength);
				if (IndexExists(longName)) {
					RenameIndex(tableName, longName, newIndexName);
					return true;
				}
			}
			return false;
		}
	}
}
