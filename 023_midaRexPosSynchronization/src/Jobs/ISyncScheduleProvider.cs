using System;

namespace midaRex.Pos.Synchronization.Jobs
{
    /// <summary>
    /// Базовый тик для любой синхронизации, если сервер не присылает настроек синхронизации
    /// </summary>
    public interface ISyncScheduleProvider
    {
        /// <summary>
        /// Получить интервал до следующей синхронизации
        /// </summary>
        TimeSpan GetNextInterval();
    }
}
