using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
    /// <summary>
    /// Full view of one scheduled task for display and management.
    /// </summary>
    [DataContract]
    // ReSharper disable once UnusedMember.Global
    public class ScheduledTaskInfo
    {
        /// <summary>
        /// Public parameterless constructor for serializers and object initializers.
        /// </summary>
        public ScheduledTaskInfo()
        {
        }

        /// <summary>
        /// Fills every property in one call. StatusName is passed in separately and is not derived
        /// from status here.
        /// </summary>
        public ScheduledTaskInfo(
            int id,
            string taskType,
            byte priority,
            DateTimeOffset createdOn,
            string companyName,
            string user,
            ScheduledTaskStatus status,
            string statusName,
            DateTimeOffset? lastExecuted,
            int? executionTime,
            long totalExecutionTime,
            int fails,
            int totalFails,
            int maxFails,
            int executions,
            int batchSize,
            string stage,
            int progress,
            string parameters,
            string error,
            string results,
            string description,
            SessionType sessionType,
            int? waitLockTimeout,
            string statistics,
            bool canManageTask)
        {
            Id = id;
            TaskType = taskType;
            Priority = priority;
            CreatedOn = createdOn;
            CompanyName = companyName;
            User = user;
            Status = status;
            StatusName = statusName;
            LastExecuted = lastExecuted;
            ExecutionTime = executionTime;
            TotalExecutionTime = totalExecutionTime;
            Fails = fails;
            TotalFails = totalFails;
            MaxFails = maxFails;
            Executions = executions;
            BatchSize = batchSize;
            Stage = stage;
            Progress = progress;
            Parameters = parameters;
            Error = error;
            Results = results;
            Description = description;
            SessionType = sessionType;
            WaitLockTimeout = waitLockTimeout;
            Statistics = statistics;
            CanManageTask = canManageTask;
        }

        /// <summary>
        /// Task id.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int Id { get; set; }

        /// <summary>
        /// Тип задачи
        /// </summary>
        [DataMember(IsRequired = true)]
        public string TaskType { get; set; }

        /// <summary>
        /// A byte, so the priority must lie between 0 and 255.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte Priority { get; set; }

        /// <summary>
        /// Creation time with its offset.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTimeOffset CreatedOn { get; set; }

        /// <summary>
        /// Наименование сети
        /// </summary>
        [DataMember(IsRequired = true)]
        public string CompanyName { get; set; }

        /// <summary>
        /// Имя пользователя
        /// </summary>
        [DataMember(IsRequired = true)]
        public string User { get; set; }

        /// <summary>
        /// Статус
        /// </summary>
        [DataMember(IsRequired = true)]
        public ScheduledTaskStatus Status { get; set; }

        /// <summary>
        /// Имя статуса EnumHelper.GetName(Status)
        /// </summary>
        [DataMember(IsRequired = true)]
        public string StatusName { get; set; }

        /// <summary>
        /// Дата последнего выполнения задачи
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateTimeOffset? LastExecuted { get; set; }

        /// <summary>
        /// Время выполнения задачи, мс
        /// </summary>
        [DataMember(IsRequired = false)]
        public int? ExecutionTime { get; set; }

        /// <summary>
        /// Суммарное время выполнения задачи, мс
        /// </summary>
        [DataMember(IsRequired = false)]
        public long TotalExecutionTime { get; set; }

        /// <summary>
        /// Количество ошибок выполнения задачи
        /// </summary>
        [DataMember(IsRequired = true)]
        public int Fails { get; set; }

        /// <summary>
        /// Всего ошибок выполнения задачи
        /// </summary>
        [DataMember(IsRequired = true)]
        public int TotalFails { get; set; }

        /// <summary>
        /// Максимальное количество ошибок выполнения задачи
        /// </summary>
        [DataMember(IsRequired = true)]
        public int MaxFails { get; set; }

        /// <summary>
        /// Number of times the task has run.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int Executions { get; set; }

        /// <summary>
        /// Size of the batch processed in one run.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int BatchSize { get; set; }

        /// <summary>
        /// Тип сессии
        /// </summary>
        [DataMember(IsRequired = false)]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public SessionType SessionType { get; set; }

        /// <summary>
        /// Таймаут ожидания лока, с
        /// </summary>
        [DataMember(IsRequired = false)]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public int? WaitLockTimeout { get; set; }

        /// <summary>
        /// Стадия, на которой проходит выполнение
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Stage { get; set; }

        /// <summary>
        /// Прогресс выполнения задачи: 100% - выполнена
        /// </summary>
        [DataMember(IsRequired = true)]
        public int Progress { get; set; }

        /// <summary>
        /// Описание входных параметров
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Parameters { get; set; }

        /// <summary>
        /// Ошибка выполнения
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Error { get; set; }

        /// <summary>
        /// Результаты выполнения
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Results { get; set; }

        /// <summary>
        /// Записи статистики
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Statistics { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Whether the current user can manage this task. It is required, so it is always sent.
        /// </summary>
        [DataMember(IsRequired = true)]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public bool CanManageTask { get; set; }
    }
}
