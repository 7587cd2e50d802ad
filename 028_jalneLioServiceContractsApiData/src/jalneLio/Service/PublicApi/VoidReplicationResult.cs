/*
 * Sealed ReplicationResult adding nothing, so a reply holds only the server id and error members.
 */
using System;

namespace jalneLio.Service.PublicApi
{
    public sealed class VoidReplicationResult : Contracts.Api.Data.RmsExchange.Replication.ReplicationResult
    {
        public VoidReplicationResult() { }

        public VoidReplicationResult(Guid serverId)
            : base(serverId) { }
    }
}
