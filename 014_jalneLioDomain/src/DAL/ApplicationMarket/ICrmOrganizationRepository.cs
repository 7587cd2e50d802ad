/*
 * Finds the CRM organization record for an organization Guid through the caller's NHibernate
 * session.
 */
using System;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.ApplicationMarket;
using NHibernate;

namespace jalneLio.Domain.DAL.ApplicationMarket
{
    public interface ICrmOrganizationRepository : IRepository<CrmOrganization>
    {
        CrmOrganization TryGetByOrganization(ISession session, Guid organizationId);
    }
}
