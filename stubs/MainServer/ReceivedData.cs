// Stand-in for the main (cloud) server: what the POS has sent it, kept so a run can see it
// (GET /received, or the dump file given with --dump).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quarimex.Server.Contracts.Data.Synchronize;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;

namespace MainServer
{
    public sealed class ReceivedData
    {
        /// Each sync request: the POS, the settings revision it knows, what it sent.
        public List<JObject> SyncRequests { get; } = new List<JObject>();

        public List<Guest> Guests { get; } = new List<Guest>();

        /// The main server ids given to the POS's new guests.
        public List<GuestBinding> GuestBindings { get; } = new List<GuestBinding>();

        public List<MagnetCard> MagnetCards { get; } = new List<MagnetCard>();

        public List<Order> Orders { get; } = new List<Order>();

        public List<UserWallet> UserWallets { get; } = new List<UserWallet>();

        /// Each transaction with its kind ("transactionType") first.
        public List<JObject> Transactions { get; } = new List<JObject>();

        public List<PosClientInfo> PosClientInfos { get; } = new List<PosClientInfo>();

        public List<GuestToPosLink> GuestToPosLinks { get; } = new List<GuestToPosLink>();

        public List<ServerCommandsRequest> CommandsRequests { get; } = new List<ServerCommandsRequest>();

        /// The POS's answers to commands sent over the broker: the POS, the command type, the answer.
        public List<JObject> CommandsResponses { get; } = new List<JObject>();

        public List<JToken> PosStats { get; } = new List<JToken>();

        public List<JToken> PosMetrics { get; } = new List<JToken>();

        /// <summary>
        /// Keeps one sync request and its entities; a new guest of the POS gets a main server id,
        /// returned as a binding.
        /// </summary>
        public GuestBinding[] Add(UniformSynchronizeRequest request)
        {
            var entities = request.Entities;
            SyncRequests.Add(new JObject
            {
                ["posId"] = request.PosId,
                ["knownSettingsRevision"] = request.Settings?.MaxKnownRevision,
                ["entities"] = entities.ToString(),
            });
            var bindings = new List<GuestBinding>();
            foreach (var guest in entities.Guests)
            {
                if (!guest.MainServerId.HasValue && guest.PosId.HasValue)
                {
                    var binding = GuestBindings.FirstOrDefault(b => b.PosId == guest.PosId.Value);
                    if (binding == null)
                    {
                        binding = new GuestBinding(Guid.NewGuid(), guest.PosId.Value);
                        GuestBindings.Add(binding);
                    }

                    guest.MainServerId = binding.MainServerId;
                    bindings.Add(binding);
                }

                Guests.RemoveAll(g => g.MainServerId == guest.MainServerId);
                Guests.Add(guest);
            }

            MagnetCards.AddRange(entities.MagnetCards);
            Orders.AddRange(entities.Orders);
            UserWallets.AddRange(entities.UserWallets);
            foreach (var transaction in entities.Transactions)
            {
                var json = JObject.FromObject(transaction);
                json.AddFirst(new JProperty("transactionType", transaction.GetType().Name));
                Transactions.Add(json);
            }

            PosClientInfos.AddRange(entities.PosClientInfos);
            GuestToPosLinks.AddRange(entities.GuestToPosLinks);
            return bindings.ToArray();
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        public void Dump(string path)
        {
            if (path != null)
            {
                File.WriteAllText(path, ToJson());
            }
        }
    }
}
