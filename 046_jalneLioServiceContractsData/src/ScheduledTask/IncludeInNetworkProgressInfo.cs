using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
    /// <summary>
    /// Информация о прогрессе административной задачи: "Включить в сеть"
    /// </summary>
    [DataContract]
    public class IncludeInNetworkProgressInfo
    {
        /// <summary>
        /// Protected, for serializers and subclasses only.
        /// </summary>
        protected IncludeInNetworkProgressInfo()
        {
        }

        /// <summary>
        /// Fills every field in one call. Id is the row of the task in the ScheduledTasks table.
        /// </summary>
        public IncludeInNetworkProgressInfo(
            int id,
            string crmId,
            string oldCrmId,
            ScheduledTaskStatus status,
            DateTimeOffset? lastExecuted,
            long totalExecutionTime,
            int fails,
            int executions,
            string stage,
            string error)
        {
            Id = id;
            CrmId = crmId;
            OldCrmId = oldCrmId;
            Status = status;
            LastExecuted = lastExecuted;
            TotalExecutionTime = totalExecutionTime;
            Fails = fails;
            Executions = executions;
            Stage = stage;
            Error = error;
        }

        /// <summary>
        /// Идентификатор задачи в таблице ScheduledTasks
        /// </summary>
        [DataMember(IsRequired = true)]
        public int Id { get; set; }

        /// <summary>
        /// Optional, so it may be null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string CrmId { get; set; }

        /// <summary>
        /// Optional, so it may be null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string OldCrmId { get; set; }

        /// <summary>
        /// Required, so it is always sent, even when it holds the default enum value.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ScheduledTaskStatus Status { get; set; }

        /// <summary>
        /// Дата последнего выполнения задачи
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateTimeOffset? LastExecuted { get; set; }

        /// <summary>
        /// Время выполнения задачи, мс
        /// </summary>
        [DataMember(IsRequired = false)]
        public long TotalExecutionTime { get; set; }

        /// <summary>
        /// Количество ошибок выполнения задачи
        /// </summary>
        [DataMember(IsRequired = true)]
        public int Fails { get; set; }

        /// <summary>
        /// Количество повторений задачи
        /// </summary>
        [DataMember(IsRequired = true)]
        public int Executions { get; set; }

        /// <summary>
        /// Стадия, на которой проходит выполнение
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Stage { get; set; }

        /// <summary>
        /// Ошибка выполнения
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Error { get; set; }
    }
}
