/*
 * Hands out the shared API client used for synchronization.
 */
using midaRex.Pos.Synchronization.Clients;

namespace midaRex.Pos.Synchronization.Clients
{
	public interface ISyncClientContainer
	{
		IQuarimexApiClient GetApiAsyncClient();
	}
}
