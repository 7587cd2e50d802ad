/*
 * Organization transaction for an activation. It adds no data, so the type itself records what
 * happened.
 */
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.BO.OrganizationTransaction
{
	public class ActivateOrganizationTransaction: OrganizationTransaction
	{
		protected ActivateOrganizationTransaction()
		{ }

		public ActivateOrganizationTransaction(Organization organization, DaldeZaLoginEntry daldeZaLoginEntry)
			:base(organization, daldeZaLoginEntry)
		{ }
	}
}
