/*
 * Repository for permission groups keyed by Guid; it also returns active organization permission
 * info for one group within a supplied NHibernate session.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.Data.Permissions;
using NHibernate;

namespace jalneLio.Domain.DAL
{
	public interface IBizUserPermissionsGroupRepository : IRepository<BizUserPermissionsGroup, Guid>
	{
		IList<GroupOrganizationsPermissionsInfo> GetActiveGroupOrganizationsPermissions(ISession session, Guid bizUserPermissionsGroupId);
	}
}
