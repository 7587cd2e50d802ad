using System;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Интерфейс системы логирования.
    /// </summary>
    public interface ILog : ILogInfo, ILogDebug
    {
        /// <summary>Отображает сообщение уровня приоритета Trace.</summary>
        /// <param name="message">Сообщение.</param>
        void Trace(string message);

        /// <summary>Отображает сообщение уровня приоритета Trace с использованием шаблона.</summary>
        /// <param name="messageTemplate">Шаблон</param>
        /// <param name="propertyValues">Параметры шаблона.</param>
        void Trace(string messageTemplate, params object[] propertyValues);

        /// <summary>Возвращает значение, указывающее, доступны ли журналы уровня Trace.</summary>
        bool IsTraceEnabled { get; }


        /// <summary>Отображает сообщение уровня приоритета Warn.</summary>
        /// <param name="message">Сообщение.</param>
        void Warn(string message);

        /// <summary>Отображает сообщение и исключение уровня приоритета Warn.</summary>
        /// <param name="message">Сообщение.</param>
        /// <param name="exception">Исключение.</param>
        void Warn(string message, Exception exception);

        /// <summary>Отображает сообщение уровня приоритета Warn с использованием шаблона.</summary>
        /// <param name="messageTemplate">Шаблон</param>
        /// <param name="propertyValues">Параметры шаблона.</param>
        void Warn(string messageTemplate, params object[] propertyValues);

        /// <summary>Отображает сообщение и исключение уровня приоритета Warn с использованием шаблона.</summary>
        /// <param name="exception">Исключение.</param>
        /// <param name="messageTemplate">Шаблон</param>
        /// <param name="propertyValues">Параметры шаблона.</param>
        void Warn(Exception exception, string messageTemplate, params object[] propertyValues);


        /// <summary>Отображает сообщение уровня приоритета Error.</summary>
        /// <param name="message">Сообщение.</param>
        void Error(string message);

        /// <summary>Отображает сообщение и исключение уровня приоритета Error.</summary>
        /// <param name="message">Сообщение.</param>
        /// <param name="exception">Исключение.</param>
        void Error(string message, Exception exception);

        /// <summary>Отображает сообщение уровня приоритета Error с использованием шаблона.</summary>
        /// <param name="messageTemplate">Шаблон</param>
        /// <param name="propertyValues">Параметры шаблона.</param>
        void Error(string messageTemplate, params object[] propertyValues);

        /// <summary>Отображает сообщение и исключение уровня приоритета Error с использованием шаблона.</summary>
        /// <param name="exception">Исключение.</param>
        /// <param name="messageTemplate">Шаблон</param>
        /// <param name="propertyValues">Параметры шаблона.</param>
        void Error(Exception exception, string messageTemplate, params object[] propertyValues);

        /// <summary>Отображает сообщение уровня приоритета Fatal.</summary>
        /// <param name="message">Сообщение.</param>
        void Fatal(string message);

        /// <summary>Отображает сообщение и исключение уровня приоритета Fatal.</summary>
        /// <param name="message">Сообщение.</param>
        /// <param name="exception">Исключение.</param>
        void Fatal(string message, Exception exception);

        /// <summary>Отображает сообщение уровня приоритета Fatal с использованием шаблона.</summary>
        /// <param name="messageTemplate">Шаблон</param>
        /// <param name="propertyValues">Параметры шаблона.</param>
        void Fatal(string messageTemplate, params object[] propertyValues);

        /// <summary>Отображает сообщение и исключение уровня приоритета Fatal с использованием шаблона.</summary>
        /// <param name="exception">Исключение.</param>
        /// <param name="messageTemplate">Шаблон</param>
        /// <param name="propertyValues">Параметры шаблона.</param>
        void Fatal(Exception exception, string messageTemplate, params object[] propertyValues);


        /// <summary>
        /// Добавляет свойство к каждому последующему вызову журналирования в текущем потоке,
        /// пока свойство не будет удалено через вызов Dispose возвращаемого объекта.
        /// </summary>
        /// <param name="key">Ключ добавляемого свойства.</param>
        /// <param name="value">Значение добавляемого свойства.</param>
        /// <returns>Объект, реализующий интерфейс IDisposable, который необходимо вызвать для удаления свойства.</returns>
        IDisposable TryPushProperty(string key, string value);
    }
}
