using NHibernate;
using jalneLio.Common.Domain;
using jalneLio.Common.Hibernate;
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;

namespace daldeZa.SQLite
{
    /// <summary>
    /// Вспомогательный класс для проверки метаданных базы данных
    /// </summary>
    internal class SqliteMetaTablesHelper : IMetaTablesHelper
    {
        /// <summary>
        /// Returns true only when sqlite_master holds exactly one row of type table with the
        /// unquoted name. A view or index with that name does not count, because of the type
        /// filter.
        /// </summary>
        public bool TableExists(ISession session, string table)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));

            if (table == null)
                throw new ArgumentNullException(nameof(table));
            
            // UnQuote removes the dialect's identifier quoting, so a quoted name can match the
            // bare text stored in sqlite_master.
            table = HibernateUtil.GetDialect(session).UnQuote(table);

            return session.CreateSQLQuery("select count(name) from sqlite_master where type = 'table' and name = :tableName")
                .SetString("tableName", table)
                .UniqueResult<long>() == 1;
        }

        public bool ColumnExists(ISession session, string table, string column)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            if (table == null)
                throw new ArgumentNullException(nameof(table));
            if (column == null)
                throw new ArgumentNullException(nameof(column));

            var dialect = HibernateUtil.GetDialect(session);
            table = dialect.UnQuote(table);
            column = dialect.UnQuote(column);
            
            return session.CreateSQLQuery("SELECT count(*) FROM pragma_table_info(:tableName) WHERE name = :columnName limit 1;")
                .SetString("tableName", table)
                .SetString("columnName", column)
                .UniqueResult<long>() > 0;
        }

        /// <summary>
        /// Same lookup as TableExists but for rows of type view, and any positive count gives true.
        /// </summary>
        public bool ViewExists(ISession session, string viewName)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            if (viewName == null)
                throw new ArgumentNullException(nameof(viewName));

            viewName = HibernateUtil.GetDialect(session).UnQuote(viewName);

            return session.CreateSQLQuery("select count(*) from sqlite_master where type = 'view' and name = :viewName limit 1;")
                .SetString("viewName", viewName)
                .UniqueResult<long>() > 0;
        }

        public bool IndexExists(ISession session, string indexName)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            if (indexName == null)
                throw new ArgumentNullException(nameof(indexName));

            // Unlike most other lookups, the index name is bound without UnQuote, so it must match
            // the name as stored in sqlite_master.
            return session.CreateSQLQuery("select count(*) from sqlite_master where type = 'index' and name = :indexName limit 1;")
                .SetString("indexName", indexName)
                .UniqueResult<long>() > 0;
        }

        /// <summary>
        /// The index must belong to the given table through the tbl_name column. Only the table
        /// name goes through UnQuote; the index name is bound as given.
        /// </summary>
        public bool IndexExistsForTable(ISession session, string indexName, string tableName)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            if (indexName == null)
                throw new ArgumentNullException(nameof(indexName));

            tableName = HibernateUtil.GetDialect(session).UnQuote(tableName);

            return session.CreateSQLQuery("select count(*) from sqlite_master where type = 'index' and name = :indexName and tbl_name = :tableName limit 1;")
                .SetString("indexName", indexName)
                .SetString("tableName", tableName)
                .UniqueResult<long>() > 0;
        }

        /// <summary>
        /// SQLite is not queried for this; every call throws NotSupportedException.
        /// </summary>
        public bool ClusteredIndexExistsForTable(ISession session, string tableName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Candidate CREATE TABLE texts come from the shared LIKE prefilter. Each text is then
        /// tested with ContainsSequence for the tokens CONSTRAINT, the name and CHECK.
        /// </summary>
        public bool CheckConstraintExists(ISession session, string constraintName)
        {
            return GetTableDefinitionsByConstraintName(session, constraintName)
                .Any(x => x.ContainsSequence("CONSTRAINT", constraintName, "CHECK"));
        }

        /// <summary>
        /// Every call throws NotSupportedException; UniqueConstraintExistsStrict is the form that
        /// is answered.
        /// </summary>
        public bool UniqueConstraintExistsAtLeast(ISession session, string tableName, params string[] columnNames)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Both sides are lowercased and compared as sets in both directions. For example, ("A",
        /// "b") matches a unique index on (b, a) but not one on (a, b, c). Every grouped index has
        /// at least one column, so an empty column list never matches.
        /// </summary>
        public bool UniqueConstraintExistsStrict(ISession session, string tableName, params string[] columnNames)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));

            // SQLite keeps UNIQUE constraints as unique indexes; one counts when its columns are exactly the given ones.
            columnNames = columnNames.Select(c => c.ToLowerInvariant()).ToArray();
            return session.CreateSQLQuery("SELECT il.name, ii.name FROM pragma_index_list(:tableName) il JOIN pragma_index_info(il.name) ii WHERE il.\"unique\" = 1")
                .SetString("tableName", HibernateUtil.GetDialect(session).UnQuote(tableName))
                .List<object[]>()
                .GroupBy(row => (string)row[0], row => ((string)row[1]).ToLowerInvariant())
                .Any(index => index.All(column => columnNames.Contains(column)) && columnNames.All(column => index.Contains(column)));
        }

        /// <summary>
        /// Определить наличие в БД ограничения первичной или внешней ссылки (<see cref="jalneLio.Common.KeyConstraintType"/>) по его имени.
        /// </summary>
        /// <param name="session">Открытая NHibernate-сессия</param>
        /// <param name="constraintName">Имя ограничения.</param>
        /// <returns>
        /// true: Ограничение первичной или внешней ссылки с указанным именем существует.<br/>
        /// false: Ограничение первичной или внешней ссылки с указанным именем не существует.
        /// </returns>
        public bool KeyConstraintExists(ISession session, string constraintName)
        {
            // Accepts either a PRIMARY KEY or a FOREIGN KEY definition named constraintName in any
            // candidate table text.
            return GetTableDefinitionsByConstraintName(session, constraintName)
                .Any(x => x.ContainsSequence("CONSTRAINT", constraintName, "PRIMARY", "KEY")
                    || x.ContainsSequence("CONSTRAINT", constraintName, "FOREIGN", "KEY"));
        }

        /// <summary>
        /// A narrower form of KeyConstraintExists that accepts only the sequence CONSTRAINT, name,
        /// FOREIGN KEY.
        /// </summary>
        public bool ForeignKeyConstraintExists(ISession session, string constraintName)
        {
            return GetTableDefinitionsByConstraintName(session, constraintName)
                .Any(x => x.ContainsSequence("CONSTRAINT", constraintName, "FOREIGN", "KEY"));
        }

        /// <summary>
        /// Accepts any named table constraint, whatever kind follows the name.
        /// </summary>
        public bool TableConstraintExists(ISession session, string constraintName)
        {
            return GetTableDefinitionsByConstraintName(session, constraintName)
                .Any(x => x.ContainsSequence("CONSTRAINT", constraintName));
        }

        /// <summary>
        /// Shared by the four constraint checks, so their null-argument rules are enforced here.
        /// </summary>
        private static IList<string> GetTableDefinitionsByConstraintName(ISession session, string constraintName)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));

            if (constraintName == null)
                throw new ArgumentNullException(nameof(constraintName));
            
            // The name is wrapped in % wildcards, so this is only a coarse substring filter over
            // CREATE TABLE texts. SQLite's LIKE ignores ASCII case, and any % or _ inside the name
            // also acts as a wildcard. The callers do the exact token match afterwards.
            return session
                .CreateSQLQuery("select sql from sqlite_master where type = 'table' and sql like '%' || :constraintName || '%';")
                .SetString("constraintName", constraintName)
                .List<string>();
        }

        public bool SequenceExists(ISession session, string sequenceName)
        {
            // sqlite doen't support sequences
            return false;
        }

        /// <summary>
        /// Возвращает имена внешних ключей для заданной таблицы и столбца
        /// </summary>
        /// <param name="session">Открытая NHibernate-сессия.</param>
        /// <param name="tableName">Имя таблицы заданного столбца.</param>
        /// <param name="columnName">Имя столбца, для которого возвращаются внешние ключи.</param>
        /// <returns>Список имен внешних ключей для столбца заданной таблицы.</returns>
        public ICollection<string> GetForeignKeyConstraintNames(ISession session, string tableName, string columnName)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            if (tableName == null)
                throw new ArgumentNullException(nameof(tableName));
            if (columnName == null)
                throw new ArgumentNullException(nameof(columnName));

            // Only the table name is unquoted. The column name reaches the parser as given and
            // must match its text in the CREATE statement.
            tableName = HibernateUtil.GetDialect(session).UnQuote(tableName);

            // The sql column of sqlite_master keeps the CREATE TABLE text. UniqueResult expects at
            // most one such row for the table.
            var tableSql = session
                .CreateSQLQuery(@"SELECT sql from sqlite_master where type = 'table' and tbl_name = :tableName")
                .SetString("tableName", tableName)
                .UniqueResult<string>();

            var result = new List<string>(capacity: 0);
            // A missing table gives null text here, and the method returns an empty list.
            if (string.IsNullOrEmpty(tableSql))
                return result;
            // The parser looks for the text between 'CONSTRAINT ' and FOREIGN KEY ( column )
            // REFERENCES for this column. A null or empty result means no named foreign key was
            // found.
            var constraintName = tableSql.GetForeignKeyConstraintName(columnName);
            if (string.IsNullOrEmpty(constraintName))
                return result;
            constraintName = constraintName.Trim();
            // Splitting on spaces tests whether the trimmed result is a single word.
            var constraintParts = constraintName.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            // A single word such as fk_Parent yields a one-item list. A result that spans several
            // words yields an empty list.
            if (constraintParts.Length > 1)
                return result; // В Sqlite могут быть имена внешних ключей не только типа "fk_" но и типа "Foreign_Key_Name1832757" по которым невозможно реализовать прямую зависимость (для последующего каскадного удаления)

            return new List<string> { constraintName };
        }

        public IList<ForeignKeyInfo> GetForeignKeys(ISession session)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Возвращает имя первичного ключа таблицы.
        /// </summary>
        /// <param name="session">Открытая NHibernate-сессия.</param>
        /// <param name="tableName">Имя таблицы.</param>
        /// <returns>Имя первичного ключа таблицы.</returns>
        public string GetPrimaryKeyConstraintName(ISession session, string tableName)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            if (tableName == null)
                throw new ArgumentNullException(nameof(tableName));

            tableName = HibernateUtil.GetDialect(session).UnQuote(tableName);

            return session
                .CreateSQLQuery("SELECT Name from pragma_table_info(:tableName) where Pk = 1;")
                .SetString("tableName", tableName)
                .UniqueResult<string>();
        }

        /// <summary>
        /// Matches an object of any kind in sqlite_master, such as a table, index, view or trigger,
        /// by its unquoted name. Only name is checked for null here.
        /// </summary>
        public bool ObjectExists(ISession session, string name)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            name = HibernateUtil.GetDialect(session).UnQuote(name);

            return session.CreateSQLQuery("SELECT 1 FROM sqlite_master WHERE name = :name")
                .SetString("name", name)
                .UniqueResult<long>() > 0;
        }

        public bool PartitionFunctionExists(ISession session, string name)
        {
            // sqlite doesn't support partitioning
            return false;
        }

        public bool PartitionSchemeExists(ISession session, string name)
        {
            // sqlite doesn't support partitioning
            return false;
        }

        /// <summary>
        /// Возвращает информацию об индексах заданной таблицы, включающих заданный столбец (как ключевой столбец).
        /// </summary>
        /// <param name="session">Открытая NHibernate-сессия.</param>
        /// <param name="tableName">Имя таблицы.</param>
        /// <param name="columnName">Имя столбца для включения в информацию об индексе.</param>
        /// <returns>Информация об индексах, включающих заданный столбец.</returns>
        public IList<IndexInfo> GetIndexesIncludingColumn(ISession session, string tableName, string columnName)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            if (tableName == null)
                throw new ArgumentNullException(nameof(tableName));
            if (columnName == null)
                throw new ArgumentNullException(nameof(columnName));

            var dialect = HibernateUtil.GetDialect(session);
            tableName = dialect.UnQuote(tableName);
            columnName = dialect.UnQuote(columnName);

            var query = @"SELECT DISTINCT il.name AS name, il.[unique] AS IsUnique
