/*
 * Picks a transform for a schema update script: scripts containing "create table" in any letter
 * case get MsSqlCreateTableTransform, and all other scripts get
 * PassiveSchemaUpdateScriptTransform.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Hibernate.DAL.SchemaUpgrade;

namespace daldeZa.MsSql
{
    class MsSqlSchemaUpdateScriptOperationsFactory : ISchemaUpdateScriptOperationsFactory
    {
        public ISchemaUpdateScriptTransform CreateTransform(string updateScript)
        {
            // Null, empty or whitespace-only scripts all throw ArgumentNullException.
            if (String.IsNullOrWhiteSpace(updateScript))
            {
                throw new ArgumentNullException("updateScript");
            }

            if (updateScript.ToLower().Contains("create table"))
            {
                return new MsSqlCreateTableTransform(updateScript);
            }

            return new PassiveSchemaUpdateScriptTransform(updateScript);
        }
    }

}
