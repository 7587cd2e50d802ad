/*
 * Stores bindings between permission user groups and login entries. Bindings can be listed per
 * group or per login entry, or fetched for one exact pair.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.DaldeZa;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface IUserGroupToLoginEntryBindingRepository : IRepository<BizUserPermissionsGroupToLoginEntryBinding>
    {
       IList<BizUserPermissionsGroupToLoginEntryBinding> GetByUserGroup(ISession session, Guid userGroupId);
       /// <summary>
       /// Takes the group id first and the login entry id second, both as Guids.
       /// </summary>
       BizUserPermissionsGroupToLoginEntryBinding TryGetByUserGroupAndLoginEntry(ISession session, Guid userGroupId, Guid loginEntryId);
       IList<BizUserPermissionsGroupToLoginEntryBinding> GetByLoginEntry(ISession session, Guid loginEntryId);
    }
}
