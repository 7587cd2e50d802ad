using System.Threading;

using Quartz;

namespace jalneLio.Common.Hibernate.PeriodicalTasks
{
    // Это аналог квартцового IJobExecutionContext
    public interface ISlimJobExecutionContext
    {
        /// <summary>
        /// Количество предыдущих запусков. Имеет смысл при неудачных запусках.
        /// </summary>
        int RefireCount { get; }
        /// <summary>
        /// Имя задачи. Ключ-идентификатор в планировщике, он же имя класса.
        /// Полезно, если логгер делаем иерархическим по задачам, например,  "Tasks.MyTask".
        /// </summary>
        string JobName { get; }
        /// <summary>
        /// The Quartz scheduler running this job, which a job can use to reach the scheduler.
        /// </summary>
        IScheduler Scheduler { get; }
        /// <summary>
        /// Токен останова
        /// </summary>
        CancellationToken CancellationToken { get; }
    }      
}
