/*
 * Holds CRM service contract items keyed by organization and product Guids. Callers can list,
 * check or remove the items for one pair or for a whole organization.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.ApplicationMarket;
using NHibernate;

namespace jalneLio.Domain.DAL.ApplicationMarket
{
    public interface ICrmServiceContractItemRepository : IRepository<CrmServiceContractItem>
    {
        void RemoveAllForOrganization(ISession session, Guid organizationId);
        /// <summary>
        /// Removes by the organization and product pair of Guids rather than by a loaded entity.
        /// </summary>
        void Remove(ISession session, Guid organizationId, Guid productId);
        IEnumerable<CrmServiceContractItem> GetItems(ISession session, Guid organizationId, Guid productId);
        IEnumerable<CrmServiceContractItem> GetItemsForOrganization(ISession session, Guid organizationId);
        bool Exists(ISession session, Guid organizationId, Guid appMarketProductId);
    }
}
