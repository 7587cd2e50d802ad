/*
 * Scheduled job that, inside a session transaction, reads the single PosSettings record and logs
 * it at info level, writing NULL when no record is found.
 */
using midaRex.Pos.Synchronization.Jobs;
using jalneLio.Common;
using NHibernate;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Common.Jobs
{
    /// <summary>
    /// Читает текущее значение записи для пос-терминала из таблицы PosSettings
    /// </summary>
    public sealed class LogPosSettingsJob : BaseJob
    {
        private static readonly ILog log = DaldeZaLogManager.GetLogger(typeof(LogPosSettingsJob));

        protected override void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
        {
            SessionManager.RunTransacted(session =>
            {
                // A null result is logged as the text NULL instead of throwing.
                var currentPosSettings = session.TryGetSingleton<PosSettings>();
                log.InfoFormat("Current PosSettings: {0}", currentPosSettings?.ToString() ?? "NULL");
            });
        }
    }
}
