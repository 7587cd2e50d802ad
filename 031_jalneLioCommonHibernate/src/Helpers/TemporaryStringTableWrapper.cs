/*
 * Inserts a set of strings into a temporary table with a single string id column, creating the
 * table first if needed. AddRows sends the rows in batches. The create statement picks varchar on
 * PostgreSQL and nvarchar otherwise, adding the database's collation on SQL Server.
 */
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Domain;
using NHibernate;

namespace jalneLio.Common.Hibernate.Helpers
{
    public class TemporaryStringTableWrapper : TempTableWrapper<string>
    {
        /// <summary>
        /// Static, so the collation is looked up once per process and reused by every wrapper.
        /// </summary>
        private static string collation;

        public TemporaryStringTableWrapper(ISession session, string tablePrefix) : base(session, tablePrefix)
        {
        }

        public TemporaryStringTableWrapper(ISession session, string tablePrefix, ISet<string> values) : base(session, tablePrefix, values)
        {
        }

        /// <summary>
        /// The table is created before the empty check, so an empty set still leaves the table in
        /// place. Each batch of up to InsertBatchSize rows is one INSERT whose parameters restart
        /// at val_0, so every batch binds val_0, val_1 and so on again.
        /// </summary>
        public override void AddRows(ISet<string> rows)
        {
            CreateTableIfNotExists();

            if(rows.Count == 0) return;

            int i = 0;
            while(true)
            {
                IList<string> batch = rows.Skip(InsertBatchSize * i).Take(InsertBatchSize).ToList();
                if(batch.Count == 0) break;
                var valuesBlockString = batch.Select((row, i2) => $"(:val_{i2})").JoinWithComma();
                string insertSql = string.Format(RowsInsertTemplate, TableName, IdColumn, valuesBlockString);
                ISQLQuery query = Session.CreateSQLQuery(insertSql);
                int valueCounter = 0;
                foreach(string value in batch)
                {
                    query.SetString($"val_{valueCounter++}", value);
                }
                query.ExecuteUpdate();
                i++;
            }
        }

        protected override string GetCreateTableQuery(string tableNameForCreate)
        {
            GetCollation();
            var unicodeSign = DbType == DbTypes.PostgreSql ? "" : "n";
            return $"{Dialect.CreateTemporaryTableString} {tableNameForCreate} (id {unicodeSign}varchar(255){collation} NOT NULL PRIMARY KEY)";
        }

        private void GetCollation()
        {
            if(collation != null) return;

            if(DbType != DbTypes.MsSql)
            {
                collation = string.Empty;
                return;
            }

            // Temp tables otherwise take tempdb's default collation; using the database's
            // collation keeps comparisons with regular table columns on a single collation.
            const string collationQuery = @"SELECT CAST(DATABASEPROPERTYEX(DB_NAME(), 'Collation') AS nvarchar(256)) AS DbCollation;";
            string dbCollation = Session.CreateSQLQuery(collationQuery).UniqueResult<string>();
            collation = $"COLLATE {dbCollation}";
        }
    }
}
