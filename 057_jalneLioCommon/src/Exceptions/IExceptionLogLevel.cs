using jalneLio.Common.Exceptions;

namespace jalneLio.Common.Exceptions
{
    /// <summary>
    /// Представляет экспортируемный интерфейс ошибок, для которых можно задать уровень логгирования.
    /// </summary>
    public interface IExceptionLogLevel
    {
        /// <summary>
        /// Уровень логгирования для исключений данного типа.
        /// </summary>
        ApiExceptionLogLevel LogLevel { get; set; }
    }
}
