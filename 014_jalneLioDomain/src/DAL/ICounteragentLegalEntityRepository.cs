/*
 * Declares Guid-keyed storage of counteragent legal entities scoped to an OrganizationOrNetwork,
 * with lookups by one name or by many names. MigrateToNetwork and GetCounteragentNameConflicts
 * take the same organization and network pair, and the latter returns name strings.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using NHibernate;
using System;

namespace jalneLio.Domain.DAL
{
    public interface ICounteragentLegalEntityRepository : IRepository<CounteragentLegalEntity>, IRepository<CounteragentLegalEntity, Guid>
    {
        IList<CounteragentLegalEntity> GetByOrganizationOrNetwork(ISession session, OrganizationOrNetwork organizationOrNetwork);
        bool ExistsByName(ISession session, OrganizationOrNetwork organizationOrNetwork, string name);
        int MigrateToNetwork(ISession session, Organization organization, Network network);
        IList<CounteragentLegalEntity> GetByNames(ISession session, OrganizationOrNetwork organizationOrNetwork, IEnumerable<string> names);
        IList<string> GetCounteragentNameConflicts(ISession session, Organization organization, Network network);
    }
}
