/*
 * Synchronizes the POS database with the cloud server in a loop of batched requests, each built
 * inside one database transaction. SynchronizeInternal fetches the sync mode and builds a request
 * through CreateSyncRequest. That request uses the nested UniformSynchronizeRequestBuilder, which
 * fills a batch in a fixed order: guest links, guests with their cards, magnet cards, wallets,
 * transactions with their orders, then client infos. After each response the exported revisions
 * are stored and the response is imported. The loop ends when the server reports its last batch
 * and no local data is left unsent. SyncSingleGuest pulls one guest on demand and remembers when
 * it did so in a small in-memory cache.
 */
namespace midaRex.Pos.Synchronization.Services {
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using NHibernate;
	using Brarovo.Framework.Common;

	using Quarimex.Pos.Contracts.Data;
	using Quarimex.Pos.Converters;
	using Quarimex.Pos.Converters.Guests;
	using Quarimex.Pos.Converters.Operational;
	using Quarimex.Pos.Converters.Transaction;
	using Quarimex.Pos.Domain;
	using Quarimex.Pos.Domain.BO;
	using Quarimex.Pos.Domain.BO.ExchangeState;
	using Quarimex.Pos.Domain.BO.Transaction;
	using static Quarimex.Pos.Domain.Repositories;
	using Quarimex.Server.Contracts.Data;
	using Quarimex.Server.Contracts.Data.Synchronize;
	using Quarimex.Server.Contracts.Data.Synchronize.Guests;
	using Quarimex.Server.Contracts.Data.Synchronize.Operational;
	using Quarimex.Server.Contracts.Data.Synchronize.Settings;
	using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
	using jalneLio.Common;
	using jalneLio.Common.Domain;
	using jalneLio.Common.Domain.BO.DB;
	using jalneLio.Common.Domain.DAL;
	using jalneLio.Common.Enums;
	using jalneLio.Common.Logging;
	using midaRex.Pos.Synchronization.Clients;
	using midaRex.Pos.Synchronization.Processor;

	using AuthData = Quarimex.Pos.Contracts.Data.AuthData;
	using UserSearchScope = Quarimex.Pos.Contracts.Data.UserSearchScope;
	using Guest = Quarimex.Pos.Domain.BO.Guest;
	using MagnetCard = Quarimex.Pos.Domain.BO.MagnetCard;
	using PosSyncMode = jalneLio.Common.Enums.PosSyncMode;
	using Order = Quarimex.Server.Contracts.Data.Synchronize.Operational.Order;
	using CloseOrderTransaction = Quarimex.Pos.Domain.BO.Transaction.CloseOrderTransaction;
	using UserWallet = Quarimex.Pos.Domain.BO.UserWallet;
	using PosClientInfo = Quarimex.Pos.Domain.BO.PosClientInfo;
	using GuestToPosLink = Quarimex.Pos.Domain.BO.GuestToPosLink;
	using Transaction = Quarimex.Pos.Domain.BO.Transaction.Transaction;
	using ApiGuest = Quarimex.Server.Contracts.Data.Synchronize.Guests.Guest;
	using ApiMagnetCard = Quarimex.Server.Contracts.Data.Synchronize.Guests.MagnetCard;
	using ApiUserWallet = Quarimex.Server.Contracts.Data.Synchronize.Operational.UserWallet;
	using ApiPosClientInfo = Quarimex.Server.Contracts.Data.Synchronize.PosClientInfo;
	using ApiGuestToPosLink = Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestToPosLink;
	using OrderConverter = Quarimex.Pos.Converters.Operational.OrderConverter;

    public partial class UniformSynchronizeService : AbstractSynchronizeService {
        private static readonly ILog ServiceLog = DaldeZaLogManager.GetLogger(typeof(UniformSynchronizeService));

        /// <summary>
        /// Longer window that callers can pass to IsSingleGuestSynchronizedRecently in place of the
        /// one-minute default.
        /// </summary>
        public static readonly TimeSpan LastSingleGuestRequestExtendedExpirationTime = TimeSpan.FromHours(4);

        /// <summary>
        /// Once the cache holds more than this many guests, SyncSingleGuest clears it completely,
        /// so at most 101 entries exist at a time.
        /// </summary>
        private const int LastSingleGuestRequestsCacheSize = 100;
        private static readonly TimeSpan LastSingleGuestRequestExpirationTime = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Entity types left out of the known-entities info that CreateBatchedRequestBuilder sends;
        /// every other BatchedEntityType value reports its imported revision.
        /// </summary>
        public static readonly BatchedEntityType[] OldBatchedEntityTypes = {
            BatchedEntityType.Guest, BatchedEntityType.Folder, BatchedEntityType.Satellite, BatchedEntityType.WalletsBalance,
            BatchedEntityType.Order, BatchedEntityType.Transaction, BatchedEntityType.MagnetCard, BatchedEntityType.PosClientInfo,
            BatchedEntityType.GuestToPosLink
        };

