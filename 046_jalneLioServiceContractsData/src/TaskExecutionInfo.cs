using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// DataContract информации о выполнении задачи
    /// </summary>
    [DataContract]
    public class TaskExecutionInfo
    {
        /// <summary>
        /// Защищенный конструктор для использования в потомках
        /// </summary>
        protected TaskExecutionInfo()
        {
        }

        /// <summary>
        /// Конструктор информации о выполнении задачи
        /// </summary>
        public TaskExecutionInfo(DateTimeOffset finishAt, int batchSize, int progress, int total, string stepName)
        {
            // Both constructors start with Success = false; callers set it once the task finishes.
            // Completed also stays false.
            Success = false;
            FinishAt = finishAt;
            BatchSize = batchSize;
            Progress = progress;
            Total = total;
            StepName = stepName;
        }

        /// <summary>
        /// Конструктор информации о выполнении задачи
        /// </summary>
        public TaskExecutionInfo(string errorMessage)
        {
            // The error constructor leaves FinishAt at default(DateTimeOffset) and all counters at
            // 0.
            Success = false;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Время старта задачи
        /// </summary>
        [DataMember(Name = "startedAt")]
        public DateTimeOffset FinishAt { get; set; }

        /// <summary>
        /// Размер пакета
        /// </summary>
        [DataMember(Name = "batchSize")]
        public int BatchSize { get; set; }

        /// <summary>
        /// Признак удачного завершения обработки
        /// </summary>
        [DataMember(Name = "success")]
        public bool Success { get; set; }

        /// <summary>
        /// Признак завершения выполнения задачи всей целиком
        /// </summary>
        [DataMember(Name = "completed")]
        public bool Completed { get; set; }

        /// <summary>
        /// Признак того, что задача выполнилась с ошибкой в предыдущий раз и ее выполнение было остановлено
        /// </summary>
        [DataMember(Name = "previousExecutionFailed")]
        public bool PreviousExecutionFailed { get; set; }

        /// <summary>
        /// Текущий прогресс
        /// </summary>
        [DataMember(Name = "progress")]
        public int Progress { get; set; }

        /// <summary>
        /// Всего для обработки
        /// </summary>
        [DataMember(Name = "total")]
        public int Total { get; set; }

        /// <summary>
        /// Локализованное имя шага
        /// </summary>
        [DataMember(Name = "stepName")]
        public string StepName { get; set; }

        /// <summary>
        /// Filled by the error constructor. Progress constructors leave it null.
        /// </summary>
        [DataMember(Name = "errorMessage")]
        public string ErrorMessage { get; set; }
    }
}
