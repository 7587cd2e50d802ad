/*
 * Rewrites a schema update script so that every primary key it declares becomes nonclustered. The
 * rewrite is done once, in the constructor, and GetResult only returns the stored text.
 */
using System;
using System.Text.RegularExpressions;
using jalneLio.Common.Domain;

namespace daldeZa.MsSql
{
	internal class MsSqlCreateTableTransform : ISchemaUpdateScriptTransform
    {
        private readonly string transformedUpdateScript;

        public MsSqlCreateTableTransform(string updateScript)
        {
            if (string.IsNullOrWhiteSpace(updateScript))
                throw new ArgumentNullException("updateScript");

            transformedUpdateScript = GetTransformedScript(updateScript);
        }

        public string GetResult()
        {
            return transformedUpdateScript;
        }

        private static string GetTransformedScript(string sourceScript)
        {
            var createTableRegex = new Regex(@"(?i)\s*create\s+table\b.*");
            if (createTableRegex.IsMatch(sourceScript))
                return Regex.Replace(sourceScript, @"(?i)\b(primary\s+key)\b", "$1 nonclustered");
            throw new ArgumentException("updateScript " + sourceScript + " does not contain 'create table'");
        }
    }
}
