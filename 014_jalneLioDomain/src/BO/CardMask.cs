/*
 * A mask string owned by an organization or by a network, soft-deletable and ordered by SortOrder.
 * MigrateToNetwork moves ownership from the organization to the network.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.BO
{
	public class CardMask : BaseRevisionEntity, ILogicallyDeletable, IMigratableToNetworkEntity,
		IOrganizationAndNetworkLinkedEntity, ICompanyExportEntity
	{
		protected CardMask()
		{
		}

		public CardMask(Guid id, Organization organization, Network network)
		{
			Id = id;
			Organization = organization;
			Network = network;
		}

		public virtual string Mask { get; set; }

		[CompanyExportCanBeNull]
		public virtual Organization Organization { get; protected set; }

		[CompanyExportCanBeNull]
		public virtual Network Network { get; protected set; }

		public virtual bool IsDeleted { get; set; }

		[CompanyExportIgnore]
		public virtual DateTime? WhenDeleted { get; set; }

		/// <summary>
		/// The network wins: when both are set, the network's Id is returned. This needs at least
		/// one of Network and Organization to be set.
		/// </summary>
		[CompanyExportIgnore]
		public virtual Guid OrganizationNetworkId =>
			Network != null ? Network.Id : Organization.Id;

		public virtual int SortOrder { get; set; }

		/// <summary>
		/// Organization is cleared so that OrganizationNetworkId afterwards resolves to the
		/// network.
		/// </summary>
		public virtual void MigrateToNetwork(Network network)
		{
			Organization = null;
			Network = network;
		}

	}
}
