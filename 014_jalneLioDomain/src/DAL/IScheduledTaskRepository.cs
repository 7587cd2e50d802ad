using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Domain.BO.ScheduledTask;

using NHibernate;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Интерфейс репозитория для доступа к отложенным задачам
    /// </summary>
    public interface IScheduledTaskRepository : IRepository<ScheduledTask, int>
    {
        /// <summary>
        /// Возвращает все задачи по компании
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="companyId">Id компании</param>
        /// <returns>Задачи</returns>
        IList<ScheduledTask> GetByCompany(ISession session, Int16 companyId);

        /// <summary>
        /// Возвращает все задачи по компании и по статусам
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="companyId">Идентификатор выбранной компании</param>
        /// <param name="statuses">Статусы задач</param>
        /// <returns>Задачи выбранной компании с заданными статусами</returns>
        IList<T> GetByCompanyAndStatuses<T>(ISession session, Int16 companyId, ScheduledTaskStatus[] statuses) where T : ScheduledTask;

        /// <summary>
        /// Возвращает все задачи по компании
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="companyId">Id компании</param>
        /// <typeparam name="T">Тип задачи</typeparam>
        /// <returns>Задачи</returns>
        IList<T> GetByCompany<T>(ISession session, Int32 companyId) where T : ScheduledTask;

        /// <summary>
        /// Возвращает последнюю созданную задачу по компании определенного типа
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="companyId">Идентификатор выбранной компании</param>
        /// <typeparam name="T">Тип задачи</typeparam>
        /// <returns>Последняя созданная задача по компании определенного типа. Если такой нет, то будет брошено исключение.</returns>
        T GetLastCreatedByCompany<T>(ISession session, Int32 companyId) where T : ScheduledTask;

        /// <summary>
        /// Возвращает последнюю созданную задачу по компании определенного типа
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="companyId">Идентификатор выбранной компании</param>
        /// <typeparam name="T">Тип задачи</typeparam>
        /// <returns>Последняя созданная задача по компании определенного типа</returns>
        T TryGetLastCreatedByCompany<T>(ISession session, Int32 companyId) where T : ScheduledTask;

        /// <summary>
        /// Пытается найти задачу, которую можно выполнять.
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="currentTime">Текущее время</param>
        /// <param name="minAllowedComplexity">Минимальная сложность задачи</param>
        /// <param name="availableTaskTypes">Доступные типы задач</param>
        /// <param name="excludeTaskIds">Id задач, которые нужно исключить из поиска</param>
        /// <returns>Задача, если нашла, или null, если не нашла</returns>
        ScheduledTask TryGetExecutableByPriority(ISession session, DateTimeOffset currentTime, ScheduledTaskComplexity minAllowedComplexity, ScheduledTaskType[] availableTaskTypes, Int32[] excludeTaskIds = null);

        /// <summary>
        /// Пытается найти id и тип задач которые можно выполнять в порядке приоритета.
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="currentTime">Текущее время</param>
        /// <param name="minAllowedComplexity">Минимальная сложность задачи</param>
        /// <param name="availableTaskTypes">Доступные типы задач</param>
        /// <param name="excludeTaskIds">Id задач, которые нужно исключить из поиска</param>
        /// <param name="tasksLimit">Количество задач, которые нужно вернуть. Если null, возвращает все задачи</param>
        /// <returns>Id задачи, если нашла, или пустой список, если не нашла</returns>
        IList<ScheduledTaskIdAndType> TryGetExecutableIdsByPriority(
            ISession session,
            DateTimeOffset currentTime,
            ScheduledTaskComplexity minAllowedComplexity,
            ScheduledTaskType[] availableTaskTypes,
            Int32[] excludeTaskIds = null,
            Int32? tasksLimit = null);
        
        /// <summary>
        /// Возвращает задачи, которые выполняются
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <returns>Выполняющиеся задачи</returns>
        IList<ScheduledTask> GetInProgress(ISession session);

        /// <summary>
        /// Возвращает задачи по статусам. Возвращает только BackgroundTask. Для получения других задач используйте getByStatuses для T
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="statuses">Статусы задач</param>
        /// <param name="userName">Логин пользователя, для которого сформирована задача</param>
        /// <returns>Задачи</returns>
        IList<ScheduledTask> GetByStatuses(ISession session, ScheduledTaskStatus[] statuses, string userName = null);

        /// <summary>
        /// Возвращает задачи по статусам
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="statuses">Статусы задач</param>
        /// <param name="userName">Логин пользователя, для которого сформирована задача</param>
        /// <typeparam name="T">Тип задачи</typeparam>
        /// <returns>Задачи</returns>
        IList<T> GetByStatuses<T>(ISession session, ScheduledTaskStatus[] statuses, string userName = null) where T : ScheduledTask;

        /// <summary>
        /// Возвращает задачи по описанию задачи
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="description">Описание задачи</param>
        /// <returns>Задачи</returns>
        IList<ScheduledTask> GetByDescription(ISession session, string description);

        /// <summary>
        /// Выполняет поиск задач данного типа и с данными статусами по компании
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="companyId">Id компании</param>
        /// <param name="excludeTaskId">Id задачи, которую надо исключить из поиска</param>
        /// <param name="types">Типы задач</param>
        /// <param name="statuses">Статусы задач</param>
        /// <returns>Существуют ли задачи с такими признаками</returns>
        bool HasTasks(ISession session, Int16 companyId, Int32 excludeTaskId, ScheduledTaskType[] types, ScheduledTaskStatus[] statuses);

        /// <summary>
        /// Выполняет поиск задач данного типа и с данными статусами по компании
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="companyId">Id компании</param>
        /// <param name="types">Типы задач</param>
        /// <param name="statuses">Статусы задач</param>
        /// <returns>Существуют ли задачи с такими признаками</returns>
        bool HasTasks(ISession session, Int16 companyId, ScheduledTaskType[] types, ScheduledTaskStatus[] statuses);

        /// <summary>
        /// Выполняет поиск задач данного типа и с данными статусами по компании
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="companyId">Id компании</param>
        /// <param name="statuses">Статусы задач</param>
        /// <returns>Существуют ли задачи с такими признаками</returns>
        bool HasTasks(ISession session, Int16 companyId, ScheduledTaskStatus[] statuses);

        /// <summary>
        /// Выполняет поиск задач, которые могут выполниться данного типа и с данными статусами по компании
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="companyId">Id компании</param>
        /// <param name="types">Типы задач</param>
        /// <returns>Существуют ли задачи с такими признаками</returns>
        bool HasPossiblyExecutableTasks(ISession session, Int16 companyId, ScheduledTaskType[] types);

        /// <summary>
        /// Like HasTasks, but tasks that belong to the same chain as taskIdFromChain are not
        /// counted, and only tasks created at or after minimalTasksCreationTime are considered.
        /// </summary>
        bool HasTasksExceptTasksInChain(ISession session, Int16 companyId, Int32 taskIdFromChain, DateTimeOffset minimalTasksCreationTime, ScheduledTaskType[] types, ScheduledTaskStatus[] statuses);
        
        /// <summary>
        /// Выполняет поиск компаний, по которым есть задачи, удовлетворяющие условиям
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="companyId">id компаний</param>
        /// <param name="statuses">Статусы задач</param>
        /// <returns>id компаний</returns>
        IList<Int16> GetCompaniesWithTasks(ISession session, IEnumerable<Int16> companyId, ScheduledTaskStatus[] statuses);

        /// <summary>
        /// Выполняет поиск компаний, по которым есть задачи, удовлетворяющие условиям
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="companyIds">id компаний</param>
        /// <param name="types">Тип задачи</param>
        /// <param name="statuses">Статусы задач</param>
        /// <returns>id компаний</returns>
        IList<Int16> GetCompaniesWithTasks(ISession session, IEnumerable<Int16> companyIds, ScheduledTaskType[] types, ScheduledTaskStatus[] statuses);
        
        /// <summary>
        /// Сжимает json-поля в таблице и проставляет выбранное поле в значение по выбранному фильтру.
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <param name="batchSize">Размер батча</param>
        /// <param name="tableName">Имя таблицы</param>
        /// <param name="filterSet">Условия фильтра</param>
        /// <param name="fieldNames">Имена сжимаемых колонок</param>
        /// <param name="setAfterUpdateFieldName">Наименование колонки, которую нужно записать после обработки</param>
        /// <param name="setAfterUpdateValue">Новое значение данной колонки</param>
        /// <returns>Количество сжатых записей</returns>
        Int32 CompressJsonFields(
            ISession session,
            Int32 batchSize,
            String tableName,
            Service.Contracts.Common.FilterSet filterSet,
            String[] fieldNames,
            String setAfterUpdateFieldName,
            Object setAfterUpdateValue
        );

        /// <summary>
        /// Returns the scheduled tasks that run upgrade scripts and are still active.
        /// </summary>
        IList<BO.ScheduledTask.ScheduledTask> GetActiveUpgradeScriptScheduledTasks(ISession session);
        
        /// <summary>
        /// Returns tasks of type T that carry the given external id; several tasks may share one
        /// external id, so a list is returned.
        /// </summary>
        IList<T> GetByExternalId<T>(ISession session, string externalId) where T : ScheduledTask;

        /// <summary>
        /// Tells whether the network with this id has tasks that include an organization in the
        /// network.
        /// </summary>
        bool HasIncludeOrganizationInNetworkTasks(ISession session, Guid networkId);
    }
}
