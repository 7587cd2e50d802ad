/*
 * Entity that belongs to one Organization, exposed as read-only.
 */
namespace jalneLio.Domain.BO
{
	public interface IOrganizationLinkedEntity
	{
		Organization Organization { get; }
	}
}
