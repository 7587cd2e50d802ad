/*
 * Base class for database upgrade scripts: it holds the session manager and the metadata, DDL and
 * SQL query helpers passed to Init, and wraps them in protected helpers that subclasses call from
 * UpgradeAfterSchemaUpdated. Init must run before any helper property is read, because each getter
 * throws InvalidOperationException while its field is null. Existence checks each open their own
 * transaction through CallTransacted, so a check-then-act helper such as DropTableIfExists runs
 * the check and the DDL as separate calls. Several drop and change helpers look for their target
 * first and log at debug level instead of failing when it is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using NHibernate;
using NHibernate.Dialect;
using NHibernate.Mapping;


namespace jalneLio.Common.DBManagement {
	public abstract class AbstractUpgradeScript : IUpgradeScript {
		/// <summary>
		/// Set only by Init; until then the matching protected properties throw
		/// InvalidOperationException.
		/// </summary>
		private ISessionManager sessionManager;
		private IMetaTablesHelper metaTablesHelper;
		private IDdlHelper ddlHelper;
		private ISqlQueryHelper sqlQueryHelper;

		/// <summary>
		/// Copied from the isRunningOnFreshDb argument of Init so subclasses can branch on it.
		/// </summary>
		protected bool IsRunningOnFreshDb;

		/// <summary>
		/// The logger is created here so Log works even before Init; Init creates it again for the
		/// same runtime type and area.
		/// </summary>
		protected AbstractUpgradeScript() {
			Log = DaldeZaLogManager.GetLogger(GetType(), "DbMaintenance");
		}

		protected ILog Log { get; private set; }

		/// <summary>
		/// Must be called before any member that touches the database. It stores the helpers
		/// without checking them for null, so a null argument only surfaces later as
		/// InvalidOperationException from the matching property.
		/// </summary>
		public void Init(ISessionManager sessionManager,
                          IMetaTablesHelper metaTablesHelper,
                          IDdlHelper ddlHelper,
						 ISqlQueryHelper sqlQueryHelper,
                          bool isRunningOnFreshDb) {
			this.sessionManager = sessionManager;
			this.metaTablesHelper = metaTablesHelper;
			this.ddlHelper = ddlHelper;
			this.sqlQueryHelper = sqlQueryHelper;
			IsRunningOnFreshDb = isRunningOnFreshDb;
			Log = DaldeZaLogManager.GetLogger(GetType(), "DbMaintenance");
		}

		protected ISessionManager CurrentSessionManager {
			get { return sessionManager ?? throw new InvalidOperationException("sessionManager is not initialized"); }
		}

		/// <summary>
		/// The database that holds the Quartz tables; the upgraded database itself unless overridden.
		/// </summary>
		protected virtual ISessionManager QuartzSessionManager {
			get { return CurrentSessionManager; }
		}

		protected IMetaTablesHelper MetaTablesHelper {
			get { return metaTablesHelper ?? throw new InvalidOperationException("metaTablesHelper is not initialized"); }
		}

		protected IDdlHelper DdlHelper {
			get { return ddlHelper ?? throw new InvalidOperationException("ddlHelper is not initialized"); }
		}

		/// <summary>
		/// Throws both when Init has not run and when the session manager reports no dialect.
		/// </summary>
		protected Dialect Dialect {
			get { return sessionManager?.Dialect ?? throw new InvalidOperationException("sessionManager is not initialized"); }
		}

        /// <summary>
        /// Top1String and Limit1String are complementary, so exactly one is non-empty. For a
        /// dialect that is or derives from MsSql2008Dialect this gives " TOP(1)" and Limit1String
        /// gives an empty string. For any other dialect it is the reverse, with " LIMIT 1". Both
        /// carry their own leading space.
        /// </summary>
        protected string Top1String {
            get {
                return Dialect is MsSql2008Dialect
                           ? " TOP(1)"
                           : string.Empty;
            }
        }

        protected string Limit1String {
            get {
                return Dialect is MsSql2008Dialect
                           ? string.Empty
                           : " LIMIT 1";
            }
        }

        /// <summary>
        /// Literal forms of true and false as the current dialect writes them, for embedding in raw
        /// SQL.
        /// </summary>
        protected string BooleanTrueValueString {
            get { return Dialect.ToBooleanValueString(true); }
        }

        protected string BooleanFalseValueString {
            get { return Dialect.ToBooleanValueString(false); }
        }

		protected ISqlQueryHelper SqlQueryHelper {
			get { return sqlQueryHelper ?? throw new InvalidOperationException("sqlQueryHelper is not initialized"); }
		}

		/// <summary>
		/// Defaults to false. AbstractRunOnFreshDbUpgradeScript seals it to true and
		/// AbstractUpgradeScriptWithBefore seals it to false.
		/// </summary>
		public virtual bool RunOnFreshDb {
			get { return false; }
		}

		/// <summary>
		/// Called from outside after the schema update; it only forwards to the overridable hook.
		/// </summary>
		public void AfterUpgradeByOrm() {
			UpgradeAfterSchemaUpdated();
		}

		/// <summary>
		/// Defaults to the runtime class name, so renaming a subclass changes its code unless this
		/// is overridden. It also appears in the error logged by ExecuteWithCheckingColumns.
		/// </summary>
		public virtual string Code {
			get { return GetType().Name; }
		}


		/// <summary>
		/// Does nothing by default; subclasses put their post-schema-update work here.
		/// </summary>
		protected virtual void UpgradeAfterSchemaUpdated() {
		}


		protected bool TableExists(string tableName) {
			return TableExists(CurrentSessionManager, tableName);
		}

		/// <summary>
		/// Opens its own transaction on the given session manager, which lets callers check a
		/// database other than the current one.
		/// </summary>
		protected bool TableExists(ISessionManager sm, string tableName) {
			return sm.CallTransacted(session => TableExists(session, tableName));
		}


		protected bool ViewExists(string viewName) {
			return CurrentSessionManager.CallTransacted(session => MetaTablesHelper.ViewExists(session, viewName));
		}

		protected bool IndexExists(string indexName) {
			return CurrentSessionManager.CallTransacted(session => MetaTablesHelper.IndexExists(session, indexName));
		}

		protected bool IndexExistsForTable(string indexName, string tableName) {
			return CurrentSessionManager.CallTransacted(session => MetaTablesHelper.IndexExistsForTable(session, indexName, tableName));
		}

		/// <summary>
		/// All stops at the first missing column, and each ColumnExists call runs in its own
		/// transaction. An empty column list yields true.
		/// </summary>
		protected bool ColumnsExistAll(string table, params string[] columnNames) {
			return columnNames.All(col => ColumnExists(table, col));
		}

		/// <summary>
		/// A missing column is logged at debug level before false is returned.
		/// </summary>
		protected bool ColumnExists(string table, string column) {
			return CurrentSessionManager.CallTransacted(session => {
				var exists = MetaTablesHelper.ColumnExists(session, table, column);
				if (!exists) {
					Log.Debug("In table " + table + " column " + column + " does not exist");
				}
				return exists;
			});
		}

		protected bool CheckConstraintExists(string constraintName) {
			return CurrentSessionManager.CallTransacted(session => MetaTablesHelper.CheckConstraintExists(session, constraintName));
		}

		protected bool KeyConstraintExists(string constraintName) {
			return KeyConstraintExists(CurrentSessionManager, constraintName);
		}

		protected bool KeyConstraintExists(ISessionManager sm, string constraintName) {
			return sm.CallTransacted(session => MetaTablesHelper.KeyConstraintExists(session, constraintName));
		}

		protected bool ForeignKeyConstraintExists(ISessionManager sm, string constraintName) {
			return sm.CallTransacted(session => MetaTablesHelper.ForeignKeyConstraintExists(session, constraintName));
		}

		protected bool TableConstraintExists(string constraintName) {
			return CurrentSessionManager.CallTransacted(session => MetaTablesHelper.TableConstraintExists(session, constraintName));
		}


		/// <summary>
		/// SingleOrDefault returns null when the column has no foreign key and throws
		/// InvalidOperationException when it has more than one.
		/// </summary>
		protected string GetForeignKeyConstraintName(string tableName, string columnName) {
			return CurrentSessionManager.CallTransacted(session => MetaTablesHelper.GetForeignKeyConstraintNames(session, tableName, columnName).SingleOrDefault());
		}

		/// <summary>
		/// The names are read in one transaction, then each constraint is dropped through
		/// DropConstraint. When none are found, nothing happens.
		/// </summary>
		protected void DropForeignKeyConstraintIfExists(string tableName, string columnName) {
			foreach (var constraintName in CurrentSessionManager.CallTransacted(session => MetaTablesHelper.GetForeignKeyConstraintNames(session, tableName, columnName))) {
				DropConstraint(tableName, constraintName);
			}
		}

		/// <summary>
		/// Unlike DropForeignKeyConstraintIfExists, this looks the constraint up by name on the
		/// given session manager and only logs at debug level when it is absent.
		/// </summary>
		protected void DropForeignKeyConstraintByNameIfExists(ISessionManager sm, string tableName, string fkName) {
			if (ForeignKeyConstraintExists(sm, fkName)) {
				DropConstraint(sm, tableName, fkName);
			} else {
				Log.Debug("Foreign key constraint " + fkName + " was not found.");
			}
		}

		protected string GetPrimaryKeyConstraintNameOrNull(string tableName) {
			return CurrentSessionManager.CallTransacted(session => MetaTablesHelper.GetPrimaryKeyConstraintName(session, tableName));
		}

		/// <summary>
		/// Uses the same lookup as GetPrimaryKeyConstraintNameOrNull, but treats a table without a
		/// primary key as an error.
		/// </summary>
		protected string GetPrimaryKeyConstraintName(string tableName) {
			return GetPrimaryKeyConstraintNameOrNull(tableName) ?? throw new InvalidOperationException("Primary key for the table '" + tableName + "' does not exist.");
		}

		/// <summary>
		/// Builds a check constraint that allows exactly one of the columns to be non-null, and
		/// also allows all of them to be null when canAllBeNull is set. The column list must be
		/// non-null, non-empty and free of null names. If a check constraint with the generated
		/// name already exists, the method returns without change.
		/// </summary>
		protected void AddOneColumnNotNullOtherNullCheckConstraint(string table, bool canAllBeNull, params string[] columnNames) {
			if (columnNames == null) {
				throw new ArgumentNullException(nameof(columnNames));
			}
			if (!columnNames.Any()) {
				throw new ArgumentOutOfRangeException(nameof(columnNames));
			}
			if (columnNames.Any(columnName => columnName == null)) {
				throw new ArgumentNullException(nameof(columnNames));
			}

			// For table T and columns A and B, the constraint name becomes CK_T_AOrB_NotNull.
			var columnNamesConn = String.Join("Or", columnNames);

			var constraintName = $"CK_{table}_{columnNamesConn}_NotNull";

			if (CheckConstraintExists(constraintName)) {
				return;
			}

			// Adds one disjunct per column: that column IS NOT NULL and every other column IS
			// NULL. For A and B this yields (A IS NOT NULL AND B IS NULL) and (B IS NOT NULL AND A
			// IS NULL).
			var conditionList = new List<string>();
			for (var notNullColumnIndex = 0; notNullColumnIndex < columnNames.Length; notNullColumnIndex++) {
				var notNullColumnName = columnNames[notNullColumnIndex];
				var nullColumnList = new List<string>();

				for (var columnIndex = 0; columnIndex < notNullColumnIndex; columnIndex++) {
					var columnName = columnNames[columnIndex];
					nullColumnList.Add(columnName + " IS NULL");
				}

				for (var columnIndex = notNullColumnIndex + 1; columnIndex < columnNames.Length; columnIndex++) {
					var columnName = columnNames[columnIndex];
					nullColumnList.Add(columnName + " IS NULL");
				}

				conditionList.Add($"({notNullColumnName} IS NOT NULL AND " +
									   string.Join(" AND ", nullColumnList) +
								  ")");
			}

			// In the two-column example this adds (A IS NULL AND B IS NULL); all disjuncts are
			// then joined with OR into the constraint condition.
			if (canAllBeNull) {
				conditionList.Add($"({string.Join(" AND ", columnNames.Select(column => $"{column} IS NULL"))})");
			}

			DdlHelper.AddCheckConstraint(CurrentSessionManager, table, constraintName, string.Join(" OR ", conditionList));
		}

		protected void CreateColumn(string table, string column, string type, bool notNull, string defaultValue = null) {
			DdlHelper.CreateColumn(CurrentSessionManager, table, column, type, notNull, defaultValue);
		}

		protected void ChangeColumn(string table, string column, string type, bool notNull) {
			DdlHelper.ChangeColumn(CurrentSessionManager, table, column, type, notNull);
		}

		/// <summary>
		/// Logs at debug level and skips the change when the column is missing.
		/// </summary>
		protected void ChangeColumnDefaultValue(string table, string column, string defaultValue) {
			if (ColumnExists(table, column)) {
				DdlHelper.ChangeColumnDefaultValue(CurrentSessionManager, table, column, defaultValue);
			} else {
				Log.Debug("Column " + table + "." + column + " was not changed as it does not exists.");
			}
		}

		/// <summary>
		/// Creates a NOT NULL column, passing initialValue in the default-value slot of
		/// DdlHelper.CreateColumn.
		/// </summary>
		protected void CreateNotNullColumn(string table, string column, string type, string initialValue) {
			DdlHelper.CreateColumn(CurrentSessionManager, table, column, type, true, initialValue);
		}

		protected void DropColumnDefaultValue(string table, string column) {
			DdlHelper.DropColumnDefaultValue(CurrentSessionManager, table, column);
		}

		protected void DropConstraints(string table, string column) {
			DropConstraints(CurrentSessionManager, table, column);
		}

		/// <summary>
		/// Rejects a null table or column before delegating to DdlHelper.
		/// </summary>
		protected void DropConstraints(ISessionManager sm, string table, string column) {
			if (table == null) {
				throw new ArgumentNullException(nameof(table));
			}
			if (column == null) {
				throw new ArgumentNullException(nameof(column));
			}

			DdlHelper.DropConstraints(sm, table, column);
		}

		protected void DropConstraint(string table, string constraintName) {
			DropConstraint(CurrentSessionManager, table, constraintName);
		}

		/// <summary>
		/// A null table or constraint name throws ArgumentNullException before any DDL runs.
		/// </summary>
		protected void DropConstraint(ISessionManager sm, string table, string constraintName) {
			if (table == null) {
				throw new ArgumentNullException(nameof(table));
			}
			if (constraintName == null) {
				throw new ArgumentNullException(nameof(constraintName));
			}
			DdlHelper.DropConstraint(sm, table, constraintName);
		}

		protected bool ObjectExists(string name) {
			return CurrentSessionManager.CallTransacted(session => MetaTablesHelper.ObjectExists(session, name));
		}

		protected bool PartitionFunctionExists(string name) {
			return CurrentSessionManager.CallTransacted(session => MetaTablesHelper.PartitionFunctionExists(session, name));
		}

		protected bool PartitionSchemeExists(string name) {
			return CurrentSessionManager.CallTransacted(session => MetaTablesHelper.PartitionSchemeExists(session, name));
		}

		protected bool IsColumnNullable(string table, string column) {
			return CurrentSessionManager.CallTransacted(session => MetaTablesHelper.IsColumnNullable(session, table, column));
		}

		protected void DropTable(string table) {
			DdlHelper.DropTable(CurrentSessionManager, table);
		}

		protected void DropTableIfExists(string table) {
			DropTableIfExists(CurrentSessionManager, table);
		}

		/// <summary>
		/// The existence check and the drop are separate calls on the same session manager. A
		/// missing table is only logged at debug level.
		/// </summary>
		protected void DropTableIfExists(ISessionManager sm, string table) {
			if (TableExists(sm, table)) {
				DdlHelper.DropTable(sm, table);
			} else {
				Log.Debug("Table " + table + " was not deleted as it does not exists.");
			}
		}

		protected void DropTableWithForeignKeys(string table) {
			DropTableWithForeignKeys(CurrentSessionManager, table);
		}

		/// <summary>
		/// Uses the same guard as DropTableIfExists, but the drop goes through
		/// DdlHelper.DropTableWithForeignKeys.
		/// </summary>
		protected void DropTableWithForeignKeys(ISessionManager sm, string table) {
			if (TableExists(sm, table)) {
				DdlHelper.DropTableWithForeignKeys(sm, table);
			} else {
				Log.Debug("Table " + table + " was not deleted as it does not exists.");
			}
		}

		protected void DropForeignKeysForTable(string table) {
			DdlHelper.DropForeignKeysForTable(CurrentSessionManager, table);
		}

		/// <summary>
		/// Works inside a session the caller already holds, so this is the form used from within
		/// CallTransacted. Both arguments are required.
		/// </summary>
		protected bool TableExists(ISession session, string table) {
			if (session == null) {
				throw new ArgumentNullException(nameof(session));
			}
			if (table == null) {
				throw new ArgumentNullException(nameof(table));
			}
			return MetaTablesHelper.TableExists(session, table);
		}

		protected void RenameTable(string currentName, string newName) {
			DdlHelper.RenameTable(CurrentSessionManager, currentName, newName);
		}

		protected void RenameColumn(string tableName, string currentColumnName, string newColumnName) {
			DdlHelper.RenameColumn(CurrentSessionManager, tableName, currentColumnName, newColumnName);
		}

		protected void DropIndex(string indexName, string tableName) {
			DdlHelper.DropIndex(CurrentSessionManager, indexName, tableName);
		}

		/// <summary>
		/// Drops the index only when one of that name is found on that table; otherwise nothing
		/// happens and nothing is logged.
		/// </summary>
		protected void DropIndexSafe(string indexName, string tableName) {
			if (IndexExistsForTable(indexName, tableName)) {
				DropIndex(indexName, tableName);
			}
		}

		/// <summary>
		/// The argument rules match AddOneColumnNotNullOtherNullCheckConstraint: the table and
		/// column list must be non-null, with at least one column and no null names.
		/// </summary>
		protected void DeleteDuplicates(string table, params string[] columnNames) {
			if (table == null) {
				throw new ArgumentNullException(nameof(table));
			}
			if (columnNames == null) {
				throw new ArgumentNullException(nameof(columnNames));
			}
			if (!columnNames.Any()) {
				throw new ArgumentOutOfRangeException(nameof(columnNames));
			}
			if (columnNames.Any(columnName => columnName == null)) {
				throw new ArgumentNullException(nameof(columnNames));
			}

			ddlHelper.DeleteDuplicates(CurrentSessionManager, table, columnNames);
		}

		/// <summary>
		/// Drops the column together with its constraints through
		/// DdlHelper.DropColumnWithConstraints, or logs at debug level when the column is missing.
		/// </summary>
		protected void DropColumn(string tableName, string columnName) {
			if (ColumnExists(tableName, columnName)) {
				DdlHelper.DropColumnWithConstraints(CurrentSessionManager, tableName, columnName);
			} else {
				Log.Debug("Column " + tableName + "." + columnName + " was not deleted as it does not exists.");
			}
		}

		protected void MovePrimaryKeyToColumn(string table, string column, bool clustered = false) {
			DdlHelper.MovePrimaryKeyToColumn(CurrentSessionManager, table, column, clustered);
		}


		protected IList<IndexInfo> GetIndexesIncludingColumn(string tableName, string columnName) {
			return CurrentSessionManager.CallTransacted(session => MetaTablesHelper.GetIndexesIncludingColumn(session, tableName, columnName));
		}

		/// <summary>
		/// The fill factor defaults to 80 when not given.
		/// </summary>
		protected void SetIndexFillFactor(string tableName, string indexName, int fillFactor = 80) {
			DdlHelper.SetIndexFillFactor(CurrentSessionManager, tableName, indexName, fillFactor);
		}

		protected IndexInfo GetIndexInfo(string indexName) {
			return CurrentSessionManager.CallTransacted(session => MetaTablesHelper.GetIndexInfo(session, indexName));
		}

		/// <summary>
		/// Without an explicit name, the constraint is named by GenerateForeignKeyConstraintName
		/// regardless of the columns; for example, tables Order and Customer give
		/// FK_Order_Customer.
		/// </summary>
		protected void AddForeignKeyConstraint(string tableName, string columnName, string parentTableName, string parentColumnName, 
			string constraintName = null) {
			if (constraintName == null) {
				constraintName = GenerateForeignKeyConstraintName(tableName, parentTableName);
			}
			DdlHelper.AddForeignKeyConstraint(CurrentSessionManager, tableName, columnName, parentTableName, parentColumnName, constraintName);
		}

		protected static string GenerateForeignKeyConstraintName(string tableName, string parentTableName) {
			return "FK_" + tableName + "_" + parentTableName;
		}

		/// <summary>
		/// Runs script only when every listed table has all of its listed columns. Otherwise it
		/// logs an error naming Code and returns without running it, so callers get no exception.
		/// Checking stops at the first table with a missing column.
		/// </summary>
		protected void ExecuteWithCheckingColumns(Dictionary<string, string[]> tableWithColumns, Action script) {
			if (tableWithColumns.Any(tc =>
									  !ColumnsExistAll(tc.Key, tc.Value))) {
				Log.Error("Executing script " + Code + " failed. Not all columns exist.");
				return;
			}
			script();
		}
	}
}
