namespace jalneLio.Common.Hibernate.PeriodicalTasks
{
    // Урезанная версия квартцового интерфейса. Нам не нужно никакая связь задач, для одной задачи
    // мы создаем отдельнуй кридантали, так будет понятнее разработчикам и понятнее шедулеру в случае
    // моментального и совпадающих по времени запуска нескольких одинковых задачах.
    public interface ISlimJob
    {
        /// <summary>
        /// Runs one job execution; the context supplies the retry count, the job name and a stop
        /// token.
        /// </summary>
        void Execute(ISlimJobExecutionContext context);
    }
}
