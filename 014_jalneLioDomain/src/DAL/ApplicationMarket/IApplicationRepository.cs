/*
 * Reads applications: all that are not marked deleted, or one matched by its string CRM
 * application key.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.ApplicationMarket;
using NHibernate;

namespace jalneLio.Domain.DAL.ApplicationMarket
{
    public interface IApplicationRepository : IRepository<Application>
    {
        IList<Application> GetAllNotDeleted(ISession session);
        Application TryGetByCrmAppKey(ISession session, string crmAppKey);
    }
}
