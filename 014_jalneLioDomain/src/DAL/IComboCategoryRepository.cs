/*
 * Declares combo category access through the organization-or-network repository base, with listing
 * by network Guid or company id and an explicit delete.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.DaldeZa;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface IComboCategoryRepository : IOrganizationOrNetworkEntityRepository<ComboCategory>
    {
        IList<ComboCategory> GetByNetworkId(ISession session, Guid networkId);

        IList<ComboCategory> GetByCompanyId(ISession session, short companyId);

        /// <summary>
        /// Deletes a single category passed as an entity, unlike the id-based listings above.
        /// </summary>
        void Delete(ISession session, ComboCategory category);
    }
}
