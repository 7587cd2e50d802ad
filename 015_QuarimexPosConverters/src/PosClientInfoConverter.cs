/*
 * Copies a domain POS client record into the server synchronization contract. The POS id comes
 * from the caller rather than from the record, and the protocol and client type enums go through
 * their ToApiDto extension methods.
 */
using System;
using Quarimex.Server.Contracts.Data.Synchronize;

namespace Quarimex.Pos.Converters
{
    public static class PosClientInfoConverter
    {
        public static PosClientInfo ToApiDto(this Domain.BO.PosClientInfo clientInfo, Guid posId)
        {
            if (clientInfo == null)
            {
                throw new ArgumentNullException("clientInfo");
            }

            // Terminal id, machine name, address, details, timestamps and the update count are
            // copied unchanged.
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
                   };
        }
    }
}
