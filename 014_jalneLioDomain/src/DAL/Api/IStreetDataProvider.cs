using System.Collections.Generic;
using jalneLio.Domain.BO;
using NHibernate;

namespace jalneLio.Domain.DAL.Api
{
    /// <summary>
    /// Supplies the streets an organization works with, per city or in total, and takes a change
    /// notice for that organization's streets.
    /// </summary>
    public interface IStreetDataProvider
    {
        /// <summary>
        /// Получить улицы для указанного населенного пункта и организации.
        /// </summary>
        /// <param name="session">Текущая сессия.</param>
        /// <param name="organization">Текущая организация.</param>
        /// <param name="city">Населенный пункт.</param>
        /// <returns>Список улиц для указанного населенного пункта.</returns>
        IList<Street> GetStreetsByCityAndOrganization(ISession session, Organization organization, City city);

        /// <summary>
        /// Получит улицы для указанной организации.
        /// </summary>
        /// <param name="session">Текущая сессия.</param>
        /// <param name="organization">Текущая организация.</param>
        /// <returns>Список улиц.</returns>
        IList<Street> GetStreetsByOrganization(ISession session, Organization organization);

        /// <summary>
        /// Выполнить действия, необходимые в случае изменения улицы для указанной организации.
        /// </summary>
        /// <param name="session">Текущая сессия.</param>
        /// <param name="organization">Организация.</param>
        void OnChanged(ISession session, Organization organization);
    }
}
