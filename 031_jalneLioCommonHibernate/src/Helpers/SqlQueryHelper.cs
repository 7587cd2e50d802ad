/*
 * Holds the dialect-independent parts of building SQL fragments and leaves dialect-specific
 * commands and name preparation to subclasses through abstract members. UseTop, fixed at
 * construction, selects the row-limit form. GetTop returns a TOP clause only when UseTop is set
 * and GetLimit returns a LIMIT clause only when it is not, so a query can call both and get
 * exactly one. Table and column names go through PrepareTableName and PrepareColumnName, with
 * quoting on for the Sql getters and off for the Pure ones.
 */
using System;
using System.Linq;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using NHibernate.Dialect;
using Brarovo.Framework.Common;

namespace jalneLio.Common.Hibernate.Helpers
{
    public abstract class SqlQueryHelper : ISqlQueryHelper
    {
        protected readonly bool UseTop;
        public abstract string GetLockTableSqlCmd(string tableName);
        public abstract string GetPauseSqlCmd(TimeSpan pauseDuration);
        public abstract string GetNowSqlFunc();
        public abstract string GetDateAddSqlFunc(SQLDatePartType datepart, int number, string date);
        public abstract string GetDatePartSqlFunc(SQLDatePartType datepart, string date);
        public abstract string GetDateAddSqlFunc(SQLDatePartType datepart, string sqlNumberExpr, string date);
        protected abstract string PrepareTableName(string tableName, bool useQuotes);
        protected abstract string PrepareColumnName(string columnName, bool useQuotes);
        public abstract string GetSqlColumnWithLowerAppliedIfNeeded(string stringColumnName);

        protected SqlQueryHelper(Dialect dialect, DbTypes dbType, bool topUse)
        {
            Dialect = dialect ?? throw new ArgumentException("dialect");
            DbType = dbType;
            UseTop = topUse;
        }

        public Dialect Dialect { get; }

        public virtual string ReadUncommittedHint => string.Empty;

        public DbTypes DbType { get; }

        /// <summary>
        /// Zero is accepted and negatives throw. GetTop(5) gives " TOP (5)", whose leading space
        /// lets it follow SELECT directly.
        /// </summary>
        public string GetTop(int recordsCount)
        {
            if(recordsCount < 0) throw new ArgumentException("recordsCount");

            if(!UseTop) return string.Empty;

            return " TOP (" + recordsCount + ")";
        }

        public string GetTop(int? recordsCount)
        {
            if(recordsCount == null) return string.Empty;
            return GetTop(recordsCount.Value);
        }

        /// <summary>
        /// The name must start with ':' as an NHibernate named parameter; ":take" gives " TOP
        /// (:take)".
        /// </summary>
        public string GetTop(string recordsCountParamName)
        {
            if(string.IsNullOrWhiteSpace(recordsCountParamName) || recordsCountParamName[0] != ':')
                throw new ArgumentException("recordsCountParamName");

            if(!UseTop) return string.Empty;

            return " TOP (" + recordsCountParamName + ")";
        }

        /// <summary>
        /// GetLimit(10) gives " LIMIT 10" when UseTop is false and an empty string otherwise.
        /// </summary>
        public string GetLimit(int recordsCount)
        {
            if(recordsCount < 0) throw new ArgumentException("recordsCount");

            return GetLimitInternal(recordsCount.ToString());
        }

        public string GetLimit(int? recordsCount)
        {
            if(recordsCount == null) return string.Empty;
            return GetLimit(recordsCount.Value);
        }

        public string GetLimit(string recordsCountParamName)
        {
            if(string.IsNullOrWhiteSpace(recordsCountParamName) || recordsCountParamName[0] != ':')
                throw new ArgumentException("recordsCountParamName");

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
        /// The prefix goes through GetSqlTableName, so "o" with columns a and b gives each column
        /// as quoted o, a dot and the quoted column, comma-separated. A null or empty column list
        /// returns null, and a blank prefix leaves the columns unprefixed.
        /// </summary>
        public string GetSqlColumnNamesWithPrefix(string tableNameOrAliasForPrefix, params string[] columnNames)
        {
            if(columnNames.IsNullOrEmpty()) return null;

            if(!string.IsNullOrWhiteSpace(tableNameOrAliasForPrefix))
                tableNameOrAliasForPrefix = GetSqlTableName(tableNameOrAliasForPrefix) + ".";
            return columnNames.Select(cn => tableNameOrAliasForPrefix + GetSqlColumnName(cn)).JoinWithComma();
        }

        public string GetSqlColumnNamesWithAliases(string tableNameOrAlias, params string[] columnNames)
        {
            if(columnNames.IsNullOrEmpty()) return null;

            if(!string.IsNullOrWhiteSpace(tableNameOrAlias))
                tableNameOrAlias = GetSqlTableName(tableNameOrAlias) + ".";
            // The alias after "as" is quoted by the dialect straight from the raw column name, not
            // through PrepareColumnName.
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

        /// <summary>
        /// Virtual; the base form is plain COUNT(column), with * as the default column.
        /// </summary>
        public virtual string GetCountSqlFuncWithIntResult(string columnNameForCountCmd = "*")
        {
            return "COUNT(" + columnNameForCountCmd + ")";
        }

        /// <summary>
        /// Brackets are stripped before validation, so a bracketed name is validated in its bare
        /// form.
        /// </summary>
        protected internal static string PrepareName(string name)
        {
            name = MiscellaniousHelper.RemoveSquareBrackets(name);
            MiscellaniousHelper.ValidateName(name);
            return name;
        }

        private string GetLimitInternal(string limit)
        {
            if(!UseTop) return " LIMIT " + limit;

            return string.Empty;
        }
    }
}
