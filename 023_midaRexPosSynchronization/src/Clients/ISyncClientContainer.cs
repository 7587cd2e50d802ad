/*
 * Contract for a holder that hands out, refreshes and discards the shared API client.
 */
using jalneLio.Common.Http;

namespace midaRex.Pos.Synchronization.Clients
{
	public interface ISyncClientContainer
    {
	    bool ForceHttpSync { get; }

	    IQuarimexApiClient GetApiAsyncClient();

	    void OnPosSettingsUpdated();

		void OnPosSettingsUpdatedWithBoundedWait();

		void DisposeClient();
    }
}