FROM sqlite_master AS m,
    pragma_index_list(m.name) AS il,
    pragma_index_info(il.name) AS ii
WHERE m.type='table' and m.name = :tableName and ii.name = :columnName;";

            // When no index holds the column, the result is an empty list.
            return session.CreateSQLQuery(query)
                .SetString("tableName", tableName)
                .SetString("columnName", columnName)
                .List()
                .Cast<object[]>()
                .Select(x =>
                {
                    // The unique flag, an integer 0 or 1, becomes a bool through
                    // Convert.ToBoolean. That bool is passed for both boolean arguments of
                    // IndexInfo, and the last argument is null.
                    return new IndexInfo(x[0].ToString(), Convert.ToBoolean(x[1]), Convert.ToBoolean(x[1]), null);
                })
                .ToList();
        }

        public IndexInfo GetIndexInfo(ISession session, string indexName)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            if (indexName == null)
                throw new ArgumentNullException(nameof(indexName));

            // The index list of the table that owns indexName is filtered down to that index.
            var query = @"SELECT idx.name AS name, idx.[unique] AS IsUnique
FROM sqlite_master as m, pragma_index_list(m.tbl_name) AS idx
WHERE m.type = 'index' and m.name = :indexName and idx.name = m.name ;";

            // The index name is bound without UnQuote. UniqueResult gives one row as an object
            // array, or null for an unknown index, and null leads to the InvalidOperationException
            // below.
            var result = session.CreateSQLQuery(query)
                .SetString("indexName", indexName)
                .UniqueResult() as object[];

            if (result == null)
                throw new InvalidOperationException($"Index {indexName} not found.");
            // As in GetIndexesIncludingColumn, the unique flag fills both boolean arguments.
            return new IndexInfo(result[0].ToString(), Convert.ToBoolean(result[1]), Convert.ToBoolean(result[1]), null);
        }

        /// <summary>
        /// Возвращает тип данных столбца.
        /// </summary>
        /// <param name="session">Открытая NHibernate-сессия.</param>
        /// <param name="tableName">Имя таблицы.</param>
        /// <param name="columnName">Имя столбца.</param>
        /// <returns>Тип данных столбца.</returns>
        public string GetColumnType(ISession session, string tableName, string columnName)
        {
            var dialect = HibernateUtil.GetDialect(session);
            tableName = dialect.UnQuote(tableName);
            columnName = dialect.UnQuote(columnName);

            return session
                .CreateSQLQuery("SELECT type FROM pragma_table_info(:tableName) WHERE name = :columnName")
                .SetString("tableName", tableName)
                .SetString("columnName", columnName)
                .UniqueResult<string>();
        }

        public bool IsColumnNullable(ISession session, string table, string column)
        {
            // Both the table and the column are unquoted before binding. A missing column
            // gives no row.
            table = HibernateUtil.GetDialect(session).UnQuote(table);
            column = HibernateUtil.GetDialect(session).UnQuote(column);

            // notnull is 1 for NOT NULL columns and 0 otherwise, so the result is true exactly
            // when the column allows NULL.
            return session
                .CreateSQLQuery("SELECT [notnull] FROM pragma_table_info(:table) WHERE name = :column")
                .SetString("table", table)
                .SetString("column", column)
                .UniqueResult<long>() == 0;
        }

        /// <summary>
        /// Возвращает значение по умолчанию для столбца.
        /// </summary>
        /// <param name="session">Открытая NHibernate-сессия.</param>
        /// <param name="table">Имя таблицы.</param>
        /// <param name="column">Имя столбца.</param>
        /// <returns>Значение по умолчанию для столбца.</returns>
        public string GetColumnDefaultValue(ISession session, string table, string column)
        {
            var dialect = HibernateUtil.GetDialect(session);
            table = dialect.UnQuote(table);
            column = dialect.UnQuote(column);

            // Rows whose dflt_value is null are filtered out. A column without a default therefore
            // gives null, the same as a missing column.
            return session
                .CreateSQLQuery("select dflt_value from pragma_table_info(:table) where name = :column and dflt_value is not null;")
                .SetString("table", table)
                .SetString("column", column)
                .UniqueResult<string>();
        }

        public string GetServerName(ISession session)
        {
            return session.CreateSQLQuery("select name || ' ' || file from pragma_database_list limit 1;").UniqueResult<string>();
        }
    }
}