		/// <summary>
		/// Set after one retry triggered by a retryErrors message; a second such failure is
		/// rethrown instead of retried, and OnSynchronizationSuccess clears the flag.
		/// </summary>
		private bool isFailedSync = false;
		/// <summary>
		/// Time of the last successful single-guest request per credential, read by
		/// IsSingleGuestSynchronizedRecently; concurrent because SyncSingleGuest may run alongside
		/// the sync loop.
		/// </summary>
		private readonly ConcurrentDictionary<AuthData, DateTimeOffset> lastSingleGuestRequests = new ConcurrentDictionary<AuthData, DateTimeOffset>();

        private readonly PosMonitoringService posMonitoringService;
        private readonly PosSettingsManager posSettingsManager;

        /// <summary>
        /// Message fragments of an InvalidOperationException that make SynchronizeInternal reset
        /// the guest import state and try once more.
        /// </summary>
        private readonly string[] retryErrors = {"Guest was not found by"};

        private int batchSize;

		/// <summary>
		/// Lower bound enforced by the BatchSize setter, including after the halving on timeout.
		/// </summary>
		private const int MinimalBatchSize = 50;
		/// <summary>
		/// Remembers the last rejected value so the warning is logged once per distinct bad value
		/// rather than on every assignment.
		/// </summary>
		private int? lastLoggedFailedBatchSize;

        public UniformSynchronizeService(ISessionManager sessionManager,
            IImportProcessor importProcessor,
            PosServerState posServerState,
            ISyncClientContainer syncClientContainer,
            IVendorSpecificFactory vendorSpecificFactory,
            PosMonitoringService posMonitoringService,
            PosSettingsManager posSettingsManager,
            midaRex.Pos.Common.IDatabaseCleaner databaseCleaner) : base(sessionManager, importProcessor, syncClientContainer, posServerState, vendorSpecificFactory, databaseCleaner) {
            this.posMonitoringService = posMonitoringService;
	        this.posSettingsManager = posSettingsManager;
            this.BatchSize = posSettingsManager.GuestsBatchSize;
            // Keeps BatchSize in step with the settings at runtime; the loop also re-reads the
            // setting after each request.
            posSettingsManager.GuestsBatchSizeUpdated += newBatchSize => this.BatchSize = newBatchSize;
		}

        public virtual int BatchSize {
            get { return batchSize; }
			set {
				// Example: setting 30 stores 50 and logs a warning once; setting 30 again stores
				// 50 silently; setting 200 stores 200.
				if (value < MinimalBatchSize) {
					if (lastLoggedFailedBatchSize != value) {
						ServiceLog.Warn($"Attempt to change {nameof(BatchSize)} to {value}, changed to {MinimalBatchSize} instead.");
						lastLoggedFailedBatchSize = value;
					}

					batchSize = MinimalBatchSize;
				} else {
					batchSize = value;
				}
			}
        }

	    protected override ILog Log => ServiceLog;

