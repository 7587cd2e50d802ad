using System;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Распределитель записей между потребителями.
    /// </summary>
    public interface ILogManager
    {
        /// <summary>Возвращает или создаёт потребителя на основе типа.</summary>
        /// <param name="type">Тип.</param>
        /// <returns>Потребитель.</returns>
        ILog GetLogger(Type type);

        /// <summary>Возвращает или создаёт потребителя на основе имени.</summary>
        /// <param name="name">Имя.</param>
        /// <returns>Потребитель.</returns>
        ILog GetLogger(string name);
    }
}
