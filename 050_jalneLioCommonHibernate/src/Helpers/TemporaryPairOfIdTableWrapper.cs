/*
 * Adapts the generic temp-table wrapper to pairs of GUIDs. It supplies a CREATE TABLE with a
 * primary-key id column, so a repeated key fails to insert, and it formats each pair as one row
 * insert.
 */
using System;
using System.Collections.Generic;
using NHibernate;

namespace jalneLio.Common.Hibernate.Helpers
{
	public class TemporaryPairOfIdTableWrapper : TempTableWrapper<KeyValuePair<Guid, Guid>> {
        private const string ValueForInsertTemplate = "'{0}','{1}'";
		public TemporaryPairOfIdTableWrapper(ISession session, string tablePrefix) : base(session, tablePrefix) {
		}

		protected override string GetCreateTableQuery(string tableNameForCreate) {
			return $"CREATE TABLE {tableNameForCreate} (id uniqueidentifier NOT NULL PRIMARY KEY, value uniqueidentifier NOT NULL)";
		}

		protected override string GetRowInsertQuery(KeyValuePair<Guid, Guid> pair) {
			// Each Guid is formatted as hyphenated hex inside quotes, which SQL Server converts to
			// uniqueidentifier.
			return string.Format(RowInsertTemplate, TableName, "id, value", string.Format(ValueForInsertTemplate, pair.Key, pair.Value));
		}
	}
}
