/*
 * Organization transaction that records a status change, with the new status required and the
 * previous one optional.
 */
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.BO.OrganizationTransaction
{
	public class ChangeStatusOrganizationTransaction : OrganizationTransaction
	{
		public virtual OrganizationStatus? OldStatus { get; set; }
		public virtual OrganizationStatus NewStatus { get; set; }

		protected ChangeStatusOrganizationTransaction()
		{ }

		/// <summary>
		/// oldStatus defaults to null when the caller does not pass the earlier status.
		/// </summary>
		public ChangeStatusOrganizationTransaction(Organization organization,  DaldeZaLoginEntry daldeZaLoginEntry, OrganizationStatus newStatus, OrganizationStatus? oldStatus = null)
			:base(organization, daldeZaLoginEntry)
		{
			NewStatus = newStatus;
			OldStatus = oldStatus;
		}
	}
}
