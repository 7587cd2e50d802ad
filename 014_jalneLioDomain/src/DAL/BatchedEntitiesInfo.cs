/*
 * Holds the parameters of a company data sync request: the target organization, an optional
 * network, a revision, an optional POS id for guest sync and, through the longer constructor, a
 * minimum entity id and a batch size. The longer constructor first chains to the shorter one, then
 * sets those two extra values. The two derived ids prefer the network when one is set and fall
 * back to the organization otherwise.
 */
using System;
using jalneLio.Common.Domain.CompanyDataSync;
using jalneLio.Common.Domain.DAL;

namespace jalneLio.Domain.DAL
{
    public class BatchedEntitiesInfo : ICompanyDataSyncRequest
    {
        public BatchedEntitiesInfo(
            IOrganization organization,
            INetwork network,
            long revision,
            Guid? minEntityId,
            int batchSize,
            Guid? posIdForGuestSync)
            : this(organization, network, revision, posIdForGuestSync)
        {
            MinEntityId = minEntityId;
            BatchSize = batchSize;
        }

        public BatchedEntitiesInfo(
            IOrganization organization,
            INetwork network,
            long revision,
            Guid? posIdForGuestSync)
        {
            Organization = organization;
            Network = network;
            Revision = revision;
            PosIdForGuestSync = posIdForGuestSync;
        }

        public IOrganization Organization
        {
            get;
            private set;
        }

        public INetwork Network
        {
            get;
            private set;
        }

        public long Revision
        {
            get;
            private set;
        }

        public Guid? MinEntityId
        {
            get;
            private set;
        }

        /// <summary>
        /// Nullable although the longer constructor takes an int, so it stays null when the
        /// four-argument constructor is used.
        /// </summary>
        public int? BatchSize
        {
            get;
            private set;
        }

        public Guid? PosIdForGuestSync
        {
            get;
            private set;
        }

        /// <summary>
        /// With Network null this reads Organization.Id, so Organization must then be non-null;
        /// when both are set, the network's id wins.
        /// </summary>
        public Guid OrganizationOrNetworkId => Network?.Id ?? Organization.Id;

        public short CompanyId => Network?.CompanyId ?? Organization.CompanyId;

        /// <summary>
        /// The only property with a public setter; it starts as false and neither constructor sets
        /// it.
        /// </summary>
        public bool EnableUserWalletsByWalletIdFiltering { get; set; } = false;
    }
}
