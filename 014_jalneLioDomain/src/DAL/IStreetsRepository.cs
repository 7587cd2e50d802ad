/*
 * Declares storage access for streets scoped to an organization: full or filtered reads, lookup by
 * a set of external ids, reads by city that skip deleted rows by default, and a logical delete of
 * an organization's streets.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;

using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface IStreetsRepository : IRepository<Street>
    {
        IList<Street> GetAllNotDeletedWithNotNullCityByOrganization(ISession session, Organization organization);
        IList<Street> GetAllByOrganization(ISession session, Organization organization);
        IList<Street> GetByOrganizationAndExternalIds(ISession session, Organization organization, ISet<string> externalIds);
        IList<Street> GetAllByOrganizationAndNotNullCity(ISession session, Organization organization, City city, Boolean includeDeleted = false);
        void LogicalDeleteAllByOrganization(ISession session, Organization organization);
    }
}
