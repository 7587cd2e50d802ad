namespace jalneLio.Common.Domain.CompanyDataSync
{
    using System.Collections.Generic;

    /// <summary>
    /// Ответ на запрос получения сущностей.
    /// </summary>
    /// <typeparam name="T">Тип ожидаемой сущности.</typeparam>
    public class CompanyDataSyncResponse<T>
    {
        /// <summary>
        /// Private so responses are created only through GetDataResponse or CacheResolvedResponse.
        /// </summary>
        private CompanyDataSyncResponse(IEnumerable<T> entities, bool isFromCache)
        {
            this.Entities = entities;
            this.IsFromCache = isFromCache;
        }

        /// <summary>
        /// Получить ответ, содержащий сущности.
        /// </summary>
        /// <returns>Ответ, содержащий сущности.</returns>
        public static CompanyDataSyncResponse<T> GetDataResponse(IEnumerable<T> data) => new CompanyDataSyncResponse<T>(data, false);

        /// <summary>
        /// Сущности, принятые с сервера.
        /// </summary>
        public IEnumerable<T> Entities { get; }

        /// <summary>
        /// Содержит ли ответ кэшируемые данные.
        /// </summary>
        public bool IsFromCache { get; }

        /// <summary>
        /// Пустой ответ, означающий, что данные взяты из кэша.
        /// </summary>
        public static CompanyDataSyncResponse<T> CacheResolvedResponse { get; } = new CompanyDataSyncResponse<T>(new T[0], true);
    }
}
