/*
 * Reads application-market products: every one not marked deleted, or a single one matched by its
 * decimal CRM product id.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.ApplicationMarket;
using NHibernate;

namespace jalneLio.Domain.DAL.ApplicationMarket
{
    public interface IAppMarketProductRepository : IRepository<AppMarketProduct>
    {
        IList<AppMarketProduct> GetAllNotDeleted(ISession session);
        AppMarketProduct TryGetByCrmProductId(ISession session, decimal crmProductId);
    }
}
