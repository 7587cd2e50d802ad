using jalneLio.Domain.BO.Api;
using NHibernate;

namespace jalneLio.Domain.DAL.Api
{
    /// <summary>
    /// Провайдер и гейтвей доступа к данным десериализованных API-клиентов
    /// </summary>
    public interface IApiClientLoginEntryDataProvider
    {
        /// <summary>
        /// Возвращает десериализованный API-клиент
        /// </summary>
        /// <exception cref="T:jalneLio.Common.ObjectNotFoundException">Запись не найдена</exception>
        ApiClientLoginEntry GetByName(ISession session, string userName);

        /// <summary>
        /// Возвращает десериализованный API-клиент
        /// </summary>
        /// <returns> Null, если запись не найдена </returns>
        ApiClientLoginEntry GetByNameIfExists(ISession session, string userName);
    }
}
