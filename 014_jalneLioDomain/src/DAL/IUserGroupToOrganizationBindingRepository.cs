/*
 * Stores bindings between permission user groups and organizations, listed per group or fetched
 * for one group and organization pair.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.DaldeZa;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface IUserGroupToOrganizationBindingRepository : IRepository<BizUserPermissionsGroupToOrganizationBinding>
    {
        IList<BizUserPermissionsGroupToOrganizationBinding> GetByUserGroup(ISession session, Guid userGroupId);
        BizUserPermissionsGroupToOrganizationBinding TryGetByUserGroupAndOrganization(ISession session, Guid userGroupId, Guid organizationId);
    }
}
