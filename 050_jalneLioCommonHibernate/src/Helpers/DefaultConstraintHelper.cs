/*
 * Replaces the default constraint on one SQL Server column through an NHibernate session. It finds
 * the column's current default in the sys catalog views, drops it, then adds a new one whose name
 * is built from the table and column. The lookup is also public on its own, and it maps the rows
 * onto ColumnConstraint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Transform;

namespace jalneLio.Common.Hibernate.Helpers {
	//	т.к. тестовый кейс покрывает только практический случай,
	//	метод SetColumnDefaultValue не проверяет возможность изменения существующих колонок, например:
	//	- несоответствие типов
	//	- удаление null ограничения
	public static class DefaultConstraintHelper {
		/// <summary>
		/// The aliases TableName, ConstraintName and ColumnName must match ColumnConstraint's
		/// property names for the alias-to-bean transformer; a null :columnName returns every
		/// default constraint of the table.
		/// </summary>
		private const string RequestDefaultConstraints = @"
select t.name TableName, dc.Name ConstraintName, c.name ColumnName
from sys.default_constraints dc 
join sys.tables t on dc.parent_object_id= t.object_id 
join sys.columns c on t.object_id=c.object_id and dc.parent_column_id=c.column_id
where t.name = :tableName AND (:columnName is null OR c.name = :columnName)
";

		public static void SetColumnDefaultValue(this ISession session, string tableName, string column, string defaultValue) {
			if (string.IsNullOrWhiteSpace(column)) {
				throw new ArgumentNullException(nameof(column));
			}
			// Brackets are stripped because the catalog query compares against t.name without
			// them, and the name is wrapped in brackets again below.
			tableName = tableName.RemoveSquareBrackets();
			var escapedColumn = column.Replace("]", "]]");
			// A column holds at most one default, so this gives zero or one row.
			var currentDefaultConstraint = session.GetDefaultColumnConstraints(tableName, column).SingleOrDefault();
			if (currentDefaultConstraint != null) {
				// The old default must go first, since ADD would fail while the column still has
				// one.
				session.CreateSQLQuery($"ALTER TABLE [{tableName}] DROP CONSTRAINT [{currentDefaultConstraint.ConstraintName?.Replace("]", "]]")}]").ExecuteUpdate();
			}
			// A null defaultValue only removes the existing default.
			if (defaultValue != null) {
				// For example, table Orders and column State give DF_Orders_State.
				var defaultConstraintName = $"DF_{tableName}_{escapedColumn}";
				session.CreateSQLQuery($"ALTER TABLE [{tableName}] ADD CONSTRAINT [{defaultConstraintName}] DEFAULT {defaultValue} FOR [{escapedColumn}]").ExecuteUpdate();
			}
		}

		public static IList<ColumnConstraint> GetDefaultColumnConstraints(this ISession session, string tableName, string columnName = null) {
			if (session == null) {
				throw new ArgumentNullException(nameof(session));
			}
			if (string.IsNullOrWhiteSpace(tableName)) {
				throw new ArgumentNullException(nameof(tableName));
			}
			return session.CreateSQLQuery(RequestDefaultConstraints)
				.SetString("tableName", tableName)
				.SetString("columnName", columnName)
				.SetResultTransformer(Transformers.AliasToBean<ColumnConstraint>())
				.List<ColumnConstraint>();
		}
	}
}
