using System.Collections.Generic;
using jalneLio.Domain.BO;
using NHibernate;

namespace jalneLio.Domain.DAL.Api
{
    /// <summary>
    /// Реализация кеширования списка городов
    /// </summary>
    public interface ICityDataProvider
    {
        /// <summary>
        /// Выбрать все города организации
        /// </summary>
        IList<City> GetCitiesByOrganization(ISession session, Organization organization);

        /// <summary>
        /// Регистрация события обновления списка картографических областей
        /// </summary>
        void OnChanged(ISession session, Organization organization);
    }
}
