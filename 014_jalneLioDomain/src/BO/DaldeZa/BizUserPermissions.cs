using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.DaldeZa
{
	/// <summary>
	/// Represents permissions for DaldeZa login.
	/// </summary>
	public class BizUserPermissions : BaseRevisionEntity, IOrganizationLinkedEntity, ICompanyExportEntity
	{
		private Organization organization;
		private DaldeZaLoginEntry loginEntry;
		private DaldeZaPermissions permissions;

		// For hibernate.
		protected BizUserPermissions()
		{
		}

		/// <summary>
		/// Login entry and organization must not be null; permissions are stored unchecked.
		/// </summary>
		public BizUserPermissions(DaldeZaLoginEntry loginEntry, Organization organization, DaldeZaPermissions permissions)
		{
			this.organization = organization ?? throw new ArgumentNullException(nameof(organization));
			this.loginEntry = loginEntry ?? throw new ArgumentNullException(nameof(loginEntry));
			this.permissions = permissions;
		}

		/// <summary>
		/// Gets or set the login.
		/// Cannot be null.
		/// </summary>
		public virtual DaldeZaLoginEntry LoginEntry
		{
			get { return loginEntry; }
			set
			{
				// The setter enforces the same non-null rule as the constructor, so LoginEntryId
				// never dereferences null after construction.
				loginEntry = value ?? throw new ArgumentNullException(nameof(value));
			}
		}

		public virtual Guid LoginEntryId => LoginEntry.Id;

		/// <summary>
		/// Gets or sets organization.
		/// Cannot be null.
		/// </summary>
		public virtual Organization Organization
		{
			get { return organization; }
			set
			{
				organization = value ?? throw new ArgumentNullException(nameof(value));
			}
		}

		/// <summary>
		/// Throws only on an instance created through the hibernate constructor before Organization
		/// is populated.
		/// </summary>
		public virtual Guid OrganizationId => Organization.Id;

		/// <remarks>Необходимо для работы гибернейта.</remarks>
		[CompanyExportIgnore]
		Organization IOrganizationLinkedEntity.Organization => Organization;

		/// <summary>
		/// Gets or sets the permissions for the <see cref="Organization"/>.
		/// </summary>
		public virtual DaldeZaPermissions Permissions
		{
			get
			{
				return permissions;
			}

			set
			{
				permissions = value;
			}
		}

		/// <summary>
		/// Gets a string representation of the permissions.
		/// </summary>
		/// <returns>The string representation of the permissions.</returns>
		public override string ToString()
		{
			// Reads the organization field directly, so it throws if the entity was materialized
			// without an organization.
			return $"Id:{Id} Perm:{permissions} Org:{organization.Name}";
		}
	}
}