        /// <summary>
        /// Throws InvalidOperationException when no API client is configured. Each iteration sends
        /// one batch and records what was sent in the same transaction. Unless the database is to
        /// be recreated, it also imports the response. Requests repeat while the server has more
        /// batches, and after the last one, until the builder reports AllDataSent.
        /// </summary>
        protected override void SynchronizeInternal(bool needRecreateDb, CancellationToken cancellationToken) {
            var quarimexClient = this.SyncClientContainer.GetApiAsyncClient();
            if (quarimexClient == null)
                throw new InvalidOperationException("Pos settings are not specified.");

            try {
                PosSyncMode? mode = null;
                var requestCounter = 1;
                while (true) {
                    cancellationToken.ThrowIfCancellationRequested();
                    // The mode is looked up until a non-null value is found, then reused for the
                    // rest of the loop; in standalone mode it stays null and is queried again each
                    // round.
                    mode = mode ?? TryGetPosSyncMode();
                    // Links for guests not yet known to the server are created before the request
                    // is built, so the builder can send them first in the same iteration.
                    if (mode == PosSyncMode.Standard) {
                        this.CreateLinksForUnsentGuests(this.BatchSize);
                    }

                    // The request and its batch info come from one transaction, so the sent
                    // revisions stored below match exactly what was placed in the request.
                    var (request, requestBatchInfo) = this.CreateSyncRequest(needRecreateDb, mode);
                    var entitiesRequest = request.Entities;
					this.Log.IfDebug?.DebugFormat("Sending sync request #{0} ({1}): {2}. Settings known revision: {3}. Sent revisions: {4}", requestCounter, request.CorrelationId, entitiesRequest, request.Settings.MaxKnownRevision, requestBatchInfo.SentEntitiesInfo.AsString());

                    // Logging per guest is skipped entirely unless debug logging is enabled.
                    if (entitiesRequest.Guests.Any() && this.Log.IsDebugEnabled) {
                        foreach (var guest in entitiesRequest.Guests) {
                            this.Log.Debug($"Guest to export: phone: {guest.Phone}, posId: {guest.PosId}, mainServerId: {guest.MainServerId}");
                        }
                    }
                    
                    var response = quarimexClient.Synchronize(request);

					this.Log.IfDebug?.DebugFormat("Received sync response #{0} ({1}): {2}", requestCounter, request.CorrelationId, response);

                    if (requestCounter > 1 && response.IsLastBatch) {
                        this.Log.IfDebug?.DebugFormat("Batched sync is completed");
                    }

					// Exported revisions are advanced only after the server answered, so a failed
					// request resends the same entities next time.
					this.SessionManager.RunTransacted(session => {
                        ExchangeStateHelper.UpdateExportExchangeState(session, requestBatchInfo);

                        // Links that were sent are marked as reported, and those already confirmed
                        // and reported are then removed.
                        var guestToPosLinks = entitiesRequest.GuestToPosLinks;
                        if (guestToPosLinks.Any()) {
                            Repositories.GuestToPosLink.SetReported(session, guestToPosLinks.Select(x => x.ServerGuestId));
                            Repositories.GuestToPosLink.RemoveReportedConfirmed(session);
                        }
					});

                    // If batch size was changed during synchronization then use new value
                    this.BatchSize = this.posSettingsManager.GuestsBatchSize;

                    requestCounter++;

                    // Captured before the import, so the exit test uses what this request sent
                    // rather than any later state.
                    var allDataSent = requestBatchInfo.AllDataSent;
                    if (!needRecreateDb) {
                        // On an organization mismatch the response is not imported, and from then
                        // on needRecreateDb is true. Later requests send no known-entities info
                        // and keep draining local data until AllDataSent.
                        if (ImportProcessor.IsOrganizationChanged(response.Settings)) {
                            Log.Warn($"The settings received from the cloud belong to organization {response.Settings.Organization.Id}, " +
                                     "while the database holds the data of another organization. The response is not imported, the unsent data is sent, and the database will be recreated.");
                            DatabaseRecreationRequested = true;
                            needRecreateDb = true;
                        } else {
                            ImportProcessor.ProcessResponse(response, mode);
                        }
                    }

                    // When recreating, the server's IsLastBatch is ignored and only AllDataSent
                    // decides whether to stop; otherwise the loop continues while the server has
                    // more batches.
                    if(!needRecreateDb && !response.IsLastBatch) {
                        continue;
                    }

                    if (allDataSent) {
                        break;
                    }
                }
            } catch (InvalidOperationException e) {
                Log.Error("Synchronization failed. ", e);
                // The exception is rethrown if a retry already happened or the message matches
                // none of retryErrors.
                if (this.isFailedSync || this.retryErrors.All(err => !e.Message.Contains(err))) {
                    throw;
                }

                this.isFailedSync = true;
                SessionManager.RunTransacted(ExchangeStateHelper.ResetGuestImportExchangeState);
                Log.Warn("Exchange state for import is reset. Retry synchronize ...");
                // The retry runs the whole loop again from a fresh mode lookup with the same
                // cancellation token, after the guest import state was reset.
                this.SynchronizeInternal(needRecreateDb, cancellationToken);
            } catch (TimeoutException ex) {
                // Если не успели загрузить новые данные, то, наверное, нужно уменьшить размер порции
                this.BatchSize = this.BatchSize / 2;
                // The halved value goes through the setter, so for example 80 becomes 40 and is
                // then raised to 50; the exception is still rethrown to the caller.
                Log.Error($"TimeoutException: Changing batch size to {this.BatchSize} ...", ex);
                throw;
            }
        }

        /// <summary>
        /// Oneway from local settings takes priority. Standalone mode yields null, so no
        /// mode-specific steps run. Otherwise the stored organization setting is converted to the
        /// contract enum, and that result is null when no settings exist.
        /// </summary>
        private PosSyncMode? TryGetPosSyncMode() {
            if (this.posSettingsManager.UseOnewaySync)
                return PosSyncMode.Oneway;

            if (this.PosServerState.IsStandaloneMode)
                return null;

            var settings = SessionManager.CallTransacted(OrganizationSettingsManager.TryGetSettings);
            return EnumUtils.Convert<Quarimex.Pos.Domain.BO.PosSyncMode, PosSyncMode>(settings?.PosSyncMode);
        }

