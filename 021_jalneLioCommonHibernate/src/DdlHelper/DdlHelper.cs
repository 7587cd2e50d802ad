/*
 * Builds DDL statements as SQL text and runs them through an ISessionManager, one statement per
 * call, to create and alter tables, columns, sequences, keys, constraints and indexes. Names are
 * prepared before they go into a statement. PrepareName runs a name through
 * SqlQueryHelper.PrepareName, while PrepareTableNameForSql and PrepareColumnNameForSql ask the
 * injected SqlQueryHelper for the name's SQL form. The generic statements are built here and the
 * server-specific operations are abstract. Virtual members such as NonclusteredWord, the name
 * hooks and SetIndexFillFactor let a subclass change parts of the shared statements. Constraint
 * names generated here are held to MaxDbObjectNameLength characters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.Exceptions;
using jalneLio.Common.Hibernate.Helpers;
using NHibernate;
using NHibernate.Dialect;
using NHibernate.Transform;

namespace jalneLio.Common.Hibernate.DdlHelper
{
    public abstract class DdlHelper : IDdlHelper
    {
        /// <summary>
        /// Upper bound on object names. CreateConstraintName and ValidateNameLength throw
        /// InvalidOperationException above it, and the explicit IDdlHelper property further down
        /// exposes the same value.
        /// </summary>
        public const int MaxDbObjectNameLength = 63;

        /// <summary>
        /// Supplies the dialect-specific SQL forms of table and column names that the ForSql
        /// preparation hooks return.
        /// </summary>
        protected SqlQueryHelper sqlQueryHelper;

        protected DdlHelper(SqlQueryHelper sqlQueryHelper)
        {
            this.sqlQueryHelper = sqlQueryHelper;
        }

        /// <summary>
        /// Creates a table with a single column. For table Orders, column Id, type int, notNull
        /// true and default 0, the text is the dialect's CreateTableString, then the prepared
        /// Orders, then (Id int not null  default 0) with Id in its SQL form. A null or empty
        /// defaultValue adds no default clause, and type and defaultValue are inserted exactly as
        /// given.
        /// </summary>
        public void CreateTable(ISessionManager sessionManager, string table, string column, string type,
                                            bool notNull, string defaultValue = null)
        {
            if (sessionManager == null) throw new ArgumentNullException(nameof(sessionManager));
            if (table == null) throw new ArgumentNullException(nameof(table));
            if (column == null) throw new ArgumentNullException(nameof(column));
            if (type == null) throw new ArgumentNullException(nameof(type));

            // Each name goes through PrepareName first and is then converted by sqlQueryHelper
            // directly, so this method does not pass through the overridable ForSql hooks.
            PrepareNames(ref table, ref column);

            table = sqlQueryHelper.GetSqlTableName(table);
            column = sqlQueryHelper.GetSqlColumnName(column);

            var createCmd = sessionManager.Dialect.CreateTableString;
            var nullExpr = notNull ? " not null " : string.Empty;
            var defaultValueExpression = string.IsNullOrEmpty(defaultValue) ? string.Empty : " default " + defaultValue;
            string cmd = createCmd + " " + table + " (" + column + " " + type + nullExpr + defaultValueExpression + ")";
            sessionManager.ExecuteNativeUpdate(cmd);
        }

        /// <summary>
        /// Adds one column to an existing table by running the text from GetCreateColumnQuery.
        /// Unlike CreateTable, names are converted only by the ForSql hooks and not by PrepareName.
        /// </summary>
        public void CreateColumn(ISessionManager sessionManager, string table, string column, string type,
                                             bool notNull, string defaultValue = null)
        {
            if (sessionManager == null) throw new ArgumentNullException(nameof(sessionManager));
            if (table == null) throw new ArgumentNullException(nameof(table));
            if (column == null) throw new ArgumentNullException(nameof(column));
            if (type == null) throw new ArgumentNullException(nameof(type));

            var dialect = sessionManager.Dialect;
            var addColumnQuery = GetCreateColumnQuery(dialect, table, column, type, notNull, defaultValue);
            sessionManager.ExecuteNativeUpdate(addColumnQuery);
        }

        /// <summary>
        /// Builds alter table, the table, the dialect's AddColumnString, the column and the type,
        /// then the optional not null and default clauses. For example, table T, column C, type
        /// int, notNull true and default 0 give alter table T, AddColumnString, C int, not null,
        /// default 0, with the names in their SQL form.
        /// </summary>
        protected string GetCreateColumnQuery(Dialect dialect, string table, string column, string type, bool notNull, string defaultValue)
        {
            table = PrepareTableNameForSql(table);
            column = PrepareColumnNameForSql(column);

            var addCmd = dialect.AddColumnString;
            var cmd = "alter table " + table + " " + addCmd + " " + column + " " + type + " ";

            if (notNull)
            {
                cmd += " not null ";
            }

            if (!string.IsNullOrEmpty(defaultValue))
            {
                cmd += " default " + defaultValue;
            }

            return cmd;
        }

        /// <summary>
        /// Runs the abstract, server-specific SetColumnDefaultValue inside
        /// sessionManager.RunTransacted, using the session that RunTransacted hands in. Names are
        /// passed through unprepared.
        /// </summary>
        public virtual void ChangeColumnDefaultValue(ISessionManager sessionManager, string table, string column,
                                                 string defaultValue)
        {
            if (sessionManager == null) throw new ArgumentNullException(nameof(sessionManager));
            sessionManager.RunTransacted(
                    session =>
                        {
                            SetColumnDefaultValue(session, table, column, defaultValue);
                        });
        }

        /// <summary>
        /// Adds a not null column whose initialValue becomes its default. A null initialValue
        /// throws. An empty string passes that check but produces no default clause, because
        /// GetCreateColumnQuery skips empty defaults.
        /// </summary>
        public void CreateNotNullColumn(ISessionManager sessionManager, string table, string column, string type,
                                               string initialValue)
        {
            if (sessionManager == null) throw new ArgumentNullException(nameof(sessionManager));
            if (table == null) throw new ArgumentNullException(nameof(table));
            if (column == null) throw new ArgumentNullException(nameof(column));
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (initialValue == null) throw new ArgumentNullException(nameof(initialValue));

            CreateColumn(sessionManager, table, column, type, true, initialValue);
        }

        /// <summary>
        /// Creates a bigint sequence that starts at 1, steps by 1 and caches 10 values. The name
        /// goes through PrepareName only and is not passed to the ForSql hooks.
        /// </summary>
        public void CreateSequence(ISessionManager sessionManager, string sequenceName)
        {
            if (sessionManager == null) throw new ArgumentNullException(nameof(sessionManager));
            if (sequenceName == null) throw new ArgumentNullException(nameof(sequenceName));

            sequenceName = PrepareName(sequenceName);
            var cmd = "create sequence " + sequenceName + " as bigint start with 1 increment by 1 cache 10";
            sessionManager.ExecuteNativeUpdate(cmd);
        }

        /// <summary>
        /// The table gets its SQL form through the hook, while the constraint name only goes
        /// through PrepareName, the same way AddUniqueConstraint prepares the names it generates.
        /// </summary>
        public virtual void DropConstraint(ISessionManager sessionManager, string table, string constraintName)
        {
            if (sessionManager == null) throw new ArgumentNullException(nameof(sessionManager));

            table = PrepareTableNameForSql(table);
            constraintName = PrepareName(constraintName);
            var cmd = "alter table " + table + " drop constraint " + constraintName;
            sessionManager.ExecuteNativeUpdate(cmd);
        }

        /// <summary>
        /// The table name goes through PrepareName only, not PrepareTableNameForSql, unlike most
        /// statements here.
        /// </summary>
        public void DropTable(ISessionManager sessionManager, string table)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));

            table = PrepareName(table);
            var cmd = "drop table " + table;
            sessionManager.ExecuteNativeUpdate(cmd);

        }

        /// <summary>
        /// Adds a CHECK constraint whose body is inserted verbatim inside the parentheses. A null,
        /// empty or whitespace body throws ArgumentException, and both names go through PrepareName
        /// only.
        /// </summary>
        public virtual void AddCheckConstraint(ISessionManager sessionManager, string tableName, string constraintName, string constraintItself)
        {
            if (tableName == null) throw new ArgumentNullException(nameof(tableName));
            if (constraintName == null) throw new ArgumentNullException(nameof(constraintName));
            if (string.IsNullOrWhiteSpace(constraintItself))
            {
                throw new ArgumentException("Constraint can't be null or empty", nameof(constraintItself));
            }

            PrepareNames(ref tableName, ref constraintName);

            var cmd = $"ALTER TABLE {tableName} ADD CONSTRAINT {constraintName} CHECK ({constraintItself})";

            sessionManager.ExecuteNativeUpdate(cmd);
        }

        /// <summary>
        /// Adds a UNIQUE constraint named by CreateConstraintName with the prefix UNQ. It runs the
        /// ALTER TABLE inside CallTransacted and returns the true that the callback yields after
        /// ExecuteUpdate.
        /// </summary>
        public bool AddUniqueConstraint(ISessionManager sessionManager, string tableName, params string[] columnNames)
        {
            if (sessionManager == null) throw new ArgumentNullException(nameof(sessionManager));
            if (columnNames == null) throw new ArgumentNullException(nameof(columnNames));
            // An empty column list throws ArgumentOutOfRangeException, while a null list or any
            // null element throws ArgumentNullException.
            if (!columnNames.Any()) throw new ArgumentOutOfRangeException(nameof(columnNames));
            if (columnNames.Any(columnName => columnName == null)) throw new ArgumentNullException(nameof(columnNames));

            // ReSharper disable once UnusedVariable
            var dialect = sessionManager.Dialect;
            // The name is generated before the ForSql conversion, so it uses the table and column
            // names as the caller passed them.
            var constraintName = CreateConstraintName("UNQ", tableName, columnNames);

            constraintName = PrepareName(constraintName);

            tableName = PrepareTableNameForSql(tableName);
            columnNames = PrepareColumnNamesForSql(columnNames);

            return sessionManager.CallTransacted(session =>
                                                     {
                                                         // NonclusteredWord is empty here, which leaves
                                                         // UNIQUE followed by the column list; a subclass can
                                                         // insert a keyword between the two.
                                                         var cmd = $"ALTER TABLE {tableName} ADD CONSTRAINT {constraintName} UNIQUE {NonclusteredWord} ({columnNames.JoinWithComma()})";
                                                         session.CreateSQLQuery(cmd).ExecuteUpdate();
                                                         return true;
                                                     });

        }

        /// <summary>
        /// Adds a single-column foreign key. For table Lines, column OrderId, parent Orders, parent
        /// column Id and name FK_1, the text is ALTER TABLE Lines ADD CONSTRAINT FK_1 FOREIGN KEY
        /// (OrderId) REFERENCES Orders (Id), with table and column names in SQL form. A null
        /// constraintName leaves out the CONSTRAINT clause, so the server names the key.
        /// </summary>
        public virtual void AddForeignKeyConstraint(ISessionManager sessionManager, string tableName, string columnName,
                                            string parentTableName, string parentColumnName, string constraintName)
        {
            if (sessionManager == null) throw new ArgumentNullException(nameof(sessionManager));
            PrepareTableNamesForSql(ref tableName, ref parentTableName);
            PrepareColumnNamesForSql(ref columnName, ref parentColumnName);
            if (constraintName != null)
            {
                constraintName = PrepareName(constraintName);
            }

            var constraint = constraintName == null ? string.Empty : "CONSTRAINT " + constraintName + " ";

            var cmd = "ALTER TABLE " + tableName + " ADD "
                      + constraint + "FOREIGN KEY (" + columnName + ") REFERENCES " + parentTableName + " (" +
                      parentColumnName + ")";
            sessionManager.ExecuteNativeUpdate(cmd);
        }

        /// <summary>
        /// Composite form of the foreign key. Child and parent columns are each joined with
        /// JoinWithComma and pair up by position in the SQL, so both arrays need the same order.
        /// </summary>
        public virtual void AddForeignKeyConstraint(ISessionManager sessionManager, string tableName,
                                            string[] columnsNames, string parentTableName, string[] parentColumnsNames,
                                            string constraintName)
        {
            if (sessionManager == null) throw new ArgumentNullException(nameof(sessionManager));
            PrepareTableNamesForSql(ref tableName, ref parentTableName);
            columnsNames = PrepareColumnNamesForSql(columnsNames);
            parentColumnsNames = PrepareColumnNamesForSql(parentColumnsNames);

            if (constraintName != null)
            {
                constraintName = PrepareName(constraintName);
            }

            var constraint = constraintName == null ? string.Empty : "CONSTRAINT " + constraintName + " ";

            var cmd = "ALTER TABLE " + tableName + " ADD "
                      + constraint + "FOREIGN KEY (" + columnsNames.JoinWithComma()
                      + ") REFERENCES " + parentTableName + " (" + parentColumnsNames.JoinWithComma() + ")";
            sessionManager.ExecuteNativeUpdate(cmd);
        }

        public abstract void DropColumnWithConstraints(ISessionManager sessionManager, string table, string column);

        public abstract void DropConstraints(ISessionManager sessionManager, string table, string column);
        public abstract void DropTableWithForeignKeys(ISessionManager sessionManager, string table);
        public abstract void DropForeignKeysForTable(ISessionManager sessionManager, string table);
        public abstract void RenameColumn(ISessionManager sessionManager, string tableName,
                                                      string currentColumnName, string newColumnName);
        public abstract void RenameTable(ISessionManager sessionManager, string currentName, string newName);

        public virtual void AddPrimaryKey(ISessionManager sessionManager, string tableName, params string[] columnNames)
        {
            AddPrimaryKeyInternal(sessionManager, tableName, null, columnNames);
        }

        public virtual void AddPrimaryKeyWithName(ISessionManager sessionManager, string tableName, string constraintName,
                                          params string[] columnNames)
        {
            AddPrimaryKeyInternal(sessionManager, tableName, constraintName, columnNames);
        }

        /// <summary>
        /// Shared body of AddPrimaryKey and AddPrimaryKeyWithName. A null tableName, or a null or
        /// empty column list, throws ArgumentNullException. A null or empty constraintName leaves
        /// out the CONSTRAINT clause.
        /// </summary>
        protected virtual void AddPrimaryKeyInternal(ISessionManager sessionManager, string tableName,
                                             string constraintName, params string[] columnNames)
        {
            if (sessionManager == null) throw new ArgumentNullException(nameof(sessionManager));
            if (tableName == null) throw new ArgumentNullException(nameof(tableName));
            if (columnNames == null || !columnNames.Any()) throw new ArgumentNullException(nameof(columnNames));

            tableName = PrepareTableNameForSql(tableName);
            // Copies the array, so writing the prepared names back does not change the caller's
            // params array.
            columnNames = columnNames.ToArray();
            for (int i = 0; i < columnNames.Length; i++)
            {
                columnNames[i] = PrepareColumnNameForSql(columnNames[i]);
            }
            var constraintPart = string.Empty;
            if (!string.IsNullOrEmpty(constraintName))
            {
                // The constraint name is converted with the column-name hook rather than
                // PrepareName, so it takes the column-name SQL form.
                constraintName = PrepareColumnNameForSql(constraintName);
                constraintPart = $"CONSTRAINT {constraintName} ";
            }

            // For Orders with columns Id and Version and no name, this gives ADD PRIMARY KEY
            // followed by both prepared columns joined with JoinWithComma in parentheses, placed
            // after ALTER TABLE Orders.
            var pkAdditionCommandSqlFutureParts = $"ADD {constraintPart}PRIMARY KEY ({columnNames.JoinWithComma()})";
            var executeNativeUpdateCommand = "ALTER TABLE " + tableName + " " + pkAdditionCommandSqlFutureParts;
            sessionManager.ExecuteNativeUpdate(executeNativeUpdateCommand);
        }

        public abstract void MovePrimaryKeyToColumn(ISessionManager sessionManager, string table, string newPkColumn, bool clustered);
        public abstract void ChangeColumn(ISessionManager sessionManager, string table, string column, string type, bool notNull);
        public abstract void CreateIndex(
                ISessionManager sessionManager,
                string indexName,
                string tableName,
                bool clustered,
                bool unique,
                string[] columnNames,
                string[] includedColumns,
                string filter,
                int fillFactor);

        /// <summary>
        /// Rebuilds an index with ALTER INDEX ... ON ... REBUILD WITH(FILLFACTOR = n), which is SQL
        /// Server syntax. It is virtual so a subclass can replace the statement. fillFactor is
        /// inserted as given, with no range check here.
        /// </summary>
        public virtual void SetIndexFillFactor(ISessionManager sessionManager, string tableName, string indexName, int fillFactor)
        {
            tableName = PrepareTableNameForSql(tableName);
            indexName = PrepareName(indexName);
            sessionManager.ExecuteNativeUpdate(
                string.Format("ALTER INDEX {0} ON {1} REBUILD WITH(FILLFACTOR = {2});", indexName, tableName, fillFactor)
            );
        }

        public abstract void DropIndex(ISessionManager sessionManager, string indexName, string tableName);
        public abstract void RenameIndex(ISessionManager sessionManager, string tableName, string oldIndexName,
                                                     string newIndexName);
        public abstract void AddFunctionIfNeeded(ISessionManager sessionManager, string functionName, string function,
                                                 bool overrideIfExists);
        public abstract void AddProcedureIfNeeded(ISessionManager sessionManager, string procedureName, string procedure,
                                                  bool overrideIfExists);
        public abstract void DropDatabase(IDbConnection connection, string database, int timeoutSeconds);
        public abstract void KillSessions(IDbConnection connection, string database);
        public abstract void DeleteDuplicates(ISessionManager sessionManager, string table, string[] columnNames);

        /// <summary>
        /// Runs the subclass's RequestDefaultConstraints query, binding tableName and columnName
        /// after the ForSql conversion. A null columnName stays null and is bound as null. A null
        /// or whitespace tableName throws ArgumentNullException. AliasToBean fills each
        /// ColumnConstraint property from the result column with the same alias, so the query's
        /// aliases have to match those property names.
        /// </summary>
        public IList<ColumnConstraint> GetDefaultColumnConstraints(ISession session, string tableName, string columnName = null)
        {
            if (session == null) throw new ArgumentNullException(nameof(session));
            if (string.IsNullOrWhiteSpace(tableName)) throw new ArgumentNullException(nameof(tableName));

            tableName = PrepareTableNameForSql(tableName);
            if (columnName != null)
                columnName = PrepareColumnNameForSql(columnName);

            return session.CreateSQLQuery(RequestDefaultConstraints)
                .SetString("tableName", tableName)
                .SetString("columnName", columnName)
                .SetResultTransformer(Transformers.AliasToBean<ColumnConstraint>())
                .List<ColumnConstraint>();
        }

        /// <summary>
        /// SQL text for the default-constraint lookup. It has to declare the :tableName and
        /// :columnName parameters that GetDefaultColumnConstraints sets.
        /// </summary>
        protected abstract string RequestDefaultConstraints { get; }

        public abstract void SetColumnDefaultValue(ISession session, string tableName,
                                                              string column, string defaultValue);

        /// <summary>
        /// Keyword that AddUniqueConstraint places between UNIQUE and the column list; it is empty
        /// here.
        /// </summary>
        protected virtual string NonclusteredWord => string.Empty;

        /// <summary>
        /// Builds prefix_table_ followed by the columns joined with underscores, counting each
        /// column plus one separator. For UNQ, Orders, CustomerId and Code, that is UNQ_Orders_
        /// (11) + 11 + 5 = 27, which is within 63, so the result is UNQ_Orders_CustomerId_Code.
        /// </summary>
        protected static string CreateConstraintName(string prefix, string tableName, params string[] columnNames)
        {
            var shortName = prefix + "_" + tableName + "_";
            if (shortName.Length + columnNames.Sum(x => x.Length + 1) > MaxDbObjectNameLength)
            {
                // When the name is too long, the first two columns plus _Many are kept if they
                // fit, and otherwise only Many is added. A 20-character table with three
                // 20-character columns gives 25 + 63 > 63, then 25 + 42 + 4 = 71 > 63, so the
                // result is UNQ_ plus the table plus _Many.
                if (shortName.Length + columnNames.Take(2).Sum(x => x.Length + 1) + "Many".Length > MaxDbObjectNameLength)
                {
                    shortName += "Many";
                }
                else
                {
                    shortName += string.Join("_", columnNames.Take(2)) + "_Many";
                }
            }
            else
            {
                shortName += string.Join("_", columnNames);
            }

            // Only the Many branch can pass the limit here, when prefix and table alone are too
            // long, and it throws InvalidOperationException rather than returning an over-long
            // name.
            if (shortName.Length > MaxDbObjectNameLength)
            {
                throw new InvalidOperationException($"Constraint name '{shortName}' exceeds {MaxDbObjectNameLength} limit.");
            }

            return shortName;
        }

        /// <summary>
        /// Explicit interface implementation that exposes the constant through IDdlHelper.
        /// </summary>
        int IDdlHelper.MaxDbObjectNameLength => MaxDbObjectNameLength;

        /// <summary>
        /// Removes a default by passing null through ChangeColumnDefaultValue, so this relies on
        /// the subclass's SetColumnDefaultValue treating null as removal.
        /// </summary>
        public virtual void DropColumnDefaultValue(ISessionManager sessionManager, string table, string column)
        {
            ChangeColumnDefaultValue(sessionManager, table, column, null);
        }

        public abstract void ResetIndentCounter<T>(ISessionManager sessionManager, string tableName, string columnName) where T : struct;

        /// <summary>
        /// Major.minor version of the database server; 0 where the vendor does not tell it.
        /// </summary>
        public virtual decimal GetServerVersion(ISessionManager sessionManager)
        {
            return 0.0M;
        }

        /// <summary>
        /// Throws InvalidOperationException for names longer than MaxDbObjectNameLength; a null
        /// name passes.
        /// </summary>
        protected static void ValidateNameLength(string name)
        {
            if (name != null && name.Length > MaxDbObjectNameLength)
            {
                throw new InvalidOperationException($"Name '{name}' exceeds {MaxDbObjectNameLength} limit.");
            }
        }

        protected static string PrepareName(string name)
        {
            return SqlQueryHelper.PrepareName(name);
        }

        /// <summary>
        /// The ref overloads write the prepared names back into the caller's variables.
        /// </summary>
        protected static void PrepareNames(ref string name1, ref string name2)
        {
            name1 = PrepareName(name1);
            name2 = PrepareName(name2);
        }

        protected static void PrepareNames(ref string name1, ref string name2, ref string name3)
        {
            name1 = PrepareName(name1);
            name2 = PrepareName(name2);
            name3 = PrepareName(name3);
        }

        /// <summary>
        /// Returns a new array and leaves the input array unchanged.
        /// </summary>
        protected static string[] PrepareNames(params string[] names)
        {
            return names.Select(PrepareName).ToArray();
        }

        /// <summary>
        /// Virtual hook that most statements here use for table names; CreateTable and
        /// AddCheckConstraint do not go through it.
        /// </summary>
        protected virtual string PrepareTableNameForSql(string tableName)
        {
            return sqlQueryHelper.GetSqlTableName(tableName);
        }

        protected void PrepareTableNamesForSql(ref string tableName1, ref string tableName2)
        {
            tableName1 = PrepareTableNameForSql(tableName1);
            tableName2 = PrepareTableNameForSql(tableName2);
        }

        /// <summary>
        /// Virtual hook for column names, and also for the primary key constraint name in
        /// AddPrimaryKeyInternal.
        /// </summary>
        protected virtual string PrepareColumnNameForSql(string columnName)
        {
            return sqlQueryHelper.GetSqlColumnName(columnName);
        }

        protected void PrepareColumnNamesForSql(ref string columnName1, ref string columnName2)
        {
            columnName1 = PrepareColumnNameForSql(columnName1);
            columnName2 = PrepareColumnNameForSql(columnName2);
        }

        protected string[] PrepareColumnNamesForSql(params string[] names)
        {
            return names.Select(PrepareColumnNameForSql).ToArray();
        }
    }
}
