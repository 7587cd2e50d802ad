/*
 * Immutable request to sync a company's guests from a given revision and hash. Two flags filter
 * out anonymized and anonymous customers.
 */
using jalneLio.Common.Domain.CompanyDataSync;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DataSync
{
	public class GuestsSyncRequest : ICompanyDataSyncRequest
	{
		public GuestsSyncRequest(long revision, int lastModifiedHash, OrganizationOrNetwork organizationOrNetwork, 
			bool filterAnonymizedCustomers, bool filterAnonymousCustomers)
		{
			Revision = revision;
			LastModifiedHash = lastModifiedHash;
			OrganizationOrNetwork = organizationOrNetwork;
			FilterAnonymizedCustomers = filterAnonymizedCustomers;
			FilterAnonymousCustomers = filterAnonymousCustomers;
		}

		/// <summary>
		/// Read through OrganizationOrNetwork.Company on every access, so a null
		/// OrganizationOrNetwork or Company fails here, not in the constructor.
		/// </summary>
		public short CompanyId => OrganizationOrNetwork.Company.Id;

		public long Revision { get; }

		public int LastModifiedHash { get; }

		public OrganizationOrNetwork OrganizationOrNetwork { get; }

		public bool FilterAnonymizedCustomers { get; }

		public bool FilterAnonymousCustomers { get; }
	}
}
