namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Интерфейс системы логирования info-сообщений.
    /// </summary>
    public interface ILogInfo
    {
        /// <summary>Возвращает или задает значение, указывающее, доступны ли журналы уровня Info.</summary>
        bool IsInfoEnabled { get; set; }

        /// <summary>Отображает сообщение уровня приоритета Info.</summary>
        /// <param name="message">Сообщение.</param>
        void Info(string message);

        /// <summary>Отображает сообщение уровня приоритета Info с использованием шаблона.</summary>
        /// <param name="messageTemplate">Шаблон</param>
        /// <param name="propertyValues">Параметры шаблона.</param>
        void Info(string messageTemplate, params object[] propertyValues);

        /// <summary>Позволяет по условию вызвать одно из вызванных методов, чтобы минимизировать нагрузку на логер.</summary>
        ILogInfo IfInfo { get; }
    }
}
