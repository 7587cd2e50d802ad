/*
 * Builds the server synchronization DTO for a POS client from its domain object, mostly by copying
 * fields. The POS id comes from the caller, not from the domain object. Protocol and client type
 * go through their own ToApiDto converters, and a null client info throws.
 */
using System;
using BO = Quarimex.Pos.Domain.BO;
using Quarimex.Server.Contracts.Data.Synchronize;
using jalneLio.Common;

namespace Quarimex.Pos.Converters
{
	public static class PosClientInfoConverter
	{
		public static PosClientInfo ToApiDto(this BO.PosClientInfo clientInfo, Guid posId)
		{
			if (clientInfo == null)
			{
				throw new ArgumentNullException(nameof(clientInfo));
			}
			return new PosClientInfo
			{
				TerminalId = clientInfo.TerminalId,
				PosId = posId,
				ClientProtocol = clientInfo.ClientProtocol.ToApiDto(),
				PosClientType = clientInfo.PosClientType.ToApiDto(),
				MachineName = clientInfo.MachineName,
				RmsVersion = clientInfo.RmsVersion,
				Address = clientInfo.Address,
				Details = clientInfo.Details,
				CreatedOn = clientInfo.CreatedOn,
				LastUpdate = clientInfo.LastUpdate,
				UpdatesCount = clientInfo.UpdatesCount,
				TerminalGroupId = clientInfo.TerminalGroupId,
			};
		}
	}
}
