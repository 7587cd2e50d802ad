/*
 * Declares storage for mobile group ids keyed by organization or network and a string code.
 */
using System;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Mobile;

using NHibernate;

namespace jalneLio.Domain.DAL.Mobile
{
    public interface IMidaRexMobileGroupRepository : IRepository<MidaRexMobileGroup>
    {
        /// <summary>
        /// Returns a nullable Guid, and the add below takes an Organization rather than an
        /// OrganizationOrNetwork.
        /// </summary>
        Guid? TryGetGroupId(ISession session, OrganizationOrNetwork organizationOrNetwork, string code);
        bool AddIfNotExist(ISession session, Organization organization, Guid groupId, string code);
    }
}
