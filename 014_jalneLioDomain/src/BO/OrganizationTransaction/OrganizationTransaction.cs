/*
 * Abstract base for organization transactions. It links an organization and a login entry, and the
 * protected constructor that subclasses call stamps CreatedOn from SystemTime.NowOffset.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.BO.OrganizationTransaction
{
	public abstract class OrganizationTransaction : BaseEntity, IOrganizationLinkedEntity
	{
		protected OrganizationTransaction()
		{ }

		protected OrganizationTransaction(Organization organization,  DaldeZaLoginEntry daldeZaLoginEntry)
		{
			Organization = organization;
			DaldeZaLoginEntry = daldeZaLoginEntry;
			CreatedOn = SystemTime.NowOffset;
		}

		/// <summary>
		/// The setter is public, so the stamped time can be overwritten after creation.
		/// </summary>
		public virtual DateTimeOffset CreatedOn { get; set; }

		public virtual Organization Organization { get; set; }

		public virtual DaldeZaLoginEntry DaldeZaLoginEntry { get; set; }
	}
}
