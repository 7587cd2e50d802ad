/*
 * Organization transaction for a deactivation. It adds no data, so the type itself records what
 * happened.
 */
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.BO.OrganizationTransaction
{
	public class DeactivateOrganizationTransaction : OrganizationTransaction
	{
		protected DeactivateOrganizationTransaction()
		{ }

		public DeactivateOrganizationTransaction(Organization organization,  DaldeZaLoginEntry daldeZaLoginEntry)
			:base(organization, daldeZaLoginEntry)
		{ }
	}
}
