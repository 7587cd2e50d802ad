/*
 * Produces dialect-dependent SQL fragments for hand-written queries: row limits, boolean literals,
 * name forms and column lists. Date, pause, lock and name-conversion details are left to
 * subclasses. Row limiting is split between GetTop and GetLimit, and the UseTop flag makes only
 * one of them return text. A query can therefore include both fragments in their positions and
 * only the matching one takes effect. Name methods go through the abstract PrepareTableName and
 * PrepareColumnName, with the Sql variants passing useQuotes true and the Pure variants false.
 */
using System;
using System.Linq;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using NHibernate;
using NHibernate.Criterion;
using Brarovo.Framework.Common;

namespace jalneLio.Common.Hibernate.Helpers
{
    public abstract class SqlQueryHelper : ISqlQueryHelper
    {
        public NHibernate.Dialect.Dialect Dialect { get; }

        public DbTypes DbType { get; }

        /// <summary>
        /// Chooses between TOP (n) and a LIMIT n clause; it is fixed at construction.
        /// </summary>
        protected readonly bool UseTop;

        protected SqlQueryHelper(NHibernate.Dialect.Dialect dialect, DbTypes dbType, bool topUse)
        {
            // A null dialect throws ArgumentException, not ArgumentNullException.
            Dialect = dialect ?? throw new ArgumentException("dialect");
            DbType = dbType;
            UseTop = topUse;
        }

        /// <summary>
        /// With UseTop set, GetTop(10) returns " TOP (10)" and GetLimit(10) returns an empty
        /// string. Without UseTop, they return an empty string and " LIMIT 10". A negative count
        /// throws in both methods, even when the fragment would be empty.
        /// </summary>
        public string GetTop(int recordsCount)
        {
            if (recordsCount < 0)
            {
                throw new ArgumentException(nameof(recordsCount));
            }

            if (!UseTop)
            {
                return string.Empty;
            }

            return $" TOP ({recordsCount})";
        }

        /// <summary>
        /// A null count means no limit and gives an empty fragment; the nullable GetLimit overload
        /// does the same.
        /// </summary>
        public string GetTop(int? recordsCount)
        {
            if (!recordsCount.HasValue)
            {
                return string.Empty;
            }

            return GetTop(recordsCount.Value);
        }

        /// <summary>
        /// Takes a named parameter reference such as :take and inserts it unchanged, so the value
        /// is bound later on the query. A blank name, or one that does not start with a colon,
        /// throws ArgumentException; GetLimit(string) applies the same rule.
        /// </summary>
        public string GetTop(string recordsCountParamName)
        {
            if (string.IsNullOrWhiteSpace(recordsCountParamName) || recordsCountParamName[0] != ':')
            {
                throw new ArgumentException(nameof(recordsCountParamName));
            }

            if (!UseTop)
            {
                return string.Empty;
            }

            return $" TOP ({recordsCountParamName})";
        }

        public string GetLimit(int recordsCount)
        {
            if (recordsCount < 0)
            {
                throw new ArgumentException(nameof(recordsCount));
            }

            return GetLimitInternal(recordsCount.ToString());
        }

        public string GetLimit(int? recordsCount)
        {
            if (!recordsCount.HasValue)
            {
                return string.Empty;
            }

            return GetLimit(recordsCount.Value);
        }

        public string GetLimit(string recordsCountParamName)
        {
            if (string.IsNullOrWhiteSpace(recordsCountParamName) || recordsCountParamName[0] != ':')
            {
                throw new ArgumentException(nameof(recordsCountParamName));
            }

            return GetLimitInternal(recordsCountParamName);
        }

        public string GetBoolValue(bool value)
        {
            return Dialect.ToBooleanValueString(value);
        }

        public string GetSqlTableName(string tableName)
        {
            return PrepareTableName(tableName, true);
        }

        public string GetSqlColumnName(string columnName)
        {
            return PrepareColumnName(columnName, true);
        }

        public string GetSqlColumnNames(params string[] columnNames)
        {
            return columnNames.Select(GetSqlColumnName).JoinWithComma();
        }

        /// <summary>
        /// Returns null, not an empty string, for a null or empty column list. A non-blank table
        /// name or alias is converted with GetSqlTableName and followed by a dot, so each column
        /// comes out as alias.column in SQL form. A blank one leaves the columns without a prefix.
        /// </summary>
        public string GetSqlColumnNames(string tableNameOrAlias, params string[] columnNames)
        {
            if (columnNames.IsNullOrEmpty())
            {
                return null;
            }

            // do not use tableName, use alias 
            if (!string.IsNullOrWhiteSpace(tableNameOrAlias))
            {
                // we need only '.' delimited table name
                tableNameOrAlias = GetSqlTableName(tableNameOrAlias) + '.';
            }

            return columnNames.Select(cn => tableNameOrAlias + GetSqlColumnName(cn)).JoinWithComma();
        }

        public string GetSqlColumnNamesWithAliases(string tableNameOrAlias, params string[] columnNames)
        {
            if (columnNames.IsNullOrEmpty())
            {
                return null;
            }

            // do not use tableName, use alias 
            if (!string.IsNullOrWhiteSpace(tableNameOrAlias))
            {
                // we need only '.' delimited table name
                tableNameOrAlias = GetSqlTableName(tableNameOrAlias) + '.';
            }

            // Each column is aliased to its unconverted name, quoted by
            // Dialect.QuoteForColumnName, so result columns keep the names the caller passed in.
            return columnNames.Select(cn => tableNameOrAlias + GetSqlColumnName(cn) + " as " + Dialect.QuoteForColumnName(cn)).JoinWithComma();
        }

        public string GetPureTableName(string tableName)
        {
            return PrepareTableName(tableName, false);
        }

        public string GetPureColumnName(string columnName)
        {
            return PrepareColumnName(columnName, false);
        }

        public abstract string GetLockTableSqlCmd(string tableName);

        public abstract string GetPauseSqlCmd(TimeSpan pauseDuration);

        public abstract string GetNowSqlFunc();

        public abstract string GetDateAddSqlFunc(SQLDatePartType datepart, int number, string date);

        public abstract string GetDatePartSqlFunc(SQLDatePartType datepart, string date);

        public abstract string GetDateAddSqlFunc(SQLDatePartType datepart, string sqlNumberExpr, string date);

        /// <summary>
        /// Gives COUNT(*) when no column is named; it is virtual so a subclass can return another
        /// expression.
        /// </summary>
        public virtual string GetCountSqlFuncWithIntResult(string columnNameForCountCmd = "*")
        {
            return $"COUNT({columnNameForCountCmd})";
        }

        protected abstract string PrepareTableName(string tableName, bool useQuotes);

        protected abstract string PrepareColumnName(string columnName, bool useQuotes);

        public abstract string GetSqlColumnWithLowerAppliedIfNeeded(string stringColumnName);

        /// <summary>
        /// Runs a name through MiscellaniousHelper.RemoveSquareBrackets and ValidateName, and
        /// returns it without passing it to PrepareTableName or PrepareColumnName.
        /// DdlHelper.PrepareName delegates here.
        /// </summary>
        internal protected static string PrepareName(string name)
        {
            name = MiscellaniousHelper.RemoveSquareBrackets(name);
            MiscellaniousHelper.ValidateName(name);

            return name;
        }

        /// <summary>
        /// Counterpart to GetTop, returning LIMIT text only when UseTop is false.
        /// </summary>
        private string GetLimitInternal(string limit)
        {
            if (!UseTop)
            {
                return " LIMIT " + limit;
            }

            return string.Empty;
        }
    }
}
