namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Интерфейс системы логирования debug-сообщений.
    /// </summary>
    public interface ILogDebug
    {
        /// <summary>Отображает сообщение уровня приоритета Debug.</summary>
        /// <param name="message">Сообщение.</param>
        void Debug(string message);

        /// <summary>Отображает сообщение уровня приоритета Debug с использованием шаблона.</summary>
        /// <param name="messageTemplate">Шаблон</param>
        /// <param name="propertyValues">Параметры шаблона.</param>
        void Debug(string messageTemplate, params object[] propertyValues);

        /// <summary>Возвращает значение, указывающее, доступны ли журналы уровня Debug.</summary>
        bool IsDebugEnabled { get; }

        /// <summary>Позволяет по условию вызвать одно из вызванных методов, чтобы минимизировать нагрузку на логер.</summary>
        ILogDebug IfDebug { get; }
    }
}
