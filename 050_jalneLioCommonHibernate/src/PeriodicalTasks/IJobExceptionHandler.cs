using System;

namespace jalneLio.Common.Hibernate.PeriodicalTasks
{
    /// <summary>
    /// Интерфейс для обработки исключения, возникшего при обработке задачи.
    /// Обрабатывающий класс должен быть зарегистрирован
    /// в системе инжекции зависимостей.
    /// </summary>
    public interface IJobExceptionHandler
    {
        /// <summary>
        /// Функция обработки исключения
        /// </summary>
        /// <param name="ex"> Исключение </param>
        void Fire(Exception ex);
        /// <summary>
        /// Получить последнее залогированное исключение в текущем потоке.
        /// </summary>
        Exception LastException { get; }
    }
}
