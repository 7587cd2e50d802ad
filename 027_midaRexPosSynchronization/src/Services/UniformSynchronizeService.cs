/*
 * Runs a two-way sync between the local POS database and the server API in rounds. Each round
 * reads the sync mode, builds one size-limited request inside a transaction and sends it. It then
 * records what was exported in a second transaction and passes the response to the import
 * processor. Rounds repeat until the server marks its last batch and the local side has nothing
 * left to send. The nested builder fills each request from several entity sources in a fixed
 * priority order, and a queue lets single guests be fetched from the server one at a time.
 */
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Converters;
using Quarimex.Pos.Converters.Guests;
using Quarimex.Pos.Converters.Operational;
using Quarimex.Pos.Converters.Transaction;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.ExchangeState;
using Quarimex.Server.Contracts.Data.Synchronize;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using Quarimex.Server.Contracts.Data.Synchronize.Settings;
using NHibernate;
using midaRex.Pos.Synchronization.Clients;
using midaRex.Pos.Synchronization.Processor;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using Brarovo.Framework.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace midaRex.Pos.Synchronization.Services
{
    public partial class UniformSynchronizeService : AbstractSynchronizeService
    {
        private static readonly ILog log;

        /// <summary>
        /// Entity types that are left out of the known-entities info built for each request, so the
        /// server is not told their import positions.
        /// </summary>
        public static readonly BatchedEntityType[] OldBatchedEntityTypes;

        private readonly PosMonitoringService posMonitoringService;
        private readonly PosSettingsManager posSettingsManager;
        /// <summary>
        /// Set after one import-state reset and retry, so the next matching failure is rethrown
        /// instead of retried again; cleared on a successful synchronization.
        /// </summary>
        private bool isFailedSync;
        private const int MinimalBatchSize = 50;
        /// <summary>
        /// Upper limit on entities per request; set only through BatchSize, which keeps it at or
        /// above MinimalBatchSize.
        /// </summary>
        private int batchSize;
        /// <summary>
        /// Last rejected value that was logged, so repeated attempts with the same too-small value
        /// warn only once.
        /// </summary>
        private int? lastLoggedFailedBatchSize;
        /// <summary>
        /// Guests waiting to be fetched one at a time by SyncSingleGuestFromQueue.
        /// </summary>
        private readonly ConcurrentQueue<AuthData> syncSingleGuestQueue = new ConcurrentQueue<AuthData>();
        /// <summary>
        /// Message fragments of an InvalidOperationException that trigger a one-time import-state
        /// reset and retry in SynchronizeInternal.
        /// </summary>
        private readonly string[] retryErrors = new string[1]
        {
      "Guest was not found by"
        };

        public UniformSynchronizeService(ISessionManager sessionManager, midaRex.Pos.Synchronization.Processor.IImportProcessor importProcessor, PosServerState posServerState, ISyncClientContainer syncClientContainer, IVendorSpecificFactory vendorSpecificFactory, PosMonitoringService posMonitoringService, PosSettingsManager posSettingsManager)
          : base(sessionManager, importProcessor, syncClientContainer, posServerState, vendorSpecificFactory)
        {
            this.posMonitoringService = posMonitoringService;
            this.posSettingsManager = posSettingsManager;
            // The starting size comes from settings and passes through the setter's clamp.
            this.BatchSize = posSettingsManager.GuestsBatchSize;
        }

        public virtual int BatchSize
        {
            get
            {
                return this.batchSize;
            }
            set
            {
                // Values below the minimum are replaced by it. Example: setting 30 stores 50 and
                // warns unless 30 was the last logged value, while setting 80 stores 80.
                if (value < MinimalBatchSize)
                {
                    // Nullable comparison: true when no value was logged before or the logged one
                    // differs from the new one.
                    if (this.lastLoggedFailedBatchSize != value)
                    {
                        log.Warn(string.Format("Attempt to change {0} to {1}, changed to {2} instead.", "BatchSize", value, MinimalBatchSize));
                        this.lastLoggedFailedBatchSize = value;
                    }
                    this.batchSize = MinimalBatchSize;
                }
                else
                    this.batchSize = value;
            }
        }

        protected override ILog Log
        {
            get
            {
                return log;
            }
        }

        /// <summary>
        /// Each loop pass is one request/response round. The loop leaves only when the exit
        /// condition holds, or when an exception escapes to the catch blocks below.
        /// </summary>
        protected override void SynchronizeInternal(bool needRecreateDb = false)
        {
            IQuarimexApiClient apiAsyncClient = this.SyncClientContainer.GetApiAsyncClient();
            // This check runs before the try block, so its InvalidOperationException is never
            // caught by the retry handler.
            if (apiAsyncClient == null)
                throw new InvalidOperationException("Pos settings are not specified.");
            try
            {
                PosSyncMode? mode = null;
                int requestCounter = 1;
                while (true)
                {
                    // A known mode is kept for later rounds. A null result is asked for again on
                    // each round until settings provide one.
                    mode = mode ?? this.TryGetPosSyncMode();
                    if (mode == PosSyncMode.Bonuses)
                        this.CreateLinksForUnsentGuests(this.BatchSize);
                    UniformSyncronizationRequestInfo requestBatchInfo;
                    UniformSynchronizeRequest request = this.CreateSyncRequest(needRecreateDb, mode, out requestBatchInfo);
                    log.IfDebug?.DebugFormat("Sending sync request #{0} ({1}): {2}. Settings known revision: {3}. Sent revisions: {4}", requestCounter, request.CorrelationId, request.Entities, request.Settings.MaxKnownRevision, requestBatchInfo.SentEntitiesInfo.AsString());
                    if (request.Entities.Guests.Any() && log.IsDebugEnabled)
                    {
                        foreach (Quarimex.Server.Contracts.Data.Synchronize.Guests.Guest guest in request.Entities.Guests)
                            log.Debug(string.Format("Guest to export: phone: {0}, posId: {1}, mainServerId: {2}", guest.Phone, guest.PosId, guest.MainServerId));
                    }
                    UniformSynchronizeResponse synchronizeResponse = apiAsyncClient.Synchronize(request);
                    log.IfDebug?.DebugFormat("Received sync response #{0} ({1}): {2}, {3}", requestCounter, request.CorrelationId, synchronizeResponse.Entities.ToLog(), synchronizeResponse.Settings.MarketingCampaignsNotNull.Count());
                    // After the server accepts the request, the export position is advanced. The
                    // links that were sent are marked reported, and confirmed ones are deleted,
                    // all in one transaction.
                    this.SessionManager.RunTransacted(session =>
                    {
                        ExchangeStateHelper.UpdateExportExchangeState(session, requestBatchInfo);
                        Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestToPosLink[] guestToPosLinks = request.Entities.GuestToPosLinks;
                        if (!guestToPosLinks.Any())
                            return;
                        Quarimex.Pos.Domain.Repositories.GuestToPosLink.SetReported(session, guestToPosLinks.Select(x => x.ServerGuestId));
                        Quarimex.Pos.Domain.Repositories.GuestToPosLink.RemoveReportedConfirmed(session);
                    });
                    // Undoes any timeout halving once a request succeeds, by reloading the size
                    // from settings for the next round.
                    this.BatchSize = this.posSettingsManager.GuestsBatchSize;
                    ++requestCounter;
                    bool allDataSent = requestBatchInfo.AllDataSent;
                    // When recreating the database, responses are not imported and only the local
                    // export is driven.
                    if (!needRecreateDb)
                        this.ImportProcessor.ProcessResponse(synchronizeResponse, mode);
                    // Both sides must be finished. Locally, nothing may be left to send. From the
                    // server, the batch must be the last one, or the database is being recreated.
                    if ((needRecreateDb || synchronizeResponse.IsLastBatch) && allDataSent)
                        break;
                }
            }
            catch (InvalidOperationException ex)
            {
                this.Log.Error("Synchronization failed. ", ex);
                // Retry happens at most once per failure streak: the import exchange state is
                // reset and the whole sync restarts recursively.
                if (!this.isFailedSync && this.retryErrors.Any(err => ex.Message.Contains(err)))
                {
                    this.isFailedSync = true;
                    this.SessionManager.RunTransacted(ExchangeStateHelper.ResetGuestImportExchangeState);
                    this.Log.Warn("Exchange state for import is reset. Retry synchronize ...");
                    this.SynchronizeInternal(needRecreateDb);
                }
                else
                    throw;
            }
            catch (TimeoutException ex)
            {
                // Halving feeds the next call. Example: 120 becomes 60. From 60, the result 30 is
                // clamped to 50, and the exception is still rethrown.
                this.BatchSize = this.BatchSize / 2;
                this.Log.Error(string.Format("TimeoutException: Changing batch size to {0} ...", this.BatchSize), ex);
                throw;
            }
        }

        private PosSyncMode? TryGetPosSyncMode()
        {
            // Null when no organization settings exist or their mode is unset.
            return this.SessionManager.CallTransacted(OrganizationSettingsManager.TryGetSettings)?.PosSyncMode;
        }

        /// <summary>
        /// Creates links with status NotReported for up to batchSizeForLinks guests that have no
        /// main server id and no link yet. The count is logged after the transaction.
        /// </summary>
        private void CreateLinksForUnsentGuests(int batchSizeForLinks)
        {
            this.Log.Debug("Creating guest to pos links for unsent guests.");
            int cnt = 0;
            this.SessionManager.RunTransacted(session =>
            {
                IList<Quarimex.Pos.Domain.BO.Guest> unsentGuests = Quarimex.Pos.Domain.Repositories.Guest.GetGuestsWithoutMainServerId(session, batchSizeForLinks);
                if (unsentGuests.Any())
                    this.Log.Debug(string.Format("Got {0} unsent guests.", unsentGuests.Count));
                else
                {
                    this.Log.Debug("No unsent guests found.");
                    return;
                }
                // All existing links are loaded once into a set, so each unsent guest is checked
                // without a query.
                HashSet<Guid> linkedGuestIds = Quarimex.Pos.Domain.Repositories.GuestToPosLink.GetAll(session).Select(x => x.Guest.Id).ToHashSet();
                foreach (Quarimex.Pos.Domain.BO.Guest guest in unsentGuests)
                {
                    // A guest that is already linked gets no second link.
                    if (linkedGuestIds.Contains(guest.Id))
                        linkedGuestIds.Remove(guest.Id);
                    else
                    {
                        Quarimex.Pos.Domain.Repositories.GuestToPosLink.AddLink(session, guest, GuestToPosLinkStatus.NotReported);
                        ++cnt;
                    }
                }
            });
            this.Log.Debug(string.Format("{0} guest to pos links was created.", cnt));
        }

        public void AddGuestToSyncQueue(AuthData authData)
        {
            // Equality is the default equality of AuthData. A request that is already queued is
            // not added again.
            if (this.syncSingleGuestQueue.Contains(authData))
                return;
            this.syncSingleGuestQueue.Enqueue(authData);
        }

        public void SyncSingleGuestFromQueue()
        {
            AuthData authData;
            // Only one guest is handled per call, in its own transaction. An empty queue does
            // nothing.
            if (!this.syncSingleGuestQueue.TryDequeue(out authData))
                return;
            this.SessionManager.RunTransacted(session => this.SyncSingleGuest(session, authData));
        }

        /// <summary>
        /// Any exception from the server call is logged and swallowed, and a null response is only
        /// logged. Saving happens only when a response arrives, and errors from saving propagate.
        /// </summary>
        public void SyncSingleGuest(ISession session, AuthData authData)
        {
            IQuarimexApiClient apiAsyncClient = this.SyncClientContainer.GetApiAsyncClient();
            if (apiAsyncClient == null)
                throw new InvalidOperationException("Pos settings are not specified.");
            this.Log.Debug(string.Format("Sending sync request for guest: {0}.", authData));
            BatchedSynchronizeResponse response = null;
            try
            {
                response = apiAsyncClient.SynchronizeSingleGuest(new Quarimex.Server.Contracts.Data.AuthData()
                {
                    Credential = authData.Credential,
                    SearchScope = EnumUtils.Convert<UserSearchScope, Quarimex.Server.Contracts.Data.UserSearchScope>(authData.SearchScope)
                });
            }
            catch (Exception ex)
            {
                this.Log.Error("Failed to sync guest: " + authData?.ToString(), ex);
            }
            if (response == null)
            {
                this.Log.Error(string.Format("Received null response from sync for guest {0}.", authData));
            }
            else
            {
                // A received response is always stored in Bonuses mode, whatever mode the regular
                // sync uses.
                this.ImportProcessor.SaveEntitiesToDatabase(session, response, new midaRex.Pos.Synchronization.Processor.ImportProcessor.ProcessResult(), PosSyncMode.Bonuses, true);
            }
        }

        protected override string GetSyncDescription()
        {
            return "Uniform";
        }

        /// <summary>
        /// Records the start of an offline period and stores the error message in the exchange
        /// info.
        /// </summary>
        protected override void OnSynchronizationError(Exception exception)
        {
            this.posMonitoringService.LogOfflineStart(SystemTime.UtcNow);
            string errorMessage = exception.GetErrorMessage();
            this.PosServerState.SyncExchangeInfo.ApplyErrorExchange(SystemTime.Now, errorMessage);
        }

        protected override void OnSynchronizationSuccess()
        {
            // Re-enables the one-time retry in SynchronizeInternal for later failures.
            this.isFailedSync = false;
            this.posMonitoringService.LogOfflineFinish(SystemTime.UtcNow);
            this.PosServerState.SyncExchangeInfo.ApplySuccessExchange(SystemTime.Now);
            OrganizationSettings organizationSettings = this.SessionManager.CallTransacted(OrganizationSettingsManager.GetSettings);
            // Flags an encryption change when the encryption setting and the actual local data
            // encryption state differ.
            this.PosServerState.DatabaseEncryptionChanged = organizationSettings.EncryptionEnabled != organizationSettings.LocalDataEncrypted;
        }

        /// <summary>
        /// Both the guests state and the settings state get the same fail time and problem flag.
        /// Missing states are created.
        /// </summary>
        protected override void SaveFailToDB(ISession session, Exception exception)
        {
            GuestsExchangeState guestsExchangeState = Quarimex.Pos.Domain.Repositories.ExchangeState.GetOrCreateTwoWayExchangeState<GuestsExchangeState>(session);
            SettingsExchangeState settingsExchangeState = Quarimex.Pos.Domain.Repositories.ExchangeState.GetOrCreateExchangeState<SettingsExchangeState>(session);
            guestsExchangeState.LastFailDate = settingsExchangeState.LastFailDate = SystemTime.Now;
            guestsExchangeState.IsProblemProcessingRequest = settingsExchangeState.IsProblemProcessingRequest = this.IsProblemProcessingRequest(exception);
            Quarimex.Pos.Domain.Repositories.ExchangeState.Update(session, guestsExchangeState);
            Quarimex.Pos.Domain.Repositories.ExchangeState.Update(session, settingsExchangeState);
        }

        /// <summary>
        /// The settings part and the entity batch are read in one transaction. The builder's
        /// request info is returned beside the request, so the caller can update export state after
        /// sending.
        /// </summary>
        private UniformSynchronizeRequest CreateSyncRequest(bool needRecreateDb, PosSyncMode? posSyncMode, out UniformSyncronizationRequestInfo requestBatchInfo)
        {
            (UniformSynchronizeRequest, UniformSyncronizationRequestInfo) result = this.SessionManager.CallTransacted(session =>
            {
                SynchronizeSettingsRequest settingsRequest = CreateSettingsRequest(Quarimex.Pos.Domain.Repositories.ExchangeState.GetOrCreateExchangeState<SettingsExchangeState>(session));
                UniformSynchronizeRequestBuilder builder = this.CreateBatchedRequestBuilder(session, needRecreateDb, posSyncMode);
                BatchedSynchronizeRequest entities = builder.GetEntities();
                // Direct enum cast, so the local and server mode enums must share underlying
                // values.
                Quarimex.Server.Contracts.Data.PosSyncMode? serverSyncMode = (Quarimex.Server.Contracts.Data.PosSyncMode?)posSyncMode;
                return (new UniformSynchronizeRequest(entities, settingsRequest, this.PosServerState.PosId, serverSyncMode), builder.GetRequestInfo());
            });
            requestBatchInfo = result.Item2;
            return result.Item1;
        }

        private static SynchronizeSettingsRequest CreateSettingsRequest(SettingsExchangeState exchangeState)
        {
            return new SynchronizeSettingsRequest(exchangeState.ImportedRevision);
        }

        /// <summary>
        /// The export page is keyed by exported revision and last exported entity id and is limited
        /// to count items. A missing state throws, and a state that is not two-way fails the cast.
        /// </summary>
        private T[] GetExportedEntities<T>(ISession session, BatchedEntityType entityType, ISyncedRevisionedRepository<T> repository, int count) where T : class, ISyncedRevisionEntity
        {
            TwoWayExchangeState state = (TwoWayExchangeState)ExchangeStateHelper.GetExchangeState(session, entityType);
            if (state == null)
                throw new InvalidOperationException(string.Format("Exchange state not found for entity type '{0}'", entityType));
            return repository.GetNotSentToMainEntities(session, state.ExportedRevision, AbstractSynchronizeService.LastModifiedHashPos, state.LastExportedEntityId, count).ToArray();
        }

        private UniformSynchronizeRequestBuilder CreateBatchedRequestBuilder(ISession session, bool needRecreateDb, PosSyncMode? posSyncMode)
        {
            // When recreating, no import positions are sent. Otherwise each current entity type
            // sends its imported revision and last imported id.
            IEnumerable<BatchKnownEntitiesInfo> knownEntitiesInfo = needRecreateDb
                ? Array.Empty<BatchKnownEntitiesInfo>()
                : Enum.GetValues(typeof(BatchedEntityType)).OfType<BatchedEntityType>()
                    .Except(OldBatchedEntityTypes)
                    .Select(type => new { EntityType = type, State = ExchangeStateHelper.GetExchangeState(session, type) })
                    .Select(tes => new BatchKnownEntitiesInfo(tes.EntityType, tes.State.ImportedRevision, tes.State.LastImportedEntityId));
            UniformSynchronizeRequestBuilder builder = new UniformSynchronizeRequestBuilder(this.BatchSize, knownEntitiesInfo);
            // Sources are tried in a fixed priority order, each asked for at most the remaining
            // room. As soon as one addition fills the batch, the builder is returned and later
            // sources wait for the next round.
            if (posSyncMode == PosSyncMode.Bonuses && builder.Add(GetNotExportedGuestToPosLinks(session, builder.EntitiesLeft)))
                return builder;
            if (builder.AddGuestsWithCards(session, this.GetExportedEntities(session, BatchedEntityType.Guest, Quarimex.Pos.Domain.Repositories.Guest, builder.EntitiesLeft)))
                return builder;
            if (builder.Add(this.GetExportedEntities(session, BatchedEntityType.MagnetCard, Quarimex.Pos.Domain.Repositories.MagnetCard, builder.EntitiesLeft)))
                return builder;
            if (builder.Add(this.GetExportedEntities(session, BatchedEntityType.UserWallet, Quarimex.Pos.Domain.Repositories.UserWallet, builder.EntitiesLeft)))
                return builder;
            if (builder.Add(session, Quarimex.Pos.Domain.Repositories.Transaction.GetNotExported(session, builder.EntitiesLeft)))
                return builder;
            // Exactly one non-deleted DBVersion row must exist, or Single throws; its id is
            // attached to the client infos.
            Guid posId = Quarimex.Pos.Domain.Repositories.DBVersion.GetAll(session).Single(x => !x.IsDeleted).Id;
            if (builder.Add(GetNotExportedPosClientInfos(session, builder.EntitiesLeft), posId))
                return builder;
            // Reached only when no source filled the batch, which tells the loop the local side is
            // finished.
            builder.AllDataSent = true;
            return builder;
        }

        private static IList<Quarimex.Pos.Domain.BO.PosClientInfo> GetNotExportedPosClientInfos(ISession session, int entitiesLeft)
        {
            return Quarimex.Pos.Domain.Repositories.PosClientInfo.GetNotExported(session, entitiesLeft);
        }

        private static IList<Quarimex.Pos.Domain.BO.GuestToPosLink> GetNotExportedGuestToPosLinks(ISession session, int entitiesLeft)
        {
            return Quarimex.Pos.Domain.Repositories.GuestToPosLink.GetAllForExportToMain(session, entitiesLeft);
        }

        private partial class UniformSynchronizeRequestBuilder
        {
            /// <summary>
            /// Requested size, passed on to the server request. EntitiesLeft counts down from it.
            /// </summary>
            private readonly int batchSize;
            private readonly BatchKnownEntitiesInfo[] knownEntitiesInfo;
            /// <summary>
            /// Domain objects are kept here because request info needs them. They are converted to
            /// API objects only in GetEntities.
            /// </summary>
            private readonly List<Quarimex.Pos.Domain.BO.Transaction.Transaction> transactions = new List<Quarimex.Pos.Domain.BO.Transaction.Transaction>();
            private Quarimex.Server.Contracts.Data.Synchronize.Guests.Guest[] guests;
            private Quarimex.Server.Contracts.Data.Synchronize.Guests.MagnetCard[] magnetCards;
            private Quarimex.Server.Contracts.Data.Synchronize.Operational.Order[] orders;
            private Quarimex.Server.Contracts.Data.Synchronize.Operational.UserWallet[] userWallets;
            private Quarimex.Server.Contracts.Data.Synchronize.PosClientInfo[] posClientInfos;
            private Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestToPosLink[] guestToPosLinks;
            /// <summary>
            /// Per-type markers of what this request carried, used to update export state after
            /// sending.
            /// </summary>
            private readonly List<BatchKnownEntitiesInfo> sentEntitiesInfo = new List<BatchKnownEntitiesInfo>();

            public int EntitiesLeft { get; private set; }

            /// <summary>
            /// Set by CreateBatchedRequestBuilder when every source was tried without filling the
            /// batch.
            /// </summary>
            public bool AllDataSent { get; set; }

            public UniformSynchronizeRequestBuilder(int batchSize, IEnumerable<BatchKnownEntitiesInfo> knownEntitiesInfo)
            {
                this.EntitiesLeft = this.batchSize = batchSize;
                this.knownEntitiesInfo = knownEntitiesInfo.ToArray();
            }

            /// <summary>
            /// Orders referenced by the transactions are added first, each distinct order once.
            /// Only the transaction count lowers EntitiesLeft here. Example: 20 transactions with
            /// 40 left leaves 20, not full.
            /// </summary>
            public bool Add(ISession session, ICollection<Quarimex.Pos.Domain.BO.Transaction.Transaction> transactionsToAdd)
            {
                if (!transactionsToAdd.Any())
                    return false;
                this.Add(transactionsToAdd.Where(t => t.OrderId.HasValue).Select(t => t.OrderId.Value).Distinct().Select(orderId => Quarimex.Pos.Domain.Repositories.Order.GetById(orderId)).ToList(), session);
                this.transactions.AddRange(transactionsToAdd);
                this.EntitiesLeft -= transactionsToAdd.Count;
                return this.EntitiesLeft <= 0;
            }

            /// <summary>
            /// Types that were never filled are sent as empty arrays, never null.
            /// </summary>
            public BatchedSynchronizeRequest GetEntities()
            {
                return new BatchedSynchronizeRequest(
                    this.guests ?? Array.Empty<Quarimex.Server.Contracts.Data.Synchronize.Guests.Guest>(),
                    this.magnetCards ?? Array.Empty<Quarimex.Server.Contracts.Data.Synchronize.Guests.MagnetCard>(),
                    this.orders ?? Array.Empty<Quarimex.Server.Contracts.Data.Synchronize.Operational.Order>(),
                    this.userWallets ?? Array.Empty<Quarimex.Server.Contracts.Data.Synchronize.Operational.UserWallet>(),
                    this.transactions.Select(t => TransactionConverter.ToApiDtoAbstract(t)).ToArray(),
                    this.posClientInfos ?? Array.Empty<Quarimex.Server.Contracts.Data.Synchronize.PosClientInfo>(),
                    this.guestToPosLinks ?? Array.Empty<Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestToPosLink>(),
                    this.batchSize,
                    this.knownEntitiesInfo);
            }

            private BatchKnownEntitiesInfo GetBatchInfo(BatchedEntityType type, long revision, Guid lastId)
            {
                if (this.EntitiesLeft <= 0)
                    return new BatchKnownEntitiesInfo(type, revision, lastId);
                return new BatchKnownEntitiesInfo(type, revision);
            }

            /// <summary>
            /// Lowers EntitiesLeft and records a -1 revision marker for types tracked without
            /// revisions. Example: 10 left and 25 items gives -15, so the batch is reported full.
            /// </summary>
            private bool UpdateGeneralStateForNonRevision<T>(ICollection<T> addedEntities, BatchedEntityType type) where T : class
            {
                if (!addedEntities.Any())
                    return false;
                this.EntitiesLeft -= addedEntities.Count;
                this.sentEntitiesInfo.Add(new BatchKnownEntitiesInfo(type, -1L));
                return this.EntitiesLeft <= 0;
            }

            public UniformSyncronizationRequestInfo GetRequestInfo()
            {
                return new UniformSyncronizationRequestInfo(this.sentEntitiesInfo.ToArray(), this.transactions, this.posClientInfos, this.AllDataSent);
            }

            public bool Add(ICollection<Quarimex.Pos.Domain.BO.UserWallet> exportedWallets)
            {
                if (!exportedWallets.Any())
                    return false;
                this.userWallets = exportedWallets.Select(x => x.ToApiDto()).ToArray();
                return this.UpdateGeneralState(exportedWallets, BatchedEntityType.UserWallet);
            }

            /// <summary>
            /// Pos guest ids are mapped to main server ids in one query. Orders with no guest, or
            /// with a guest that has no mapping, get a null main guest id.
            /// </summary>
            public bool Add(ICollection<PosOrder> ordersToAdd, ISession session)
            {
                if (!ordersToAdd.Any())
                    return false;
                IDictionary<Guid, Guid?> posToMainGuestIds = Quarimex.Pos.Domain.Repositories.Guest.GetMainServerIds(session, ordersToAdd.Where(o => o.GuestId.HasValue).Select(o => o.GuestId.Value).ToHashSet());
                this.orders = ordersToAdd.Select(order =>
                {
                    Guid? mainGuestId = order.GuestId.HasValue
                        ? posToMainGuestIds.GetValueOrDefault<Guid, Guid?>(order.GuestId.Value, null)
                        : null;
                    return order.ToApiDto(mainGuestId);
                }).ToArray();
                return this.UpdateGeneralState(ordersToAdd, BatchedEntityType.Order);
            }

            /// <summary>
            /// Guests that are not yet known to the server also bring their magnet cards into the
            /// same request. Those cards count against the remaining room.
            /// </summary>
            public bool AddGuestsWithCards(ISession session, Quarimex.Pos.Domain.BO.Guest[] guestsToAdd)
            {
                if (!guestsToAdd.Any())
                    return false;
                this.guests = guestsToAdd.Select(g => g.ToApiDto(session)).ToArray();
                bool batchFull = this.UpdateGeneralState(guestsToAdd, BatchedEntityType.Guest);
                Guid[] guestIdsWithoutMainServerId = guestsToAdd.Where(g => !g.MainServerId.HasValue).Select(g => g.Id).ToArray();
                // When cards are attached, fullness is judged after counting them. The check still
                // reports full if the guests alone filled the batch, because EntitiesLeft only
                // decreases.
                if (guestIdsWithoutMainServerId.Length != 0)
                    return this.AddWithoutUpdateGeneralState(Quarimex.Pos.Domain.Repositories.MagnetCard.GetCardsForGuests(session, guestIdsWithoutMainServerId));
                return batchFull;
            }

            public bool Add(ICollection<Quarimex.Pos.Domain.BO.MagnetCard> magnetCardsToAdd)
            {
                if (!magnetCardsToAdd.Any())
                    return false;
                // After guest cards were attached, only cards whose ids are not yet present are
                // appended. Example: existing A,B plus incoming B,C gives A,B,C.
                if (this.magnetCards != null)
                    this.magnetCards = this.magnetCards.Concat(magnetCardsToAdd.Where(c => this.magnetCards.All(mc => mc.Id != c.Id)).Select(c => c.ToApiDto())).ToArray();
                else
                    this.magnetCards = magnetCardsToAdd.Select(c => c.ToApiDto()).ToArray();
                return this.UpdateGeneralState(magnetCardsToAdd, BatchedEntityType.MagnetCard);
            }

            public bool Add(ICollection<Quarimex.Pos.Domain.BO.PosClientInfo> clientInfos, Guid posId)
            {
                if (!clientInfos.Any())
                    return false;
                this.posClientInfos = clientInfos.Select(x => x.ToApiDto(posId)).ToArray();
                return this.UpdateGeneralStateForNonRevision(clientInfos, BatchedEntityType.PosClientInfo);
            }

            public bool Add(ICollection<Quarimex.Pos.Domain.BO.GuestToPosLink> links)
            {
                if (!links.Any())
                    return false;
                this.guestToPosLinks = links.Select(x => x.ToApiDto()).ToArray();
                // The converted array has the same length as links, so the count lowered is the
                // same.
                return this.UpdateGeneralStateForNonRevision(this.guestToPosLinks, BatchedEntityType.GuestLink);
            }

            /// <summary>
            /// Replaces the card array and lowers EntitiesLeft without adding a sent-entities
            /// marker. With no cards it only reports whether the batch is already full.
            /// </summary>
            private bool AddWithoutUpdateGeneralState(ICollection<Quarimex.Pos.Domain.BO.MagnetCard> magnetCardsToAdd)
            {
                if (magnetCardsToAdd.Any())
                {
                    this.magnetCards = magnetCardsToAdd.Select(c => c.ToApiDto()).ToArray();
                    this.EntitiesLeft -= magnetCardsToAdd.Count;
                }
                return this.EntitiesLeft <= 0;
            }
        }
    }
}
