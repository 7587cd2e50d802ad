/*
 * Builds MS SQL fragments for the shared SQL query helper: table and column names, a NOLOCK hint,
 * a table-lock statement, a WAITFOR pause, GETDATE and DATEADD or DATEPART expressions. Names pass
 * through the base PrepareName and get bracket-quoted only when useQuotes is set and the result is
 * a dialect keyword. The date methods support only day, and weekday for DATEPART, and throw on
 * other parts.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.Helpers;
using NHibernate.Dialect;

namespace daldeZa.MsSql
{
    public class MsSqlQueryHelper : SqlQueryHelper
    {
        internal MsSqlQueryHelper(Dialect dialect)
            : base(dialect, DbTypes.MsSql, true)
        { }

        protected override string PrepareTableName(string tableName, bool useQuotes)
        {
            tableName = PrepareName(tableName);

            // Only names found in the dialect's keyword set are quoted; all other names come back
            // unquoted.
            if (useQuotes && Dialect.Keywords.Contains(tableName))
            {
                return Dialect.QuoteForTableName(tableName);
            }

            return tableName;
        }

        protected override string PrepareColumnName(string columnName, bool useQuotes)
        {
            columnName = PrepareName(columnName);

            if (useQuotes && Dialect.Keywords.Contains(columnName))
            {
                return Dialect.QuoteForColumnName(columnName);
            }

            return columnName;
        }

        public override string ReadUncommittedHint
        {
            get { return " (NOLOCK)"; }
        }

        public override string GetLockTableSqlCmd(string tableName)
        {
            // TABLOCK with HOLDLOCK takes a shared table lock and keeps it until the surrounding
            // transaction ends; reading one row is enough to acquire it.
            return "SELECT TOP 1 * FROM " + PrepareTableName(tableName, true) + " WITH (TABLOCK, HOLDLOCK)";
        }

        public override string GetPauseSqlCmd(TimeSpan pauseDuration)
        {
            // Formats as hours, minutes and seconds with days dropped, so 90 seconds gives
            // '00:01:30' and 1 day 2 hours gives '02:00:00'.
            return String.Format(@"WAITFOR DELAY '{0:hh\:mm\:ss}'", pauseDuration);
        }

        public override string GetNowSqlFunc()
        {
            return "GETDATE()";
        }

        public override string GetDateAddSqlFunc(SQLDatePartType datepart, Int32 number, string date)
        {
            return GetDateAddSqlFunc(datepart, number.ToString(), date);
        }

        public override string GetDateAddSqlFunc(SQLDatePartType datepart, string sqlNumberExpr, string date)
        {
            string datePart;
            // Only Day maps to a DATEADD part; Weekday is rejected as an argument error, and
            // anything else throws NotImplementedException.
            switch (datepart)
            {
                case SQLDatePartType.Day:
                    datePart = "dd";
                    break;
                case SQLDatePartType.Weekday:
                    throw new ArgumentException("datepart");
                default:
                    throw new NotImplementedException(String.Format("Unknown {0} value: '{1}'", "datepart", datepart));
            }

            // Both expressions are pasted in as raw SQL, so Day, "3" and "GETDATE()" give
            // "DATEADD(dd, 3, GETDATE())".
            return "DATEADD(" + datePart + ", " + sqlNumberExpr + ", " + date + ")";
        }

        public override string GetDatePartSqlFunc(SQLDatePartType datepart, string date)
        {
            string datePart;
            switch (datepart)
            {
                case SQLDatePartType.Day:
                    datePart = "dd";
                    break;
                case SQLDatePartType.Weekday:
                    datePart = "dw";
                    break;
                default:
                    throw new NotImplementedException(String.Format("Unknown {0} value: '{1}'", "datepart", datepart));
            }

            // The value DATEPART returns for dw depends on the session's DATEFIRST setting.
            return "DATEPART(" + datePart + ", " + date + ")";
        }

        /// <summary>
        /// No LOWER is applied here; the name is only prepared and, if it is a keyword, quoted.
        /// </summary>
        public override string GetSqlColumnWithLowerAppliedIfNeeded(string stringColumnName)
        {
            return PrepareColumnName(stringColumnName, true);
        }
    }
}