        /// <summary>
        /// Only guests without a main server id are considered, at most batchSizeForLinks per call,
        /// and each one gets an Unconfirmed link unless it already has a link.
        /// </summary>
        private void CreateLinksForUnsentGuests(int batchSizeForLinks) {
            Log.Debug("Creating guest to pos links for unsent guests.");
            var cnt = 0;

            SessionManager.RunTransacted(session => {
                var guests = Repositories.Guest.GetGuestsWithoutMainServerId(session, batchSizeForLinks);

                if (guests.Any()) {
                    Log.Debug($"Got {guests.Count} unsent guests.");
                } else {
                    Log.Debug("No unsent guests found.");
                    return;
                }
                
                // Holds the guest ids of every existing link, across all statuses, loaded once per
                // call.
                var linkIds = new HashSet<Guid>(Repositories.GuestToPosLink.GetAll(session).Select(x => x.Guest.Id));
                foreach (var g in guests) {
                    // Remove both tests membership and drops the id, because each guest is checked
                    // only once.
                    var removed = linkIds.Remove(g.Id);
                    if (removed) {
                        continue;
                    }

                    Repositories.GuestToPosLink.AddLink(session, g, GuestToPosLinkStatus.Unconfirmed);
                    cnt++;
                }
            });
            Log.Debug($"{cnt} guest to pos links was created.");
        }

        /// <summary>
        /// Failures of the server call are logged and swallowed. Without a response nothing is
        /// saved, and the method returns normally. With one, the entities are saved in the caller's
        /// session in SingleGuest mode.
        /// </summary>
        public void SyncSingleGuest(ISession session, AuthData authData) {
            var quarimexClient = SyncClientContainer.GetApiAsyncClient();
            if (quarimexClient == null) {
                throw new InvalidOperationException("Pos settings are not specified.");
            }

            Log.Debug($"Sending sync request for guest: {authData}.");
            BatchedSynchronizeResponse response = null;
            try {
                // The POS search scope enum is mapped onto the server contract enum before the
                // call.
                var apiSearchScope = EnumUtils.Convert<UserSearchScope, Quarimex.Server.Contracts.Data.UserSearchScope>(authData.SearchScope);
                response = quarimexClient.SynchronizeSingleGuest(new Quarimex.Server.Contracts.Data.AuthData(authData.Credential, apiSearchScope));
                
                if (this.lastSingleGuestRequests.Count > LastSingleGuestRequestsCacheSize) {
                    this.lastSingleGuestRequests.Clear();
                }
                // Recorded only when the call did not throw, even if it returned null.
                this.lastSingleGuestRequests[authData] = SystemTime.NowOffset;
            } catch (Exception ex) {
                this.Log.Error($"Failed to sync guest: {authData}", ex);
            }

            if (response == null) {
                Log.Error($"Received null response from sync for guest {authData}.");
                return;
            }

            var result = new midaRex.Pos.Synchronization.Processor.ImportProcessor.ProcessResult(PosSyncMode.SingleGuest);
            ImportProcessor.SaveEntitiesToDatabase(session, response, result, PosSyncMode.SingleGuest, true);
        }

        /// <summary>
        /// Example: with the default one-minute window, a request made 30 seconds ago gives true
        /// and one made 70 seconds ago gives false. A credential never requested gives false.
        /// </summary>
        public bool IsSingleGuestSynchronizedRecently(AuthData authData, TimeSpan? expirationTime = null) {
            return this.lastSingleGuestRequests.TryGetValue(authData, out var lastTime)
                   && lastTime + (expirationTime ?? UniformSynchronizeService.LastSingleGuestRequestExpirationTime) > SystemTime.NowOffset;
        }

        protected override string GetSyncDescription() {
			return "Uniform";
		}

        /// <summary>
        /// Starts an offline period in monitoring and stores the error text in the exchange info
        /// shown for the server state.
        /// </summary>
        protected override void OnSynchronizationError(Exception exception) {
			posMonitoringService.LogOfflineStart(SystemTime.UtcNow);
			var message = SyncUtils.GetErrorMessage(exception);
			PosServerState.SyncExchangeInfo.ApplyErrorExchange(SystemTime.Now, message);
		}

        /// <summary>
        /// The first success in standalone mode leaves that mode in memory and in the stored
        /// organization settings. Every success re-enables the one-time retry, closes the offline
        /// period and records the exchange time.
        /// </summary>
        protected override void OnSynchronizationSuccess() {
            if (this.PosServerState.IsStandaloneMode) {
                this.Log.Info("First successful sync with server. Leaving standalone mode.");
				this.PosServerState.IsStandaloneMode = false;
                SessionManager.RunTransacted(session => {
					var settings = OrganizationSettingsManager.GetSettings(session);
					settings.IsStandaloneMode = false;
					Repositories.OrganizationSettings.Update(session, settings);
				});
            }
            isFailedSync = false;
			posMonitoringService.LogOfflineFinish(SystemTime.UtcNow);
			PosServerState.SyncExchangeInfo.ApplySuccessExchange(SystemTime.Now);

            var organizationSettings = SessionManager.CallTransacted(OrganizationSettingsManager.GetSettings);

            // Flags a pending encryption change when the organization setting differs from how
            // local data is currently stored.
            PosServerState.DatabaseEncryptionChanged = organizationSettings.EncryptionEnabled != organizationSettings.LocalDataEncrypted;
        }

