/*
 * Session extension methods that read a table's unique constraints from SQL Server catalog views
 * and add a constraint when none covers the requested columns. Both checks load the constraint
 * columns, group them by constraint name and compare lowercase column names, ignoring order.
 * AddUniqueConstraint runs the looser check before issuing ALTER TABLE.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using NHibernate;
using NHibernate.Criterion;
using NHibernate.Transform;

namespace jalneLio.Common.Hibernate.Helpers
{
	public static class UniqueConstraintHelper
	{
		/// <summary>
		/// Returns one row per column of each unique constraint on the named table, matched by
		/// table name alone. Unique indexes that are not constraints are excluded.
		/// </summary>
		private const string UniqueKeysGetScript = @"SELECT t.name TableName,  i.name ConstraintName, cc.name ColumnName
FROM sys.indexes i
JOIN sys.index_columns ic ON i.index_id = ic.index_id AND i.object_id = ic.object_id
join sys.tables t on i.object_id = t.object_id
left join sys.columns cc on ic.column_id = cc.column_id and cc.object_id = t.object_id
WHERE i.is_unique_constraint = 1  and t.name=:tableName 
";

		public static bool CheckExistsUniqueConstraintAtLeast( this ISession session, string tableName, params string[] columnNames )
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			if (String.IsNullOrWhiteSpace( tableName ))
			{
				throw new ArgumentOutOfRangeException("tableName");
			}

			columnNames = columnNames.Select( c => c.ToLowerInvariant() ).ToArray();

			var ucGroups = GetUniqueColumnConstraints(session, tableName).GroupBy(uc => uc.ConstraintName, uc => uc.ColumnName.ToLowerInvariant());
			// True when all of some constraint's columns appear in the given list. A constraint on
			// (A) with columns (a, b) gives true, while a constraint on (A, B, C) with columns (a,
			// b) gives false.
			return ucGroups.Any(ucc => ucc.All(uc => columnNames.Contains(uc)));
		}

		public static bool CheckExistsUniqueConstraintStrictColumns( this ISession session, string tableName, params string[] columnNames )
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			if (String.IsNullOrWhiteSpace( tableName ))
			{
				throw new ArgumentOutOfRangeException("tableName");
			}

			columnNames = columnNames.Select( c => c.ToLowerInvariant() ).ToArray();

			var ucGroups = GetUniqueColumnConstraints(session, tableName).GroupBy(uc => uc.ConstraintName, uc => uc.ColumnName.ToLowerInvariant());
			// Also requires the constraint to have exactly as many columns as were given, so (A,
			// B) matches (b, a) but not (a, b, c).
			return ucGroups.Any(ucc => ucc.All(uc => ucc.Count() == columnNames.Length && columnNames.Contains(uc)));
		}

		public static bool AddUniqueConstraint( this ISession session, string tableName, params string[] columnNames )
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			if (columnNames == null)
			{
				throw new ArgumentNullException("columnNames");
			}

			if (!columnNames.Any())
			{
				throw new ArgumentOutOfRangeException("columnNames");
			}

			if (columnNames.Any(columnName => columnName == null))
			{
				throw new ArgumentNullException("columnNames");
			}

			// Table Orders with columns Code and Region gives UNQ_Orders_Code_Region.
			var constraintName = string.Format("UNQ_{0}_{1}", tableName, string.Join("_", columnNames));

			// Returns false without changing anything when all of an existing constraint's columns
			// lie within the given ones. A blank tableName throws ArgumentOutOfRangeException from
			// this call.
			if (session.CheckExistsUniqueConstraintAtLeast(tableName, columnNames))
			{
				return false;
			}

			var cols = string.Join(",\r\n", columnNames.Select(a => "[" + EscapeIdentifier(a) + "] ASC").ToArray());

			var script = string.Format(@"ALTER TABLE [{0}] ADD CONSTRAINT [{1}] UNIQUE NONCLUSTERED 
(
{2}
)", EscapeIdentifier(tableName), EscapeIdentifier(constraintName), cols);

			session.CreateSQLQuery(script).ExecuteUpdate();
			return true;
		}

		public static IList<ColumnConstraint> GetUniqueColumnConstraints( this ISession session, string tableName)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			if (String.IsNullOrWhiteSpace( tableName ))
			{
				throw new ArgumentOutOfRangeException("tableName");
			}

			// The table name is bound as a parameter. AliasToBean fills each ColumnConstraint by
			// matching the query's column aliases TableName, ConstraintName and ColumnName to its
			// property names.
			var uniqueConstraints = session
				.CreateSQLQuery( UniqueKeysGetScript )
				.SetString( "tableName", tableName )
				.SetResultTransformer( Transformers.AliasToBean<ColumnConstraint>() )
				.List<ColumnConstraint>();

			return uniqueConstraints;
		}

		private static string EscapeIdentifier( string name )
		{
			// Doubling ] keeps the name inside its bracket-quoted identifier.
			return name.Replace("]", "]]");
		}
	}
}
