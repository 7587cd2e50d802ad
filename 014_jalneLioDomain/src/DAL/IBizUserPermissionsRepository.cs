using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.DAL.Dto;
using jalneLio.Domain.Data.Permissions;
using NHibernate;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// User permissions per organization; every call runs on the session given.
	/// </summary>
	public interface IBizUserPermissionsRepository : IRepository<BizUserPermissions, Guid>
	{
		/// <summary>
		/// Admins are left out of the result.
		/// </summary>
		IList<DaldeZaLoginEntry> GetByPermissionsExceptAdmins(ISession session, Organization organization, DaldeZaPermissions permissions);

		/// <summary>
		/// Permissions an admin handles for the given user.
		/// </summary>
		IList<BizUserPermissions> GetByOrganizationAdmin(ISession session, DaldeZaLoginEntry admin, DaldeZaLoginEntry user);

		/// <summary>
		/// Проверяет, что все права, содержащие <paramref name="permissionsForCheck"/>, присутствуют в списке прав пользователя
		/// для данной организации.
		/// </summary>
		bool CheckUserPermissions(ISession session, DaldeZaLoginEntry user, Organization organization, DaldeZaPermissions permissionsForCheck);

		/// <summary>
		/// Permissions of the user across all organizations.
		/// </summary>
		IList<BizUserPermissions> GetUserPermissions(ISession session, DaldeZaLoginEntry user, DaldeZaPermissions permissions);

		/// <summary>
		/// Same as the overload above, limited to the organizations given.
		/// </summary>
		IList<BizUserPermissions> GetUserPermissions(ISession session, DaldeZaLoginEntry user, DaldeZaPermissions permissions,
			ICollection<Guid> organizationIds);

		/// <summary>
		/// Предоставить пользователю глобальные права.
		/// </summary>
		void SetGlobalRightsToUser(ISession session, DaldeZaLoginEntry user);

		/// <summary>
		/// Проверяет, существует ли связь BizUserPermission для заданных пользователя и организации.
		/// </summary>
		bool TryGet(ISession session, Guid loginEntryId, Guid organizationId, out BizUserPermissions bizUserPermissions);

		/// <summary>
		/// Возвращает идентификаторы организаций, для которых пользователю не определенны права.
		/// </summary>
		IList<Guid> GetOrganizationsWithoutLinks(ISession session, DaldeZaLoginEntry user);

		/// <summary>
		/// All permission records of the user as DTOs.
		/// </summary>
		IList<UserPermissionsDto> GetAllUserPermissions(ISession session, Guid userId);

		/// <summary>
		/// Users lacking links; organizationsCount is the number each should have.
		/// </summary>
		IList<Guid> GetUsersWithMissingOrganizationLinks(ISession session, List<Guid> usersId, int organizationsCount);

		/// <summary>
		/// Covers only non-domain users, with their own and active group rights.
		/// </summary>
		IList<UserAggregatePermissionsInfo> GetNonDomainUsersOwnAndActiveGroupPermissions(ISession session, string[] crmIds);

		/// <summary>
		/// Own rights together with all group rights, not only the active ones.
		/// </summary>
		IList<UserOwnAndGroupPermissionsInfo> GetUserOwnAndAllGroupPermissions(ISession session, Guid daldeZaLoginEntryId, string[] crmIds);

		/// <summary>
		/// Returns the organizations from the list where the user has the rights.
		/// </summary>
		IList<Guid> CheckUserPermissionsInOrganizations(ISession session, DaldeZaLoginEntry user, DaldeZaPermissions permissions, ICollection<Guid> organizationIds);
	}
}
