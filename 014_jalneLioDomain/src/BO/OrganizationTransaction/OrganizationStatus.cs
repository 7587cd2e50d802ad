/*
 * Organization state with implicit values; Test is 0 and the default.
 */
namespace jalneLio.Domain.BO.OrganizationTransaction
{
	public enum OrganizationStatus
	{
		Test,
		Working,
		Demo,
		Deleted
	}
}
