/*
 * Temporary table of strings. Values are inserted as bound named parameters rather than literals,
 * and the id column is varchar(255) on PostgreSQL and nvarchar(255) on other servers.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Dialect;

namespace jalneLio.Common.Hibernate.Helpers
{
	public class TemporaryStringTableWrapper : TempTableWrapper<string>
	{
		public TemporaryStringTableWrapper(ISession session, string tablePrefix) : base(session, tablePrefix)
		{
		}

		public TemporaryStringTableWrapper(ISession session, string tablePrefix, ISet<string> values) : base(
				session, tablePrefix, values)
		{
		}

		/// <summary>
		/// string has no entry in typeDependantTemplates, so no type check is made here.
		/// Placeholders :val_0 upward are numbered per batch, and the foreach binds them in the
		/// same list order.
		/// </summary>
		public override void AddRows(ISet<string> rows)
		{
			CreateTableIfNotExists();

			if (rows.Count == 0) return;

			var contIterator = 0;
			while (true)
			{
				var insertRows = rows.Skip(InsertBatchSize*contIterator).Take(InsertBatchSize).ToList();
				if (!insertRows.Any()) break;

				var strSql = insertRows.Select((row, i) => $"(:val_{i})").JoinWithComma();
				var query =
						string.Format(RowsInsertTemplate, TableName, IdColumn, strSql);

				var sqlQuery = Session.CreateSQLQuery(query);
				var iterator = 0;
				foreach (var row in insertRows)
				{
					sqlQuery.SetString($"val_{iterator++}", row);
				}
				sqlQuery.ExecuteUpdate();

				contIterator++;
			}
		}

		protected override string GetCreateTableQuery(string tableNameForCreate)
		{
			var nPrefix = DbType == Domain.DbTypes.PostgreSql ? string.Empty : "n";

			return $"{Dialect.CreateTemporaryTableString} {tableNameForCreate} (id {nPrefix}varchar(255) NOT NULL PRIMARY KEY)";
		}
	}
}