        /// <summary>
        /// Marks both the guest and the settings exchange states with the same failure time and
        /// problem flag, creating either state if it does not exist yet.
        /// </summary>
        protected override void SaveFailToDB(ISession session, Exception exception) {
            var guestsExchangeState = Repositories.ExchangeState.GetOrCreateTwoWayExchangeState<GuestsExchangeState>(session);
            var settingsExchangeState = Repositories.ExchangeState.GetOrCreateExchangeState<SettingsExchangeState>(session);
            guestsExchangeState.LastFailDate = settingsExchangeState.LastFailDate = SystemTime.Now;
            guestsExchangeState.IsProblemProcessingRequest = settingsExchangeState.IsProblemProcessingRequest = IsProblemProcessingRequest(exception);

            Repositories.ExchangeState.Update(session, guestsExchangeState);
            Repositories.ExchangeState.Update(session, settingsExchangeState);
        }

        /// <summary>
        /// The settings part only carries the last imported settings revision; the entity part and
        /// its batch info come from the builder.
        /// </summary>
        private (UniformSynchronizeRequest, UniformSyncronizationRequestInfo) CreateSyncRequest(bool needRecreateDb, PosSyncMode? posSyncMode) {
            return SessionManager.CallTransacted(session => {
                var posState = Repositories.ExchangeState.GetOrCreateExchangeState<SettingsExchangeState>(session);
				var settingsRequest = CreateSettingsRequest(posState);
                var builder = this.CreateBatchedRequestBuilder(session, needRecreateDb, posSyncMode);
				return (new UniformSynchronizeRequest(builder.GetEntities(), settingsRequest, PosServerState.PosId, posSyncMode), builder.GetRequestInfo());
			});
        }


		private static SynchronizeSettingsRequest CreateSettingsRequest(SettingsExchangeState exchangeState) {
			return new SynchronizeSettingsRequest(exchangeState.ImportedRevision);
		}

        /// <summary>
        /// Reads entities changed after the stored export cursor, that is the exported revision
        /// plus the last exported id, limited to count. The state is cast to TwoWayExchangeState,
        /// and if none is stored for the type an InvalidOperationException is thrown.
        /// </summary>
        private static T[] GetExportedEntities<T>(ISession session, BatchedEntityType entityType, ISyncedRevisionedRepository<T> repository, int count)
            where T : class, ISyncedRevisionEntity {
            var exchangeState = (TwoWayExchangeState) ExchangeStateHelper.GetExchangeState(session, entityType);
            if (exchangeState == null) {
                throw new InvalidOperationException($"Exchange state not found for entity type '{entityType}'");
            }
            return repository.GetNotSentToMainEntities(session, exchangeState.ExportedRevision, LastModifiedHashPos, exchangeState.LastExportedEntityId, count).ToArray();
        }

