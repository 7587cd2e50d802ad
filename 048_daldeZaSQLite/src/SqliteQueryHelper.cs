using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.Helpers;
using NHibernate.Dialect;

namespace daldeZa.SQLite
{
	/// <summary>
	/// SQLite forms of the helper's SQL: LIMIT rather than TOP, date functions over datetime() and
	/// strftime(), keyword names quoted.
	/// </summary>
	public class SqliteQueryHelper : SqlQueryHelper
	{
		internal SqliteQueryHelper(Dialect dialect)
			: base(dialect, DbTypes.Sqlite, false)
		{
		}

		protected override string PrepareTableName(string tableName, bool useQuotes)
		{
			tableName = PrepareName(tableName);
			return useQuotes && Dialect.Keywords.Contains(tableName) ? Dialect.QuoteForTableName(tableName) : tableName;
		}

		protected override string PrepareColumnName(string columnName, bool useQuotes)
		{
			columnName = PrepareName(columnName);
			return useQuotes && Dialect.Keywords.Contains(columnName) ? Dialect.QuoteForColumnName(columnName) : columnName;
		}

		/// <summary>
		/// SQLite locks whole files, not tables: a write statement that changes nothing takes the
		/// database's write lock for the rest of the transaction.
		/// </summary>
		public override string GetLockTableSqlCmd(string tableName)
		{
			return "DELETE FROM " + PrepareTableName(tableName, true) + " WHERE 1 = 0";
		}

		public override string GetPauseSqlCmd(TimeSpan pauseDuration)
		{
			throw new NotSupportedException("SQLite has no SQL pause.");
		}

		public override string GetNowSqlFunc()
		{
			return "datetime('now', 'localtime')";
		}

		public override string GetDateAddSqlFunc(SQLDatePartType datepart, int number, string date)
		{
			return GetDateAddSqlFunc(datepart, number.ToString(), date);
		}

		public override string GetDateAddSqlFunc(SQLDatePartType datepart, string sqlNumberExpr, string date)
		{
			if (datepart != SQLDatePartType.Day)
			{
				throw new ArgumentException("datepart");
			}

			return "datetime(" + date + ", (" + sqlNumberExpr + ") || ' days')";
		}

		/// <summary>
		/// Weekday counts from 1 on Sunday, as SQL Server's DATEPART(dw) does by default.
		/// </summary>
		public override string GetDatePartSqlFunc(SQLDatePartType datepart, string date)
		{
			switch (datepart)
			{
				case SQLDatePartType.Day:
					return "CAST(strftime('%d', " + date + ") AS INTEGER)";
				case SQLDatePartType.Weekday:
					return "(CAST(strftime('%w', " + date + ") AS INTEGER) + 1)";
				default:
					throw new NotImplementedException(string.Format("Unknown {0} value: '{1}'", "datepart", datepart));
			}
		}

		/// <summary>
		/// SQLite compares text case-sensitively, so the column is lowered.
		/// </summary>
		public override string GetSqlColumnWithLowerAppliedIfNeeded(string stringColumnName)
		{
			return "LOWER(" + PrepareColumnName(stringColumnName, true) + ")";
		}
	}
}
