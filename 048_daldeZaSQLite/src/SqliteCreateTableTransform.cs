using System;
using System.Text.RegularExpressions;
using jalneLio.Common.Domain;

namespace daldeZa.SQLite
{
	/// <summary>
	/// Трансформатор скрипта для обновления структуры СУБД Sqlite.
	/// Предоставляет возможность трансформировать скрипт обновления,
	/// если сценарий sqlite отличается от sql-серверовского. Разпознается только
	/// скрипт "create table..." 
	/// </summary>
	/// <remarks>
	/// В силу особенностей sqlite данный класс не умеет распознавать скриптов для других команд,
	/// таких как alter table drop/alter/add либо create index, drop table.
	/// По таким скриптам валидация не выполняется
	/// </remarks>
	class SqliteCreateTableTransform : ISchemaUpdateScriptTransform
	{
		/// <summary>
		/// Конструкор класса
		/// </summary>
		/// <param name="updateScript"></param>
		public SqliteCreateTableTransform(string updateScript)
		{
			// Null, empty and whitespace-only scripts are all rejected before the pattern is
			// tried.
			if (String.IsNullOrWhiteSpace(updateScript))
			{
				throw new ArgumentNullException("updateScript");
			}

			ValidateScript(updateScript);
			// The script is stored unchanged; this class only validates and never rewrites.
			transformedUpdateScript = updateScript;
		}

		public string GetResult()
		{
			return transformedUpdateScript;
		}

		private static void ValidateScript(string sourceScript)
		{
			// The pattern is unanchored, so a script matches if "create table" appears anywhere in
			// it, not only at the start.
			var createTableRegex = new Regex(@"(?i)\s*create\s+table\b.*");
			if (!createTableRegex.IsMatch(sourceScript))
			{
				throw new ArgumentException("updateScript " + sourceScript + " does not contain 'create table'");
			}
		}

		private readonly string transformedUpdateScript;
	}
}
