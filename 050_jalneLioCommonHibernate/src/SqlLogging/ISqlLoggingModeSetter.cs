using System;

namespace jalneLio.Common.Hibernate.SqlLogging
{
    /// <summary>
    /// Интерфейс для определения режима логирования запросов;
    /// будет реализован для определения режима логирования
    /// в зависимости от различных условий, таких как,
    /// например, id организации.
    /// </summary>
    public interface ISqlLoggingModeSetter
    {
        /// <summary>
        /// Returns the SQL logging mode for the given organization or company id.
        /// </summary>
        SqlLoggingMode SetSqlLoggingMode(Guid orgOrNetId);
    }
}
