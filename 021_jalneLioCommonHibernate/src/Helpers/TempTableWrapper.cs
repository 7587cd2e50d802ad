/*
 * Wraps a temporary table with a single id primary key column that holds values of T, for SQL run
 * on the same NHibernate session. The table is created lazily, the first time TableName is read or
 * rows are added, and the initialized flag makes creation happen once. Values are inserted as
 * literals in multi-row INSERT statements of up to InsertBatchSize rows. Dispose drops the table
 * only if it was created and the session is still open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Dialect;
using NHibernate.SqlTypes;

namespace jalneLio.Common.Hibernate.Helpers
{
    public class TempTableWrapper<T> : IDisposable
    {
        protected const int InsertBatchSize = 1000;

        protected const string RowsInsertTemplate = "INSERT INTO {0}({1}) VALUES {2};";

        protected const string IdColumn = "id";

        protected readonly ISession Session;

        protected readonly Dialect Dialect;

        /// <summary>
        /// Maps each supported type (Guid, byte, short, int, long) to two things: the format that
        /// turns a value into its SQL literal, with Guids quoted and integers bare, and the
        /// dialect's cast type name used for the id column.
        /// </summary>
        protected readonly IReadOnlyDictionary<Type, (string sqlValuePrefixTemplate, string columnTypeDeclaration)> typeDependantTemplates;

        protected readonly Domain.DbTypes DbType;

        private readonly string tableName;

        private bool initialized;

        public TempTableWrapper(ISession session, string tablePrefix)
        {
            Session = session;
            Dialect = HibernateUtil.GetDialect(session);
            DbType = HibernateUtil.GetSqlQueryHelper().DbType;

            typeDependantTemplates = new Dictionary<Type, (string, string)>
                                         {
                                             { typeof(Guid), ("'{0}'", Dialect.GetCastTypeName(SqlTypeFactory.Guid)) },
                                             { typeof(byte), ("{0}", Dialect.GetCastTypeName(SqlTypeFactory.Byte)) },
                                             { typeof(short), ("{0}", Dialect.GetCastTypeName(SqlTypeFactory.Int16)) },
                                             { typeof(int), ("{0}", Dialect.GetCastTypeName(SqlTypeFactory.Int32)) },
                                             { typeof(long), ("{0}", Dialect.GetCastTypeName(SqlTypeFactory.Int64)) }
                                         };

            // The prefix [Orders] becomes Orders_tmp_ followed by the new Guid's 32 hex digits,
            // and the dialect then turns that into its temporary table name. The Guid keeps
            // separate wrappers from sharing a name.
            tableName = Dialect.GenerateTemporaryTableName
                (string.Format("{0}_tmp_{1:N}",
                               tablePrefix.Replace("[", string.Empty).Replace("]", string.Empty),
                               Guid.NewGuid()));
        }

        public TempTableWrapper(ISession session, string tablePrefix, ISet<T> values)
                : this(session, tablePrefix)
        {
            AddRows(values);
        }

        /// <summary>
        /// Reading the name creates the table if needed, so the table exists before any SQL built
        /// from the name runs.
        /// </summary>
        public string TableName
        {
            get
            {
                CreateTableIfNotExists();

                return tableName;
            }
        }

        protected virtual string GetCreateTableQuery(string tableNameForCreate)
        {
            // For a T without an entry in typeDependantTemplates, the indexer throws
            // KeyNotFoundException. That happens when TableName is read before AddRows has
            // rejected the type.
            return $"{Dialect.CreateTemporaryTableString} {tableNameForCreate} (id {typeDependantTemplates[typeof(T)].columnTypeDeclaration} NOT NULL PRIMARY KEY)";
        }

        public virtual void AddRows(ISet<T> rows)
        {
            // An unsupported T is rejected before the table is created. An empty set still creates
            // the table but runs no INSERT.
            if (!typeDependantTemplates.ContainsKey(typeof(T)))
            {
                throw new NotSupportedException($"Type {typeof(T)} is not supported.");
            }

            CreateTableIfNotExists();

            if (rows.Count == 0) return;

            var contIterator = 0;
            while (true)
            {
                // 2500 rows give batches of 1000, 1000 and 500, after which the fourth Skip
                // returns nothing and the loop ends. Each pass enumerates the set again from its
                // start.
                var insertRows = rows.Skip(InsertBatchSize * contIterator).Take(InsertBatchSize).ToList();
                if (!insertRows.Any()) break;

                // For an int of 42 this produces (42), while a Guid value is wrapped in single
                // quotes inside the parentheses.
                var strSql = insertRows.Select(row => $"({string.Format(typeDependantTemplates[typeof(T)].sqlValuePrefixTemplate, row)})").JoinWithComma();
                var query =
                        string.Format(RowsInsertTemplate, TableName, IdColumn, strSql);

                Session.CreateSQLQuery(query).ExecuteUpdate();

                contIterator++;
            }
        }

        protected void CreateTableIfNotExists()
        {
            if (initialized) return;

            var createTemporaryTableString = GetCreateTableQuery(tableName);
            Session.CreateSQLQuery(createTemporaryTableString).ExecuteUpdate();

            initialized = true;
        }

        public void Dispose()
        {
            if (!initialized) return;
            // If the session is already closed, no DROP is attempted.
            if (!Session.IsOpen) return;

            var dropTableSql = $"DROP TABLE {tableName}";
            Session.CreateSQLQuery(dropTableSql).ExecuteUpdate();
        }
    }
}
