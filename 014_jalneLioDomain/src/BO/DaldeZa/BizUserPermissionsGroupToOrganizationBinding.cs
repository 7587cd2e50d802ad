/*
 * Links a permission group to an organization and stores the permission flags that group has
 * there, so the group's rights can differ per organization.
 */
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.DaldeZa
{
	public class BizUserPermissionsGroupToOrganizationBinding : BaseEntity, IOrganizationLinkedEntity
	{
		public virtual OrganizationExtended Organization { get; set; }
		public virtual BizUserPermissionsGroup BizUserPermissionsGroup { get; set; }
        
		protected BizUserPermissionsGroupToOrganizationBinding() { }

		public BizUserPermissionsGroupToOrganizationBinding(OrganizationExtended organization, BizUserPermissionsGroup bizUserPermissionsGroup, DaldeZaPermissions permissions)
		{
			Organization = organization;
			BizUserPermissionsGroup = bizUserPermissionsGroup;
			Permissions = permissions;
		}

		/// <summary>
		/// Exposes the OrganizationExtended value through IOrganizationLinkedEntity, which works
		/// because OrganizationExtended is assignable to Organization.
		/// </summary>
		Organization IOrganizationLinkedEntity.Organization => Organization;

		public virtual DaldeZaPermissions Permissions { get; set; }

		public override string ToString()
		{
			// Needs both Organization and BizUserPermissionsGroup to be set, because their Name is
			// read directly; a null in either throws NullReferenceException.
			return $"Id:{Id} Perm:{Permissions} Org:{Organization.Name} Group:{BizUserPermissionsGroup.Name}";
		}
	}
}
