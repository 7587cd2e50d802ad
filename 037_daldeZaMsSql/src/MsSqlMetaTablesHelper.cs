/*
 * Answers schema questions about an MS SQL database on the caller's NHibernate session. It checks
 * whether tables, columns, views, indexes, constraints, sequences and partition objects exist, and
 * it reads names, types, nullability and defaults, each with one parameterized query. Most
 * existence checks read a count(*) or a SELECT 1 and compare it with zero, while lookups map rows
 * onto small classes with AliasToBean. Some methods pass names through the dialect's UnQuote and
 * others send them as given, so a quoted name matches only where UnQuote is applied. The class
 * keeps no state between calls.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Transform;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.Helpers;

namespace daldeZa.MsSql
{
    internal class MsSqlMetaTablesHelper : IMetaTablesHelper
    {
        /// <summary>
        /// Tries a user table first, resolving the dialect-quoted name with OBJECT_ID and type 'U'.
        /// Only if that fails does it look in tempdb by prefixing the name, so "#tmp" is checked as
        /// "tempdb..#tmp" and temporary tables count as existing.
        /// </summary>
        public bool TableExists(ISession session, string table)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            return ((session.CreateSQLQuery("SELECT CASE WHEN OBJECT_ID(:tableName,'U') IS NULL THEN 0 ELSE 1 END").SetString("tableName", session.GetDialect().QuoteForTableName(table))).UniqueResult<int>() > 0 ||
                    session.CreateSQLQuery("SELECT CASE WHEN OBJECT_ID(:tableName) IS NULL THEN 0 ELSE 1 END").SetString("tableName", "tempdb.." + table).UniqueResult<int>() > 0);
        }

        /// <summary>
        /// Matches on table name alone with no schema, so a column in a same-named table in any
        /// schema counts.
        /// </summary>
        public bool ColumnExists(ISession session, string table, string column)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            return session.CreateSQLQuery("SELECT count(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = :tableName AND COLUMN_NAME = :columnName")
                .SetString("tableName", session.GetDialect().UnQuote(table)).SetString("columnName", session.GetDialect().UnQuote(column)).UniqueResult<int>() > 0;
        }

        /// <summary>
        /// The view name is compared exactly as given, without unquoting.
        /// </summary>
        public bool ViewExists(ISession session, string viewName)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (viewName == null)
            {
                throw new ArgumentNullException("viewName");
            }

            return session.CreateSQLQuery("select count(*) from sys.views where name = :viewName")
                    .SetString("viewName", viewName)
                    .UniqueResult<int>() > 0;
        }

        /// <summary>
        /// Index names are looked up across every table, so a same-named index on any table makes
        /// this true.
        /// </summary>
        public bool IndexExists(ISession session, string indexName)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (indexName == null)
            {
                throw new ArgumentNullException("indexName");
            }

            return session.CreateSQLQuery("select count(*) from sys.indexes where name = :indexName")
                    .SetString("indexName", indexName)
                    .UniqueResult<int>() > 0;
        }

        /// <summary>
        /// The table name is unquoted and resolved by OBJECT_ID, which restricts the index name
        /// match to that one table.
        /// </summary>
        public bool IndexExistsForTable(ISession session, string indexName, string tableName)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (indexName == null)
            {
                throw new ArgumentNullException("indexName");
            }

            if (tableName == null)
            {
                throw new ArgumentNullException("tableName");
            }

            return session.CreateSQLQuery("select count(*) from sys.indexes where name = :indexName and object_id = OBJECT_ID(:tableName)")
                    .SetString("indexName", indexName).SetString("tableName", session.GetDialect().UnQuote(tableName))
                    .UniqueResult<int>() > 0;

        }

        /// <summary>
        /// In sys.indexes, type 1 is a clustered index. The name is bound as a non-Unicode
        /// parameter here, unlike the other methods.
        /// </summary>
        public bool ClusteredIndexExistsForTable(ISession session, string tableName)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (tableName == null)
            {
                throw new ArgumentNullException("tableName");
            }

            return session.CreateSQLQuery("SELECT count(*) FROM sys.indexes WHERE object_id = OBJECT_ID(:tableName) AND type = 1")
                .SetAnsiString("tableName", session.GetDialect().UnQuote(tableName))
                .UniqueResult<int>() > 0;
        }

        public bool CheckConstraintExists(ISession session, string constraintName)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (constraintName == null)
            {
                throw new ArgumentNullException("constraintName");
            }

            return session.CreateSQLQuery("select count(*) from INFORMATION_SCHEMA.CHECK_CONSTRAINTS where CONSTRAINT_NAME = :constraintName")
                    .SetString("constraintName", constraintName)
                    .UniqueResult<int>() > 0;
        }

        /// <summary>
        /// Returns true when some unique constraint on the table has every one of its columns in
        /// the given list. For example, a constraint on (a, b) matches the list (a, b, c) but not
        /// the list (a). An empty list never matches, because each constraint group has at least
        /// one column.
        /// </summary>
        public bool UniqueConstraintExistsAtLeast(ISession session, string tableName, params string[] columnNames)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (String.IsNullOrWhiteSpace(tableName))
            {
                throw new ArgumentOutOfRangeException("tableName");
            }

            // Whitespace-only entries are rejected along with null ones, and both throw
            // ArgumentNullException.
            if (columnNames.Any(String.IsNullOrWhiteSpace))
            {
                throw new ArgumentNullException("columnNames");
            }
            // Both sides are lower-cased invariantly, so the column comparison ignores case.
            columnNames = columnNames.Select(c => c.ToLowerInvariant()).ToArray();

            // Groups rows by constraint name, giving one set of lower-cased column names per
            // constraint.
            var ucc = GetUniqueColumnConstraints(session, tableName).GroupBy(uc => uc.ConstraintName, uc => uc.ColumnName.ToLowerInvariant());

            return ucc.Any(ucs => ucs.All(uc => columnNames.Contains(uc)));
        }

        public bool UniqueConstraintExistsStrict(ISession session, string tableName, params string[] columnNames)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (String.IsNullOrWhiteSpace(tableName))
            {
                throw new ArgumentOutOfRangeException("tableName");
            }
            // Requires the constraint's column set to equal the given columns, unlike UniqueConstraintExistsAtLeast; a null entry in columnNames
            // throws NullReferenceException here, not ArgumentNullException.
            columnNames = columnNames.Select(c => c.ToLowerInvariant()).ToArray();
            var allUcIndexes = GetUniqueColumnConstraints(session, tableName).GroupBy(uc => uc.ConstraintName, uc => uc.ColumnName.ToLowerInvariant());
            // Checks containment in both directions, so a constraint on (a, b) matches the list
            // (b, a) but not (a, b, c). Repeated names in the list do not change the result.
            return allUcIndexes.Any(index => index.All(uFiled => columnNames.Contains(uFiled)) && columnNames.All(c => index.Contains(c)));
        }

        /// <summary>
        /// Returns one row per column of each unique constraint on tables with this bare name, in
        /// any schema. Unique indexes not created as constraints are excluded by
        /// is_unique_constraint.
        /// </summary>
        private static IList<ColumnConstraint> GetUniqueColumnConstraints(ISession session, string tableName)
        {
            return
                session.CreateSQLQuery(@"SELECT t.name TableName,  i.name ConstraintName, cc.name ColumnName
FROM sys.indexes i
JOIN sys.index_columns ic ON i.index_id = ic.index_id AND i.object_id = ic.object_id
join sys.tables t on i.object_id = t.object_id
left join sys.columns cc on ic.column_id = cc.column_id and cc.object_id = t.object_id
WHERE i.is_unique_constraint = 1 and t.name=:tableName 
")
                    .SetString("tableName", session.GetDialect().UnQuote(tableName))
                    .SetResultTransformer(Transformers.AliasToBean<ColumnConstraint>())
                    .List<ColumnConstraint>();
        }

        /// <summary>
        /// sys.key_constraints covers primary key and unique constraints, found by name anywhere in
        /// the database.
        /// </summary>
        public bool KeyConstraintExists(ISession session, string constraintName)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (constraintName == null)
            {
                throw new ArgumentNullException("constraintName");
            }

            return session.CreateSQLQuery("select count(*) from sys.key_constraints where name = :constraintName")
                    .SetString("constraintName", constraintName)
                    .UniqueResult<int>() > 0;
        }

        public bool ForeignKeyConstraintExists(ISession session, string constraintName)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (constraintName == null)
            {
                throw new ArgumentNullException("constraintName");
            }

            return session.CreateSQLQuery("select count(*) from sys.foreign_keys where name = :constraintName")
                    .SetString("constraintName", constraintName)
                    .UniqueResult<int>() > 0;
        }

        /// <summary>
        /// Looks in INFORMATION_SCHEMA.TABLE_CONSTRAINTS, which covers primary key, unique, foreign
        /// key and check constraints by name.
        /// </summary>
        public bool TableConstraintExists(ISession session, string constraintName)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (constraintName == null)
            {
                throw new ArgumentNullException("constraintName");
            }

            return session.CreateSQLQuery("select count(*) from INFORMATION_SCHEMA.TABLE_CONSTRAINTS where CONSTRAINT_NAME = :constraintName")
                    .SetString("constraintName", constraintName)
                    .UniqueResult<int>() > 0;
        }

        /// <summary>
        /// Sequence names are compared as given, not unquoted.
        /// </summary>
        public bool SequenceExists(ISession session, string sequenceName)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (sequenceName == null)
            {
                throw new ArgumentNullException("sequenceName");
            }

            return session.CreateSQLQuery("select count(*) from INFORMATION_SCHEMA.SEQUENCES where SEQUENCE_NAME = :sequenceName")
                    .SetString("sequenceName", sequenceName)
                    .UniqueResult<int>() > 0;
        }



        /// <summary>
        /// Finds foreign keys whose referencing table and column match. The table is matched by
        /// OBJECT_NAME, so schema is ignored. The result is empty when none match.
        /// </summary>
        public ICollection<String> GetForeignKeyConstraintNames(ISession session, String tableName, String columnName)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (tableName == null)
            {
                throw new ArgumentNullException("tableName");
            }

            if (columnName == null)
            {
                throw new ArgumentNullException("columnName");
            }

            return session.CreateSQLQuery(@"SELECT f.name
FROM sys.foreign_keys AS f
INNER JOIN sys.foreign_key_columns AS fc ON f.OBJECT_ID = fc.constraint_object_id
INNER JOIN sys.tables t ON t.OBJECT_ID = fc.referenced_object_id
WHERE OBJECT_NAME(f.parent_object_id) = :tableName
AND COL_NAME(fc.parent_object_id,fc.parent_column_id) = :columnName")
                    .SetString("tableName", session.GetDialect().UnQuote(tableName))
                    .SetString("columnName", session.GetDialect().UnQuote(columnName))
                    .List<String>();
        }

        /// <summary>
        /// Returns one row per column pair of every foreign key in the database, so a two-column
        /// key appears twice under the same FkName.
        /// </summary>
        public IList<jalneLio.Common.Domain.ForeignKeyInfo> GetForeignKeys(ISession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            return session.CreateSQLQuery(@"SELECT f.name as FkName, t.name as TableName, tc.name as ColumnName, tr.name as ReferencedTableName, trc.name as ReferencedColumnName, f.modify_date as ModifyDate
FROM sys.foreign_keys AS f
JOIN sys.foreign_key_columns AS fc ON f.OBJECT_ID = fc.constraint_object_id
JOIN sys.tables tr ON tr.OBJECT_ID = fc.referenced_object_id
JOIN sys.tables t ON t.OBJECT_ID = f.parent_object_id
JOIN sys.columns trc ON trc.OBJECT_ID = fc.referenced_object_id and trc.column_id = fc.referenced_column_id
JOIN sys.columns tc ON tc.OBJECT_ID = fc.parent_object_id and tc.column_id = fc.parent_column_id;
").SetResultTransformer(Transformers.AliasToBean<ForeignKeyInfo>())
                .List<ForeignKeyInfo>();
        }


        /// <summary>
        /// Reads the name of the 'PK' object whose parent is the resolved table. The result is null
        /// when the table has no primary key.
        /// </summary>
        public string GetPrimaryKeyConstraintName(ISession session, string tableName)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (tableName == null)
            {
                throw new ArgumentNullException("tableName");
            }

            return
            session.CreateSQLQuery(@"SELECT name FROM sys.objects
WHERE type = 'PK' 
AND parent_object_id = OBJECT_ID(:tableName)")
                .SetString("tableName", session.GetDialect().UnQuote(tableName)).UniqueResult<string>();
        }

        /// <summary>
        /// Matches any object type through the sysobjects compatibility view. Unlike most methods
        /// here, it does not check session for null.
        /// </summary>
        public bool ObjectExists(ISession session, string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            return session.CreateSQLQuery("SELECT 1 FROM dbo.sysobjects WHERE id = OBJECT_ID(:name)")
                .SetString("name", session.GetDialect().UnQuote(name)).UniqueResult<int>() > 0;
        }

        /// <summary>
        /// The partition function name is compared as given; SELECT 1 yields a row only when the
        /// name exists.
        /// </summary>
        public bool PartitionFunctionExists(ISession session, string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            return session.CreateSQLQuery("SELECT 1 FROM sys.partition_functions WHERE name = :name")
                .SetString("name", name).UniqueResult<int>() > 0;
        }

        public bool PartitionSchemeExists(ISession session, string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            return session.CreateSQLQuery("SELECT 1 FROM sys.partition_schemes WHERE name = :name")
                .SetString("name", name).UniqueResult<int>() > 0;
        }

        /// <summary>
        /// Lists indexes on the table that include the column, with one row per match. Type 0
        /// (heap) is excluded. sys.index_columns lists both key and included columns, so both kinds
        /// count.
        /// </summary>
        public IList<IndexInfo> GetIndexesIncludingColumn(ISession session, string tableName, string columnName)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (tableName == null)
            {
                throw new ArgumentNullException("tableName");
            }
            if (columnName == null)
            {
                throw new ArgumentNullException("columnName");
            }

            return
            session.CreateSQLQuery(@"SELECT ind.Name, ind.is_unique_constraint AS IsUniqueConstraint, type_desc as TypeDesc
FROM sys.index_columns AS indexColumn
INNER JOIN sys.indexes AS ind ON indexColumn.[object_id] = ind.[object_id] AND indexColumn.index_id = ind.index_id
INNER JOIN sys.columns AS col ON indexColumn.[object_id] = col.[object_id] AND indexColumn.column_id = col.column_id
WHERE indexColumn.[object_id] = OBJECT_ID(:tableName) AND ind.[type] != 0 AND col.Name = :columnName")
                .SetString("tableName", session.GetDialect().UnQuote(tableName))
                .SetString("columnName", session.GetDialect().UnQuote(columnName))
                .SetResultTransformer(Transformers.AliasToBean<IndexInfo>())
                .List<IndexInfo>();
        }

        /// <summary>
        /// The name is not tied to a table, so if two tables have indexes with this name,
        /// UniqueResult gets several rows and NHibernate throws instead of choosing one.
        /// </summary>
        public IndexInfo GetIndexInfo(ISession session, string indexName)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (indexName == null)
            {
                throw new ArgumentNullException("indexName");
            }

            return
            session.CreateSQLQuery(@"SELECT Name, is_unique_constraint AS IsUniqueConstraint, is_unique as IsUnique, type_desc as TypeDesc
FROM sys.indexes
WHERE Name = :indexName")
                .SetString("indexName", indexName)
                .SetResultTransformer(Transformers.AliasToBean<IndexInfo>())
                .UniqueResult<IndexInfo>();
        }

        public string GetColumnType(ISession session, string tableName, string columnName)
        {
            // A column that is not found gives null, as in the SQLite helper.
            var info = session.CreateSQLQuery("SELECT DATA_TYPE as Type, CHARACTER_MAXIMUM_LENGTH as Length FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = :tableName AND COLUMN_NAME = :columnName")
                .SetString("tableName", session.GetDialect().UnQuote(tableName)).SetString("columnName", session.GetDialect().UnQuote(columnName))
                .SetResultTransformer(Transformers.AliasToBean<ColumnTypeInfo>()).UniqueResult<ColumnTypeInfo>();
            if (info == null)
                return null;

            // Only varchar and nvarchar get a length, so nvarchar of length 50 gives
            // "nvarchar(50)", and a max column, reported with length -1, gives "nvarchar(-1)".
            // Other types such as char or int come back as the bare type name.
            if (String.Equals(info.Type, "nvarchar", StringComparison.InvariantCultureIgnoreCase) || 
                String.Equals(info.Type, "varchar", StringComparison.InvariantCultureIgnoreCase))
            {
                return String.Format("{0}({1})", info.Type, info.Length);
            }
            return info.Type;
        }

        /// <summary>
        /// Reads sys.columns.is_nullable for the table and column matched by bare name, in any
        /// schema.
        /// </summary>
        public bool IsColumnNullable(ISession session, string table, string column)
        {
            return session.CreateSQLQuery(@"SELECT c.is_nullable
FROM sys.tables t 
JOIN sys.columns c ON t.object_id = c.object_id
WHERE t.name = :table AND c.name = :column")
                .SetString("table", session.GetDialect().UnQuote(table))
                .SetString("column", session.GetDialect().UnQuote(column))
                .UniqueResult<bool>();
        }

        /// <summary>
        /// Returns the default's definition text as SQL Server stores it, or null when the column
        /// has no default object.
        /// </summary>
        public string GetColumnDefaultValue(ISession session, string table, string column)
        {
            return session.CreateSQLQuery(@"SELECT object_definition(c.default_object_id) AS definition
FROM sys.tables t 
JOIN sys.columns c ON t.object_id = c.object_id
WHERE t.name = :table AND c.name = :column")
                .SetString("table", session.GetDialect().UnQuote(table))
                .SetString("column", session.GetDialect().UnQuote(column))
                .UniqueResult<string>();
        }

        public string GetServerName(ISession session)
        {
            return session.CreateSQLQuery("select @@servername").UniqueResult<string>();
        }

        /// <summary>
        /// Property names match the query aliases Type and Length so that AliasToBean can fill
        /// them. Length is nullable because non-character columns have no maximum length.
        /// </summary>
        private class ColumnTypeInfo
        {
            public string Type
            {
                get;
                set;
            }
            public Int32? Length
            {
                get;
                set;
            }
        }
    }
}
