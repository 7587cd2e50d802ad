/*
 * Declares the disposable client contract that synchronization code uses to talk to the server. It
 * covers guest and uniform synchronization, fetching server commands and posting their results,
 * and generic data sends addressed by controller method name. It also has a write-only password
 * and a hook for changed POS settings.
 */
using Quarimex.Pos.Domain.BO;
using Quarimex.Server.Contracts.Data;
using Quarimex.Server.Contracts.Data.Synchronize;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using Quarimex.Server.Contracts.Data.Synchronize.PosToMain;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;
using System;

namespace midaRex.Pos.Synchronization.Clients
{
	public interface IQuarimexApiClient : IDisposable
	{
		BatchedSynchronizeResponse SynchronizeSingleGuest(AuthData request);

		UniformSynchronizeResponse Synchronize(UniformSynchronizeRequest request);

		ServerCommandsResponse GetServerCommands(ServerCommandsRequest request);

		void SendCommandsResponse(CommandsResponse response, string queueName, string xUniqueId, Guid correlationId);

		string Password { set; }

		void OnPosSettingsChanged(PosSettings newPosSettings);

		void SendData<T>(T data, string controllerMethodName);
	}
}
