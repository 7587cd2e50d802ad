/*
 * Maps application-market products to applications, queried from either side by Guid, and
 * RemoveAll clears every link at once.
 */
using System;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.ApplicationMarket;
using NHibernate;

namespace jalneLio.Domain.DAL.ApplicationMarket
{
    public interface IAppMarketProductToApplicationLinkRepository : IRepository<AppMarketProductToApplicationLink>
    {
        void RemoveAll(ISession session);
        AppMarketProductToApplicationLink GetByAppMarketProductId(ISession session, Guid appMarketProductId);
        AppMarketProductToApplicationLink GetByApplicationId(ISession session, Guid applicationId);
        /// <summary>
        /// Has the same signature as GetByAppMarketProductId; only the TryGet name sets it apart.
        /// </summary>
        AppMarketProductToApplicationLink TryGetProductApplication(ISession session, Guid appMarketProductId);
    }
}
