/*
 * Extends NHibernate QueryOver queries over BizUserPermissions with a bitwise permission filter
 * and a per-user filter that joins to the login entry. It also checks guest access for a user
 * looked up by name.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.DAL;
using jalneLio.Domain.BO;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;

namespace jalneLio.Domain.Helpers
{
    public static class BizUserPermissionsHelper
    {
        public static QueryOver<BizUserPermissions, BizUserPermissions> AndPermissionCompare(
            this QueryOver<BizUserPermissions, BizUserPermissions> query,
            DaldeZaPermissions permissions)
        {
            // {alias} becomes the root alias, and the row matches when any bit is shared. Example:
            // stored 5 (binary 101) with requested 4 matches; requested 2 gives 0 and does not.
            // Passing several flags matches any one of them, not all.
            return query.And(Expression.Sql("{alias}.Permissions & ? != 0", permissions, NHibernateUtil.Int32));
        }

        public static QueryOver<BizUserPermissions, DaldeZaLoginEntry> AndUserPermissionCheck(
            this QueryOver<BizUserPermissions, BizUserPermissions> query,
            IDaldeZaLoginEntry loginEntry,
            DaldeZaPermissions permissions,
            bool checkUserIsNotDeleted = true)
        {
            // The join switches the query's current type to DaldeZaLoginEntry, which is why the
            // IsDeleted restriction below applies to the login entry.
            var result = query
                .AndPermissionCompare(permissions)
                .Where(userPerm => userPerm.LoginEntry.Id == loginEntry.Id)
                .JoinQueryOver<DaldeZaLoginEntry>(bup => bup.LoginEntry);
            if (checkUserIsNotDeleted)
            {
                result = result.And(user => user.IsDeleted == false);
            }
            return result;
        }

        public static bool HasGuestsRights(ISession session, string bizUserName,
            OrganizationOrNetwork organizationOrNetwork, out DaldeZaLoginEntry bizUser)
        {
            // bizUser is assigned before the access check, so the caller receives the loaded user
            // even when the method returns false.
            bizUser = Repositories.DaldeZaLoginEntry.GetByNameWithRoles(session, bizUserName);
            return Repositories.DaldeZaLoginEntry.IsGuestAccessible(session, bizUser, organizationOrNetwork);
        }
    }
}
