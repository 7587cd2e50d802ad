/*
 * Entity that can be moved into a given Network through MigrateToNetwork.
 */
namespace jalneLio.Domain.BO
{
	public interface IMigratableToNetwork
	{
		void MigrateToNetwork(Network network);
	}
}
