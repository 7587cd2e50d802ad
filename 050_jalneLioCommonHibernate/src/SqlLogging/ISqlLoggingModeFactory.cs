using System;

namespace jalneLio.Common.Hibernate.SqlLogging
{
    /// <summary>
    /// Управляет режимом логирования SQL-запросов
    /// </summary>
    public interface ISqlLoggingModeFactory
    {
        /// <summary>
        /// Включить режим логирования для заданной организации
        /// </summary>
        /// <param name="orgOrNetId"> ID организации или компании, под которой работает сотрудник </param>
        /// <param name="logEverything">true = логировать всё</param>
        /// <param name="logInCommonLog">true = писать еще и в общий лог</param>
        void Set(Guid orgOrNetId, bool logEverything, bool logInCommonLog);

        /// <summary>
        /// Сбросить до настроек по умолчанию
        /// </summary>
        /// <param name="orgOrNetId"> ID организации или компании </param>
        void Reset(Guid orgOrNetId);

        /// <summary>
        /// Сбросить настройки всех организаций до настроек по умолчанию
        /// </summary>
        void ResetAll();

        /// <summary>
        /// Получить идентификаторы организаций, для которых задан режим логирования
        /// </summary>
        /// <returns>Массив идентификаторов организаций</returns>
        Guid[] GetAllOrganizationIds();
    }
}
