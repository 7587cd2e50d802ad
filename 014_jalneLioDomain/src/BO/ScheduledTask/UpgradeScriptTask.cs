/*
 * Defines the scheduled task whose parameters carry an SQL upgrade script and an optional name for
 * it. Only administrators may manage it, and at runtime the parameters check that the task's user
 * holds the administrator global role, throwing otherwise.
 */
using jalneLio.Common.Enums.ScheduledTasks;

using JetBrains.Annotations;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace jalneLio.Domain.BO.ScheduledTask
{
	/// <summary>
	/// Задача для выполнения скрипта обновления
	/// </summary>
	public class UpgradeScriptTask : ScheduledTask<UpgradeScriptTaskParameters>
	{
		protected UpgradeScriptTask()
		{
		}

		#region Overrides of ScheduledTask

		public override bool CanBeManaged(bool isAdmin, bool isSupport)
		{
			// The support flag is ignored, so support access alone never grants management.
			return isAdmin;
		}

		public override ScheduledTaskType TaskType => ScheduledTaskType.UpgradeScript;

		#endregion
	}

	[DataContract]
	public class UpgradeScriptTaskParameters : ScheduledTaskParameters
	{
		protected UpgradeScriptTaskParameters()
		{
		}

		public UpgradeScriptTaskParameters(string sqlUpgradeScript, string upgradeScriptName = null)
		{
			SqlUpgradeScript = sqlUpgradeScript;
			UpgradeScriptName = upgradeScriptName;
		}

		[DataMember(Name = "upgradeScriptName")]
		public string UpgradeScriptName { get; protected set; }

		[DataMember(Name = "sqlUpgradeScript")]
		public string SqlUpgradeScript { get; protected set; }

		#region Overrides of ScheduledTaskParameters

		/// <summary>
		/// The script content is not checked, so a null or empty script passes validation.
		/// </summary>
		public override void Validate()
		{
		}

		public override void CheckRuntimeParameters(ScheduledTask task)
		{
			CheckIsAdmin(task.UserName, "Only administrators can execute upgrade scripts.");
		}

		#endregion
	}
}
