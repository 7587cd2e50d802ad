using jalneLio.Common.Domain.DAL;

namespace jalneLio.Common.Hibernate.PeriodicalTasks.Interfaces
{
    /// <summary>
    /// Интерфейс для задач, работающих с БД только на чтение
    /// (умолчательное поведение - на запись и чтение).
    /// </summary>
    public interface IReadOnlyJob
    {
        /// <summary>
        /// Session manager for a job that only reads from the database.
        /// </summary>
        ISessionManager ReadOnlySessionManager { get; set; }
    }
}
