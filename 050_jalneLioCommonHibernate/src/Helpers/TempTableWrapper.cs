/*
 * Manages a session-local SQL Server temporary table that holds a set of values in one primary-key
 * column named id, typed by T. The table is created on the first AddRows call or TableName access.
 * Rows are inserted as literal VALUES lists in batches. Dispose drops the table only if it was
 * created and the session is still open.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NHibernate;

namespace jalneLio.Common.Hibernate.Helpers
{
	public class TempTableWrapper<T> : IDisposable
	{
		protected const int InsertBatchSize = 1000;
		protected const string RowsInsertTemplate = @"INSERT INTO {0}({1}) VALUES {2};";
		protected const string IdColumn = "id";

		protected readonly ISession session;

		private readonly string tableName;

		private bool initialized;

		/// <summary>
		/// Maps each supported T to its literal format (Item1, quoted only for Guid) and its SQL
		/// column type (Item2). A new dictionary is built on every access.
		/// </summary>
		private static IReadOnlyDictionary<Type, ValueTuple<string, string>> TypeDependantTemplates
		{
			get
			{
				return new Dictionary<Type, ValueTuple < string, string >>
				{
					{ typeof(Guid), ("'{0}'", "uniqueidentifier") },
					{ typeof(byte), ("{0}", "tinyint") },
					{ typeof(short), ("{0}", "smallint") },
					{ typeof(int), ("{0}", "int") },
					{ typeof(long), ("{0}", "bigint") }
				};
			}
		}

		public TempTableWrapper( ISession session, string tablePrefix )
		{
			this.session = session;
			// Prefix "[Users]" gives #Users_tmp_ followed by 32 hex digits. The leading # makes it
			// a local temporary table.
			tableName = string.Format("#{0}_tmp_{1:N}", tablePrefix.Replace("[", string.Empty).Replace("]", string.Empty), Guid.NewGuid());
		}

		public TempTableWrapper( ISession session, string tablePrefix, ISet<T> values ) : this(session, tablePrefix)
		{
			AddRows(values);
		}

		public string TableName
		{
			get
			{
				CreateTableIfNotExists();
				return tableName;
			}
		}

		protected virtual string GetCreateTableQuery( string tableNameForCreate )
		{
			return "CREATE TABLE " + tableNameForCreate + " (id " + TypeDependantTemplates[ typeof(T) ].Item2 + " NOT NULL PRIMARY KEY)";
		}

		public virtual void AddRows(ISet<T> rows)
		{
			// An unsupported type fails here, before any table is created.
			if (!TypeDependantTemplates.ContainsKey( typeof( T ) ))
			{
				throw new NotSupportedException(string.Format("Type {0} is not supported.", typeof(T)));
			}

			CreateTableIfNotExists();

			if (rows.Count == 0)
			{
				return;
			}

			var i = 0;
			while (true)
			{
				// SQL Server accepts at most 1000 rows in one VALUES list. For example, 2500 rows
				// give batches of 1000, 1000 and 500, and the fourth, empty batch ends the loop.
				var batch = rows.Skip(InsertBatchSize * i).Take(InsertBatchSize).ToList();
				if (!batch.Any())
				{
					break;
				}

				var rowsStr = batch.Select(row => "(" + string.Format(TypeDependantTemplates[ typeof( T ) ].Item1, row) + ")").JoinWithComma();

				// A value already inserted by an earlier call makes this INSERT fail on the
				// primary key.
				var insertQuery = string.Format(RowsInsertTemplate, TableName, IdColumn, rowsStr);

				session.CreateSQLQuery(insertQuery).ExecuteUpdate();
				i++;
			}
		}

		protected void CreateTableIfNotExists()
		{
			if (initialized)
			{
				return;
			}
			var query = GetCreateTableQuery(tableName);

			session.CreateSQLQuery(query).ExecuteUpdate();
			initialized = true;
		}

		public void Dispose()
		{
			if (!initialized)
			{
				return;
			}

			if (!session.IsOpen)
			{
				return;
			}

			var query = "DROP TABLE " + tableName;

			session.CreateSQLQuery(query).ExecuteUpdate();
		}
	}
}
