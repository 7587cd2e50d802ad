/*
 * Holds one record of a script that was run, with the time it ran and a version string, on top of
 * BaseEntity.
 */
using System;

namespace jalneLio.Common.Domain.BO.DB
{
	/// <summary>
	/// Executed Script
	/// </summary>
	public class ExecutedScript : BaseEntity
	{
		protected ExecutedScript()
		{
		}

		public ExecutedScript(string script, DateTime whenExecuted, string version)
		{
			Script = script;
			WhenExecuted = whenExecuted;
			Version = version;
		}

		public virtual string Script { get; set; }

		public virtual DateTime WhenExecuted { get; set; }

		public virtual string Version { get; set; }
	}
}