        // ReSharper disable once CognitiveComplexity
        private UniformSynchronizeRequestBuilder CreateBatchedRequestBuilder(ISession session, bool needRecreateDb, PosSyncMode? posSyncMode) {
            // Known-entities info tells the server which revisions this POS already imported; when
            // the database will be recreated none is sent.
            IEnumerable<BatchKnownEntitiesInfo> knownEntitiesInfo;
            if (!needRecreateDb) {
                // Each non-old type reports its imported revision and last imported id from its
                // exchange state.
                knownEntitiesInfo = Enum.GetValues(typeof(BatchedEntityType)).OfType<BatchedEntityType>()
                    .Except(OldBatchedEntityTypes)
                    .Select(type => new {type, state = ExchangeStateHelper.GetExchangeState(session, type)})
                    .Select(tes => new BatchKnownEntitiesInfo(tes.type, tes.state.ImportedRevision, tes.state.LastImportedEntityId));
            } else {
                knownEntitiesInfo = Array.Empty<BatchKnownEntitiesInfo>();
            }
            // The builder shares the batch budget across entity kinds; each Add returns true once
            // EntitiesLeft reaches zero or below, and the method then returns at once.
            var builder = new UniformSynchronizeRequestBuilder(this.BatchSize, knownEntitiesInfo, this.Log);

            if (posSyncMode == PosSyncMode.Standard) {
                if (builder.Add(GetNotExportedGuestToPosLinks(session, builder.EntitiesLeft))) {
                    return builder;
                }
            }

            // In Oneway mode only the entities info is sent, and the batch is treated as fully
            // sent at once.
            if (posSyncMode == PosSyncMode.Oneway) {
                builder.AllDataSent = true;
                return builder;
            }

            // Guests come first. Cards of guests without a main server id ride along with them,
            // and those cards count against the budget.
            if (builder.AddGuestsWithCards(session, GetExportedEntities(session, BatchedEntityType.Guest, Repositories.Guest, builder.EntitiesLeft))) {
                return builder;
            }

            if (builder.Add(GetExportedEntities(session, BatchedEntityType.MagnetCard, Repositories.MagnetCard, builder.EntitiesLeft))) {
                return builder;
            }

            if (builder.Add(GetExportedEntities(session, BatchedEntityType.WalletsBalanceNew, Repositories.UserWallet, builder.EntitiesLeft))) {
                return builder;
            }

            // Adding transactions also adds their orders. Those orders go through the order Add,
            // and its result is not used to stop early.
            if (builder.Add(session, Repositories.Transaction.GetNotExported(session, builder.EntitiesLeft))) {
                return builder;
            }

            // Single throws unless exactly one non-deleted DBVersion row exists; its id is passed
            // to the converter for each client info.
            var dbVersionId = Repositories.DBVersion.GetAll(session).Where(x => !x.IsDeleted).Single().Id;
            if (builder.Add(GetNotExportedPosClientInfos(session, builder.EntitiesLeft), dbVersionId)) {
                return builder;
            }

            // Reached only when every kind fit with room to spare, which makes SynchronizeInternal
            // stop once the server also has nothing more.
            builder.AllDataSent = true;

            return builder;
        }

        private static IList<PosClientInfo> GetNotExportedPosClientInfos(ISession session, int entitiesLeft) {
            return Repositories.PosClientInfo.GetNotExported(session, entitiesLeft);
        }

        private static IList<GuestToPosLink> GetNotExportedGuestToPosLinks(ISession session, int entitiesLeft) {
            return Repositories.GuestToPosLink.GetAllForExportToMain(session, entitiesLeft);
        }

        private partial class UniformSynchronizeRequestBuilder
        {
            /// <summary>
            /// The builder collects at most one array per entity kind. EntitiesLeft starts at the
            /// batch size and may go negative, because a whole collection is added even if it
            /// overshoots. Example: with 100 allowed, 60 guests leave 40; 40 cards then leave 0 and
            /// the batch is full.
            /// </summary>
            private readonly int batchSize;
            private readonly List<Transaction> transactions = new List<Transaction>();
            private readonly List<BatchKnownEntitiesInfo> sentEntitiesInfo = new List<BatchKnownEntitiesInfo>();

            private ApiGuest[] guests;
            private ApiMagnetCard[] magnetCards;
            private Order[] orders;
            private ApiUserWallet[] userWallets;
            private readonly BatchKnownEntitiesInfo[] knownEntitiesInfo;
            private ApiPosClientInfo[] posClientInfos;
            private ApiGuestToPosLink[] guestToPosLinks;

            public UniformSynchronizeRequestBuilder(int batchSize, IEnumerable<BatchKnownEntitiesInfo> knownEntitiesInfo, ILog log) {
                this.Log = log;
                this.EntitiesLeft = this.batchSize = batchSize;
                this.knownEntitiesInfo = knownEntitiesInfo.ToArray();
            }

            private ILog Log { get; }

            public int EntitiesLeft { get; private set; }

            /// <summary>
            /// Empty input adds nothing and returns false, so the caller moves on to the next
            /// entity kind.
            /// </summary>
            public bool Add(ISession session, ICollection<Transaction> transactionsToAdd) {
                if (transactionsToAdd.Count == 0) {
                    return false;
                }

                // Orders are resolved before transactions are stored, so every transaction that
                // references an order sends that order in the same batch.
                var ordersToAdd = this.GetOrdersByTransactions(transactionsToAdd);
                Add(ordersToAdd, session);

                this.transactions.AddRange(transactionsToAdd);
                this.EntitiesLeft -= transactionsToAdd.Count;
                return this.EntitiesLeft <= 0;
            }

