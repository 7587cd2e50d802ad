/*
 * Chooses how a schema update script is transformed for SQLite. A script containing "create table"
 * anywhere, in any case, gets SqliteCreateTableTransform, and every other script gets
 * PassiveSchemaUpdateScriptTransform.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Hibernate.DAL.SchemaUpgrade;

namespace daldeZa.SQLite
{
    class SqliteSchemaUpdateScriptOperationsFactory : ISchemaUpdateScriptOperationsFactory
    {
        public ISchemaUpdateScriptTransform CreateTransform(string updateScript)
        {
            // Null, empty and whitespace-only scripts all throw ArgumentNullException.
            if (string.IsNullOrWhiteSpace(updateScript))
                throw new ArgumentNullException(nameof(updateScript));
            if (updateScript.IndexOf("create table", StringComparison.InvariantCultureIgnoreCase) >= 0)
                return new SqliteCreateTableTransform(updateScript);
            return new PassiveSchemaUpdateScriptTransform(updateScript);
        }
    }
}
