/*
 * A scheduled job reads the PosSettings singleton inside a transaction and logs it. It writes NULL
 * when no settings exist, so their absence does not stop the job.
 */
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.PeriodicalTasks;
using jalneLio.Common.Logging;

using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Host.Jobs
{
	internal sealed class LogPosSettingsJob : BaseJob
	{
		private static readonly ILog log = DaldeZaLogManager.GetLogger(typeof(LogPosSettingsJob));

		protected override void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
		{
			SessionManager.RunTransacted(session =>
			{
				var posSettings = session.TryGetSingleton<PosSettings>();

				log.InfoFormat("Current PosSettings: {0}", posSettings != null ? posSettings.ToString() : "NULL");
			});
		}
	}
}
