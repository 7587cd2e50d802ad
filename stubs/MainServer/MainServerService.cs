// Stand-in for the main (cloud) server: answers the POS's sync envelopes (full sync, single guest,
// server commands) from the data file and keeps what the POS sends. The same answers go out over
// HTTP (HttpFront) and RabbitMQ (RabbitFront).
using System;
using System.IO;
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.Logging;
using Newtonsoft.Json.Linq;
using Quarimex.Server.Contracts;
using Quarimex.Server.Contracts.Data;
using Quarimex.Server.Contracts.Data.Synchronize;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;
using Quarimex.Server.Contracts.Data.Synchronize.Settings;
using Quarimex.Server.Contracts.Versioning;
using SettingsProgram = Quarimex.Server.Contracts.Data.Synchronize.Settings.Program;

namespace MainServer
{
    public sealed class MainServerService
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(MainServerService));

        private readonly object sync = new object();
        private readonly string dataPath;
        private readonly string dumpPath;
        private MainServerData data;
        private DateTime dataWriteTime;

        public MainServerService(string dataPath, string dumpPath, Uri ownAddress)
        {
            this.dataPath = dataPath;
            this.dumpPath = dumpPath;
            OwnAddress = ownAddress;
            // The key pair is made at start; the POS fetches the public part (getPosMessageSignatureInfo).
            var (privateKey, publicKey) = SecurityHelper.GenerateRsaKeyPair();
            PrivateKey = privateKey;
            PublicKey = publicKey;
            CurrentData();
        }

        public Uri OwnAddress { get; }

        public string PrivateKey { get; }

        public string PublicKey { get; }

        public ReceivedData Received { get; } = new ReceivedData();

        /// A POS with the right login made a request (RabbitFront declares its exchange).
        public event Action<Guid> PosSeen;

        /// A POS asked for its commands: its session and the data file's broker commands (RabbitFront sends them).
        public event Action<ServerCommandsRequest, DataServerCommand[]> CommandsRequested;

        /// <summary>
        /// Answers one envelope. Wrong credentials and failures come back as error responses, as the
        /// POS reads them (ProcessRequestOnMainException with the error text).
        /// </summary>
        public ServerToPOSResponse Handle(MethodType method, string login, string password, Guid? posId, byte[] body)
        {
            lock (sync)
            {
                try
                {
                    var current = CurrentData();
                    if (login != current.Login || password != current.Password)
                    {
                        Log.Warn($"{method} from POS {posId}: wrong login or password ({login}).");
                        return ServerToPOSResponse.CreateErrorResult("Wrong login or password.");
                    }

                    if (posId.HasValue)
                    {
                        PosSeen?.Invoke(posId.Value);
                    }

                    switch (method)
                    {
                        case MethodType.GetUpdates:
                        case MethodType.SynchronizeRaw:
                        case MethodType.SynchronizeUniform:
                            return ServerToPOSResponse.CreateResult(
                                Synchronize(current, body.FromMessagePackData<UniformSynchronizeRequest>()).ToMessagePackData());
                        case MethodType.GetUpdatesSingleGuest:
                        case MethodType.GetSingleGuestRaw:
                        case MethodType.SynchronizeSingleGuest:
                            return SingleGuest(current, body.FromMessagePackData<SyncGuestRequest>());
                        case MethodType.GetCommands:
                        case MethodType.SynchronizeServerCommandsRaw:
                        case MethodType.SynchronizeServerCommands:
                            return ServerToPOSResponse.CreateResult(
                                ServerCommands(current, body.FromMessagePackData<ServerCommandsRequest>()).ToMessagePackData());
                        default:
                            return ServerToPOSResponse.CreateErrorResult($"Unknown method {method}.");
                    }
                }
                catch (Exception e)
                {
                    Log.Error($"{method} from POS {posId} failed.", e);
                    return ServerToPOSResponse.CreateErrorResult(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Keeps a JSON report the POS posts (sendPosStats, sendPosMetrics).
        /// </summary>
        public void KeepReport(string method, string json)
        {
            lock (sync)
            {
                var report = JToken.Parse(json);
                (method == "sendPosStats" ? Received.PosStats : Received.PosMetrics).Add(report);
                Received.Dump(dumpPath);
            }
        }

        /// <summary>
        /// Keeps the POS's answer (CommandsResponse JSON) to a command sent over the broker.
        /// </summary>
        public void KeepCommandsResponse(Guid posId, DataServerCommand command, string json)
        {
            lock (sync)
            {
                Received.CommandsResponses.Add(new JObject
                {
                    ["posId"] = posId,
                    ["type"] = command.Type,
                    ["response"] = JToken.Parse(json),
                });
                Received.Dump(dumpPath);
            }
        }

        public string ReceivedJson()
        {
            lock (sync)
            {
                return Received.ToJson();
            }
        }

        private UniformSynchronizeResponse Synchronize(MainServerData current, UniformSynchronizeRequest request)
        {
            var bindings = Received.Add(request);
            Received.Dump(dumpPath);
            Log.Info($"Sync from POS {request.PosId}: {request.Entities}");

            var knownSettings = request.Settings?.MaxKnownRevision ?? 0;
            var settings = knownSettings < current.Revision
                ? Settings(current.Settings, current.Settings.Organization, current.Revision)
                : Settings(new SynchronizeSettingsResponse(), current.Settings.Organization, knownSettings);

            // The POS tells what it knows of each kind of entity; it gets the file's entities when it
            // knows none or an older revision of some.
            var known = request.Entities.KnownEntitiesInfo;
            var entitiesInfo = known
                .Select(k => new BatchKnownEntitiesInfo(k.EntityType, Math.Max(k.KnownRevision, current.Revision), (Guid?)null))
                .ToArray();
            var entities = known.Length == 0 || known.Any(k => k.KnownRevision < current.Revision)
                ? Entities(current.Entities, bindings, entitiesInfo)
                : new BatchedSynchronizeResponse(bindings: bindings, entitiesInfo: entitiesInfo);

            return new UniformSynchronizeResponse(entities, settings, true);
        }

        private ServerToPOSResponse SingleGuest(MainServerData current, SyncGuestRequest request)
        {
            var credential = request.AuthData.Credential;
            var scope = request.AuthData.SearchScope;
            var entities = current.Entities;
            var cards = entities.MagnetCard.Where(c => !c.IsDeleted).ToArray();
            var guestIds = entities.Guest.Concat(Received.Guests)
                .Where(g => g.MainServerId.HasValue &&
                            (scope.HasFlag(UserSearchScope.Phone) && g.Phone == credential ||
                             scope.HasFlag(UserSearchScope.Email) && string.Equals(g.Email, credential, StringComparison.OrdinalIgnoreCase)))
                .Select(g => g.MainServerId.Value)
                .Concat(cards
                    .Where(c => scope.HasFlag(UserSearchScope.Card) && c.Track == credential ||
                                scope.HasFlag(UserSearchScope.CardNumber) && c.Number == credential)
                    .Select(c => c.MainServerGuestIdOrThrow))
                .ToList();
            if (guestIds.Count == 0)
            {
                // Not found: an answer without guests, which the POS imports as nothing.
                return ServerToPOSResponse.CreateResult(new BatchedSynchronizeResponse(Guests: new Guest[0]).ToMessagePackData());
            }

            var guestId = guestIds[0];
            var guest = entities.Guest.Concat(Received.Guests).Last(g => g.MainServerId == guestId);
            var response = new BatchedSynchronizeResponse(
                Guests: new[] { guest },
                MagnetCards: cards.Where(c => c.MainServerGuestId == guestId).ToArray(),
                WalletBalances: entities.WalletBalance.Where(w => w.MainServerGuestId == guestId).ToArray());
            return ServerToPOSResponse.CreateResult(response.ToMessagePackData());
        }

        private ServerCommandsResponse ServerCommands(MainServerData current, ServerCommandsRequest request)
        {
            Received.CommandsRequests.Add(request);
            Received.Dump(dumpPath);

            CommandsRequested?.Invoke(request, current.ServerCommands.Where(c => c.Broker).ToArray());
            var commands = current.ServerCommands
                .Where(c => !c.Broker && (c.Revision ?? current.Revision) > request.KnownCommandsRevision)
                .Select(c => c.ToContract())
                .ToList();
            return new ServerCommandsResponse(
                commands,
                current.IsLastVersion,
                current.BizDomainToSync ?? OwnAddress.GetLeftPart(UriPartial.Scheme) + OwnAddress.Host,
                current.BizPortToSync ?? OwnAddress.Port,
                current.IsHttpSyncPermitted);
        }

        private static SynchronizeSettingsResponse Settings(SynchronizeSettingsResponse s, OrganizationSettings organization, long revision)
        {
            return new SynchronizeSettingsResponse(
                s.MarketingCampaigns ?? new MarketingCampaign[0],
                organization,
                s.Wallets ?? new Wallet[0],
                s.MarketingCampaignToWalletBindings ?? new MarketingCampaignToWalletBinding[0],
                s.GuestCategories ?? new GuestCategory[0],
                s.ComboCategories ?? new Quarimex.Server.Contracts.Data.Synchronize.Settings.ComboCategory[0],
                s.Programs ?? new SettingsProgram[0],
                s.ApiClients ?? new ApiClientLoginEntry[0],
                s.LoyaltyCounters ?? new LoyaltyCounter[0],
                s.CustomCounterSettings ?? new CustomCounterSettings[0],
                revision,
                s.LastCountersRecalculateDateUtc);
        }

        private static BatchedSynchronizeResponse Entities(BatchedSynchronizeResponse e, GuestBinding[] bindings, BatchKnownEntitiesInfo[] entitiesInfo)
        {
            return new BatchedSynchronizeResponse(
                Guests: e.Guest,
                GuestStatisticss: e.GuestStatistics,
                CategoryBindings: e.CategoryBinding,
                MagnetCards: e.MagnetCard,
                GuestCounterV2s: e.GuestCounterV2,
                UserWalletCounterV2s: e.UserWalletCounterV2,
                CertificateSeriess: e.CertificateSeries,
                Certificatess: e.Certificates,
                GuestLoyaltyCounters: e.GuestLoyaltyCounter,
                CouponSeriess: e.CouponSeries,
                Couponss: e.Coupons,
                WalletBalances: e.WalletBalance,
                CardMasks: e.CardMask,
                GuestReferrerss: e.GuestReferrers,
                GuestReferrersV2s: e.GuestReferrersV2,
                bindings: bindings,
                entitiesInfo: entitiesInfo);
        }

        /// <summary>
        /// The data file as it is now: read again when it was changed since the last request.
        /// </summary>
        private MainServerData CurrentData()
        {
            var writeTime = File.GetLastWriteTimeUtc(dataPath);
            if (data == null || writeTime != dataWriteTime)
            {
                data = MainServerData.Load(dataPath);
                data.Entities = Entities(data.Entities, null, null);
                dataWriteTime = writeTime;
                Log.Info($"Data file {dataPath} read: revision {data.Revision}.");
            }

            return data;
        }
    }
}
