using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.ScheduledTask;

using NHibernate;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Интерфейс репозитория хранилища данных отложенных задач
    /// </summary>
    public interface IScheduledTaskDataRepository : IRepository<ScheduledTaskData, long>
    {
        /// <summary>
        /// Получает все данные задачи, которые еще не обработаны
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="taskId">Id задачи</param>
        /// <param name="amount">Сколько данных получить</param>
        /// <returns>Данные задачи</returns>
        IList<ScheduledTaskData> GetNotProcessed(ISession session, int taskId, int amount);

        /// <summary>
        /// Получает все данные задачи, которые еще не обработаны. Отмечает данные как взятые в работу
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="taskId">Id задачи</param>
        /// <param name="amount">Сколько данных получить</param>
        /// <returns>Данные задачи</returns>
        IList<ScheduledTaskData> GetNotProcessedAndLock(ISession session, int taskId, int amount);

        /// <summary>
        ///  Удаляет все данные задачи
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="taskId">Id задачи</param>
        /// <returns>Количество удаленных данных</returns>
        int RemoveByTask(ISession session, int taskId);

        /// <summary>
        /// Получает все данные задачи
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="taskId">Id задачи</param>
        /// <param name="processingResult">Результат обработки</param>
        /// <param name="page">Текущая страница</param>
        /// <param name="pageSize">Размер страницы. Если 0, то вернётся всё</param>
        /// <returns>Данные задачи</returns>
        IList<ScheduledTaskData> GetAllByTask(ISession session, int taskId, ScheduledTaskDataProcessingResult processingResult, int page = 0, int pageSize = 0);

        /// <summary>
        /// Получает все данные задачи
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="taskId">Id задачи</param>
        /// <param name="page">Текущая страница</param>
        /// <param name="pageSize">Размер страницы. Если 0, то вернётся всё</param>
        /// <returns>Данные задачи</returns>
        IList<ScheduledTaskData> GetAllByTask(ISession session, int taskId, int page = 0, int pageSize = 0);

        /// <summary>
        /// Обновляет информацию об обработке данных задачи
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="dataToUpdate">Данные для обновления</param>
        void UpdateProcessingInfo(ISession session, HashSet<TaskDataDto> dataToUpdate);

        /// <summary>
        /// Stores the given data string for the task, creating a record or updating an existing
        /// one; which record is matched is decided by the implementation.
        /// </summary>
        void CreateOrUpdate(ISession session, int taskId, string data);
    }
}