            /// <summary>
            /// Returns one order per distinct OrderId among the transactions. Transactions without
            /// an order are skipped.
            /// </summary>
            private ICollection<PosOrder> GetOrdersByTransactions(ICollection<Transaction> transactionsToAdd) {
                var ordersById = new Dictionary<Guid, PosOrder>();
                foreach (var t in transactionsToAdd.Where(t => t.OrderId.HasValue)) {
                    var orderId = t.OrderId.Value;
                    if (ordersById.TryGetValue(orderId, out var o)) {
                        // В транзакции к заказу присылается информация о сумме, полезной на данном пункте. 
                        if (o.Number == 0 && t is CloseOrderTransaction cot) {
                            // Частично подменяем заказ SMcard'а (если он есть) по тому, что известно из транзакции закрытия заказа.
                            // Это необходимо, чтобы заказ был полностью заполнен для других транзакций, входящих в него.
                            this.UpdateFakeOrderByCloseOrderTransaction(o, cot);
                        }
                    } else {
                        // A missing order is replaced by a stored placeholder, so later batches
                        // find it through TryGetById.
                        o = Repositories.Order.TryGetById(orderId) ?? this.CreateFakeOrder(orderId, t);
                        ordersById[orderId] = o;
                    }
                }

                return ordersById.Values;
            }

            /// <summary>
            /// Copies the sum and close time from the closing transaction. The terminal group is
            /// filled only while it is still empty and the transaction has one.
            /// </summary>
            private void UpdateFakeOrderByCloseOrderTransaction(PosOrder order, CloseOrderTransaction tran) {
                order.Sum = tran.Sum;
                order.CloseTime = tran.CreatedOn;
                if (order.TerminalGroupId == Guid.Empty) {
                    if (tran.TerminalGroupId.HasValue) {
                        order.TerminalGroupId = tran.TerminalGroupId.Value;
                    }
                }

                Repositories.Order.Update(order);
            }

            /// <summary>
            /// The placeholder uses the transaction's guest, time and terminal group; Guid.Empty
            /// marks an unknown terminal group for UpdateFakeOrderByCloseOrderTransaction.
            /// </summary>
            private PosOrder CreateFakeOrder(Guid orderId, Transaction tran) {
                this.Log.Warn($"Order not found by id {orderId} for transaction id {tran.Id}. Creating fake order.");
                
                var fakeOrder = new PosOrder() {
                    Number = 0,// Специфичный номер, которого не бывает у настоящего заказа.
                    Id = orderId,
                    GuestId = tran.Guest?.Id,
                    OpenTime = tran.CreatedOn,
                    CloseTime = tran.CreatedOn,
                    TerminalGroupId = tran.TerminalGroupId ?? Guid.Empty
                };

                return Repositories.Order.Add(fakeOrder);
            }

            /// <summary>
            /// Kinds never added are sent as empty arrays, and transactions are converted to API
            /// objects only here.
            /// </summary>
            public BatchedSynchronizeRequest GetEntities() {
                return new BatchedSynchronizeRequest(this.guests ?? Array.Empty<ApiGuest>(),
                    this.magnetCards ?? Array.Empty<ApiMagnetCard>(),
                    this.orders ?? Array.Empty<Order>(),
                    this.userWallets ?? Array.Empty<ApiUserWallet>(), this.transactions.Select(TransactionConverter.ToApiDtoAbstract).ToArray(),
                    this.posClientInfos ?? Array.Empty<ApiPosClientInfo>(),
					this.guestToPosLinks ?? Array.Empty<ApiGuestToPosLink>(),
                    this.batchSize, this.knownEntitiesInfo);
            }

            /// <summary>
            /// The last id is included only when the batch is full, so the next request resumes
            /// after that entity instead of at the revision boundary.
            /// </summary>
            private BatchKnownEntitiesInfo GetBatchInfo(BatchedEntityType type, long revision, Guid lastId) {
                return this.EntitiesLeft <= 0
                    ? new BatchKnownEntitiesInfo(type, revision, lastId)
                    : new BatchKnownEntitiesInfo(type, revision);
            }


            /// <summary>
            /// Used for kinds without revisions, which are recorded in the sent info with revision
            /// -1.
            /// </summary>
            private bool UpdateGeneralStateForNonRevision<T>(ICollection<T> addedEntities, BatchedEntityType type) where T : class {
                if (addedEntities.Count == 0) {
                    return false;
                }

                this.EntitiesLeft -= addedEntities.Count;
                this.sentEntitiesInfo.Add(new BatchKnownEntitiesInfo(type, -1));

                return this.EntitiesLeft <= 0;
            }

            /// <summary>
            /// The transactions and client infos go into the info so they can be marked exported
            /// after the response; posClientInfos is null when none were added.
            /// </summary>
            public UniformSyncronizationRequestInfo GetRequestInfo() {
                return new UniformSyncronizationRequestInfo(this.sentEntitiesInfo.ToArray(), this.transactions, this.posClientInfos, this.AllDataSent);
            }

            public bool AllDataSent { get; set; }

            /// <summary>
            /// Replaces any wallets added before; the result comes from UpdateGeneralState for
            /// WalletsBalanceNew.
            /// </summary>
            public bool Add(ICollection<UserWallet> exportedWallets) {
                if (exportedWallets.Count == 0) {
                    return false;
                }

                this.userWallets = exportedWallets.Select(UserWalletConverter.ToApiDto).ToArray();
                return this.UpdateGeneralState(exportedWallets, BatchedEntityType.WalletsBalanceNew);
            }

