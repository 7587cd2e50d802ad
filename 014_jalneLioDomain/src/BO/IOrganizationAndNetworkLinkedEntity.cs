/*
 * Entity exposing both an owning Organization and a Network reference.
 */
namespace jalneLio.Domain.BO
{
	public interface IOrganizationAndNetworkLinkedEntity
	{
		Organization Organization { get; }

		Network Network { get; }
	}
}
