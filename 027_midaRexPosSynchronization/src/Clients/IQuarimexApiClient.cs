/*
 * Declares the API client used for synchronization: guest and uniform synchronize requests,
 * fetching server commands and sending their responses with a queue name, unique id and
 * correlation id, plus generic data sends by controller method name. Settings changes are pushed
 * in through OnPosSettingsChanged rather than by replacing the client.
 */
using System;
using Quarimex.Pos.Domain.BO;
using Quarimex.Server.Contracts.Data;
using Quarimex.Server.Contracts.Data.Synchronize;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;

using Quarimex.Server.Contracts.Data.Synchronize.PosToMain;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;


namespace midaRex.Pos.Synchronization.Clients
{
	public interface IQuarimexApiClient
	{
		BatchedSynchronizeResponse SynchronizeSingleGuest(AuthData request);
		UniformSynchronizeResponse Synchronize(UniformSynchronizeRequest request);
		ServerCommandsResponse GetServerCommands(ServerCommandsRequest request);
		void SendCommandsResponse(CommandsResponse response, string queueName, string xUniqueId, Guid correlationId);
		/// <summary>
		/// Write-only, so callers can set the password but never read it back through this
		/// interface.
		/// </summary>
		string Password { set; }
		void OnPosSettingsChanged(PosSettings newPosSettings);
		void SendData<T>(T data, string controllerMethodName);
	}
}