            /// <summary>
            /// Replaces any orders added before.
            /// </summary>
            public bool Add(ICollection<PosOrder> ordersToAdd, ISession session) {
                if (ordersToAdd.Count == 0) {
                    return false;
                }

                // The POS guest ids of the orders, used to look up the main server ids.
                // Orders whose guest has no main server id are sent with a null guest id.
                var posGuestIds = ordersToAdd
                    .Where(o => o.GuestId.HasValue)
                    .Select(o => o.GuestId.Value)
                    .ToHashSetOrEmpty();

                // One lookup returns the main server ids for all distinct guest ids of the orders.
                var posToMainGuestIds = Repositories.Guest.GetMainServerIds(session, posGuestIds);
                
                this.orders = ordersToAdd.Select(order => OrderConverter.ToApiDto(order, order.GuestId == null ? (Guid?)null : (posToMainGuestIds.TryGetValue(order.GuestId.Value, out var mainGuestId) ? mainGuestId : null))).ToArray();
                return this.UpdateGeneralState(ordersToAdd, BatchedEntityType.Order);
            }

            /// <summary>
            /// Guests are counted first. Whether the batch is full is then decided after their
            /// extra cards have also been subtracted.
            /// </summary>
            public bool AddGuestsWithCards(ISession session, Guest[] guestsToAdd) {
                if (guestsToAdd.Length == 0) {
                    return false;
                }

                this.guests = guestsToAdd.Select(g => GuestConverter.ToApiDto(g, session)).ToArray();
                var batchFull = this.UpdateGeneralState(guestsToAdd, BatchedEntityType.Guest);
                // Only guests not yet known to the server need their cards sent with them.
                var guestIdsWithoutMainServerId = guestsToAdd
                    .Where(g => !g.MainServerId.HasValue)
                    .Select(g => g.Id)
                    .ToArray();

                if (guestIdsWithoutMainServerId.Length == 0) {
                    return batchFull;
                }

                // The cards reduce EntitiesLeft, but no sent-entity info is recorded for them
                // here.
                var magnetCardsForGuests = Repositories.MagnetCard.GetCardsForGuests(session, guestIdsWithoutMainServerId);
                return this.AddWithoutUpdateGeneralState(magnetCardsForGuests);
            }

            /// <summary>
            /// Cards already added with guests are not converted a second time; matching is by Id.
            /// UpdateGeneralState still receives the full collection.
            /// </summary>
            public bool Add(ICollection<MagnetCard> magnetCardsToAdd) {
                if (magnetCardsToAdd.Count == 0) {
                    return false;
                }

                if (this.magnetCards != null) {
                    this.magnetCards = this.magnetCards.Concat(magnetCardsToAdd.Where(c => this.magnetCards.All(mc => mc.Id != c.Id)).Select(MagnetCardConverter.ToApiDto)).ToArray();
                } else {
                    this.magnetCards = magnetCardsToAdd.Select(MagnetCardConverter.ToApiDto).ToArray();
                }

                return this.UpdateGeneralState(magnetCardsToAdd, BatchedEntityType.MagnetCard);
            }

            /// <summary>
            /// The posId argument is passed unchanged to the converter for each client info.
            /// </summary>
            public bool Add(ICollection<PosClientInfo> clientInfos, Guid posId) {
                if (clientInfos.Count == 0) {
                    return false;
                }

                this.posClientInfos = clientInfos.Select(x => PosClientInfoConverter.ToApiDto(x, posId)).ToArray();
                return this.UpdateGeneralStateForNonRevision(clientInfos, BatchedEntityType.PosClientInfo);
            }

            /// <summary>
            /// The counted collection is the converted array, which has the same length as links.
            /// </summary>
            public bool Add(ICollection<GuestToPosLink> links) {
                if (links.Count == 0) {
                    return false;
                }

                this.guestToPosLinks = links.Select(x => GuestToPosLinkConverter.ToApiDto(x)).ToArray();
                return this.UpdateGeneralStateForNonRevision(this.guestToPosLinks, BatchedEntityType.GuestToPosLink);
            }

            /// <summary>
            /// Replaces the card array and returns whether the batch is full, even when no cards
            /// were given.
            /// </summary>
            private bool AddWithoutUpdateGeneralState(ICollection<MagnetCard> magnetCardsToAdd) {
                if (magnetCardsToAdd.Count > 0) {
                    this.magnetCards = magnetCardsToAdd.Select(MagnetCardConverter.ToApiDto).ToArray();
                    this.EntitiesLeft -= magnetCardsToAdd.Count;
                }

                return this.EntitiesLeft <= 0;
            }
        }
    }
}
