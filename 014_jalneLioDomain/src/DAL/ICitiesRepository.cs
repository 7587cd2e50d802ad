/*
 * Declares city data access scoped to an organization, all through a caller-supplied session. It
 * offers full and not-deleted listings, external-id lookups, an upsert and a logical delete for
 * the whole organization.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ICitiesRepository : IRepository<City>
    {
        IList<City> GetAllByOrganization(ISession session, Organization organization);
        /// <summary>
        /// External ids come as an ISet, so duplicates are already collapsed before the query.
        /// </summary>
        IList<City> GetByOrganizationAndExternalIds(ISession session, Organization organization, ISet<string> externalIds);
        IList<City> GetAllNotDeletedByOrganization(ISession session, Organization organization);
        City TryGetByExternalId(ISession session, string externalId, Organization organization);
        /// <summary>
        /// Takes every stored field at once, including the deleted flag, and returns the resulting
        /// city whether it was created or updated.
        /// </summary>
        City CreateOrUpdate(ISession session, Organization organization, string externalId, string name, bool isDeleted);

        void LogicalDeleteAllByOrganization(ISession session, Organization organization);
    }
}
