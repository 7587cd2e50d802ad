/*
 * Sync request for one company, given by a short id, and a revision.
 */
namespace jalneLio.Common.Domain.CompanyDataSync
{
	public interface ICompanyDataSyncRequest
	{
		short CompanyId { get; }
		long Revision { get; }
	}
}
