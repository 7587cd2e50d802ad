/*
 * A legal entity balance change tied to an organization, a network, or both.
 */
using System;
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.BO.Transaction
{
	public class OperationLegalEntityBalanceTransaction : LegalEntityBalanceTransaction, IOrganizationAndNetworkLinkedToBothEntity
	{
		private Organization organization;
		private Network network;

		public virtual Organization Organization
		{
			get { return organization; }
			protected set { organization = value; }
		}

		public virtual Network Network
		{
			get { return network; }
			protected set { network = value; }
		}

		protected OperationLegalEntityBalanceTransaction()
		{
		}

		public OperationLegalEntityBalanceTransaction(Organization organization, Network network, LegalEntity legalEntity) : base(legalEntity)
		{
			// At least one of organization and network must be given. The legal entity is already
			// checked by the base constructor, which runs first.
			if (organization == null && network == null)
				throw new ArgumentException("Organization and network cannot be null at the same time");

			this.organization = organization;
			this.network = network;
		}
	}
}
