using System;
using System.Runtime.Serialization;
using jalneLio.Common;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
    /// <summary>
    /// Результат выполнения стадии выполнения задачи
    /// </summary>
    [DataContract]
    public class ScheduledTaskStageResult
    {
        /// <summary>
        /// Parameterless constructor for the serializer. It leaves StartedOn at its default value.
        /// </summary>
        public ScheduledTaskStageResult()
        {
        }

        /// <summary>
        /// Starts the stage clock at the current time with zero execution time. LastSessionStart is
        /// set only by StartIteration.
        /// </summary>
        public ScheduledTaskStageResult(string stage)
        {
            Stage = stage;
            StartedOn = SystemTime.NowOffset;
            ExecutionTime = 0;
        }

        /// <summary>
        /// Stage name.
        /// </summary>
        [DataMember]
        public string Stage { get; set; }

        /// <summary>
        /// When the stage began, set once by the constructor.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTimeOffset StartedOn { get; set; }

        /// <summary>
        /// Start of the current iteration. SetSuccess and SetError measure time from this point.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTimeOffset LastSessionStart { get; set; }

        /// <summary>
        /// Время выполнения стадии в мс
        /// </summary>
        [DataMember(IsRequired = false)]
        public int ExecutionTime { get; set; }

        /// <summary>
        /// Количество ошибок выполнения стадии
        /// </summary>
        [DataMember(IsRequired = true)]
        public int Fails { get; set; }

        /// <summary>
        /// Прогресс выполнения стадии в % от 0 до 100
        /// </summary>
        [DataMember(IsRequired = true)]
        public int Progress { get; set; }

        /// <summary>
        /// Кол-во итераций
        /// </summary>
        [DataMember]
        public int Iterations { get; set; }

        /// <summary>
        /// Последнее сообщение об ошибке
        /// </summary>
        [DataMember]
        public string LastErrorMessage { get; set; }

        /// <summary>
        /// Начало итерации
        /// </summary>
        public void StartIteration()
        {
            // Call this before SetSuccess or SetError. Otherwise LastSessionStart stays at its
            // default and the measured time would be huge.
            Iterations++;
            LastSessionStart = SystemTime.NowOffset;
        }

        /// <summary>
        /// Adds to the progress rather than replacing it. Callers pass the increment, and nothing
        /// here caps the total at 100.
        /// </summary>
        public void ReportProgress(int progress)
        {
            Progress += progress;
        }

        /// <summary>
        /// Задача выпонена успешно
        /// </summary>
        public void SetSuccess()
        {
            // Adds the time of this iteration in milliseconds, e.g. a 250 ms run raises
            // ExecutionTime from 1000 to 1250.
            ExecutionTime += (int)(SystemTime.NowOffset - LastSessionStart).TotalMilliseconds;
        }

        /// <param name="errorMessage">Сообщение об ошибке выполнения задачи</param>
        public void SetError(string errorMessage)
        {
            // Failed time is counted in ExecutionTime too, before the fail counter and message are
            // updated.
            ExecutionTime += (int)(SystemTime.NowOffset - LastSessionStart).TotalMilliseconds;
            ++Fails;
            LastErrorMessage = errorMessage;
        }
    }
}
