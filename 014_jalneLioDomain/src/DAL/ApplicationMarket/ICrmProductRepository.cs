/*
 * Stores CRM product data: fetches the record linked to an application-market product in Get and
 * TryGet forms, finds one by decimal CRM key, or removes all.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.ApplicationMarket;
using JetBrains.Annotations;
using NHibernate;

namespace jalneLio.Domain.DAL.ApplicationMarket
{
    public interface ICrmProductRepository : IRepository<CrmProduct>
    {
        CrmProduct GetLinkedCrmData(ISession session, AppMarketProduct appMarketProduct);
        CrmProduct TryGetLinkedCrmData(ISession session, AppMarketProduct appMarketProduct);
        void RemoveAll(ISession session);
        CrmProduct TryGetByCrmId(ISession session, decimal crmKey);
    }
}
