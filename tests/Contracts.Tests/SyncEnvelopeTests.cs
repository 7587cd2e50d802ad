using System;
using jalneLio.Common;
using Quarimex.Server.Contracts;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;
using Quarimex.Server.Contracts.Versioning;
using Xunit;

namespace Contracts.Tests
{
    public class SyncEnvelopeTests
    {
        [Fact]
        public void CommandsRequestTravelsInsideTheMessagePackEnvelope()
        {
            var posId = Guid.NewGuid();
            var lastSync = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            // The first PosExchangeInfo carries lastSync; the second is left at its defaults.
            var request = new ServerCommandsRequest(GlobalContractsVersion.Version1, posId, null, Guid.NewGuid(), "till-1", "1.2.3",
                new PosExchangeInfo(lastSync, lastSync, null, null), new PosExchangeInfo(), 42);
            var envelope = new PosToServerSyncDataHttpRequest
            {
                Login = "login",
                Password = "secret",
                Version = GlobalContractsVersion.Version1,
                PosId = posId,
                Body = request.ToMessagePackData()
            };

            // Round trip through MessagePack bytes, as the envelope travels.
            var readEnvelope = envelope.ToMessagePackData().FromMessagePackData<PosToServerSyncDataHttpRequest>();
            var readRequest = readEnvelope.Body.FromMessagePackData<ServerCommandsRequest>();

            Assert.Equal("login", readEnvelope.Login);
            Assert.Equal(posId, readEnvelope.PosId);
            Assert.Equal(posId, readRequest.PosId);
            // The correlation id goes in the URL, not in the body.
            Assert.Equal(Guid.Empty, readRequest.CorrelationId);
            Assert.Equal("till-1", readRequest.MachineName);
            Assert.Equal(42, readRequest.KnownCommandsRevision);
            // The exchange time nested in the inner request must survive both unpacking steps.
            Assert.Equal(lastSync, readRequest.SyncExchangeInfo.LastSuccessExchangeTime);
        }
    }
}
