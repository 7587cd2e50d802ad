/*
 * Temporary table of string values on an NHibernate session, built on TempTableWrapper. AddRows
 * makes sure the table exists, then inserts the values in batches of InsertBatchSize rows, with
 * one named parameter per row.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;

namespace jalneLio.Common.Hibernate.Helpers
{
	public class TemporaryStringTableWrapper : TempTableWrapper<string>
	{
		public TemporaryStringTableWrapper(ISession session, string tablePrefix)
			: base(session, tablePrefix)
		{
		}

		public TemporaryStringTableWrapper(ISession session, string tablePrefix, ISet<string> values)
			: base(session, tablePrefix, values)
		{
		}

		public override void AddRows(ISet<string> rows)
		{
			CreateTableIfNotExists();
			// The table is created even when no rows are given.
			if (rows.Count == 0)
			{
				return;
			}
			int batchIndex = 0;
			while (true)
			{
				// Each pass takes the next InsertBatchSize items in set order; e.g. size 100 and
				// 250 rows give batches of 100, 100 and 50, then an empty take ends the loop.
				IList<string> values = rows.Skip(InsertBatchSize * batchIndex).Take(InsertBatchSize).ToList();
				if (!values.Any())
				{
					break;
				}
				// Parameter names restart at val_0 in each batch, because each batch is a separate
				// query.
				string valuesSqlString = values.Select((row, i) => $"(:val_{i})").JoinWithComma();
				string sql = string.Format(RowsInsertTemplate, TableName, IdColumn, valuesSqlString);
				ISQLQuery query = session.CreateSQLQuery(sql);
				int valueIndex = 0;
				foreach (string item in values)
				{
					query.SetString($"val_{valueIndex++}", item);
				}
				query.ExecuteUpdate();
				batchIndex++;
			}
		}

		protected override string GetCreateTableQuery(string tableNameForCreate)
		{
			// id is the primary key, so inserting a value that is already in the table fails.
			return "CREATE TABLE " + tableNameForCreate + " (id nvarchar(255) NOT NULL PRIMARY KEY)";
		}
	}
}
