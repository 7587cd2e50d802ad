/*
 * Imports a synchronization response from the main server into the local POS database through
 * NHibernate sessions obtained from an ISessionManager. ProcessResponse first stores organization
 * settings in one transacted call. It then, in a second call, runs settings, then entities, then
 * exchange state through ProcessResponseInternal, with session side effects switched off by
 * SynchronizationMode. SaveEntitiesToDatabase applies entity groups in a fixed order, flushing
 * between groups so later groups can look up rows written by earlier ones; guests must exist
 * before anything keyed by a main server guest id. A ProcessResult instance travels through every
 * step, collecting counts and elapsed time for the final debug log.
 */
namespace midaRex.Pos.Synchronization.Processor
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using System.Threading;

    using Quarimex.Pos.Converters.ActionConditionFactories;
    using Quarimex.Pos.Converters.Guests;
    using Quarimex.Pos.Converters.Settings;
    using Quarimex.Pos.Domain;
    using Quarimex.Pos.Domain.BO;
    using Quarimex.Pos.Domain.BO.Certificate;
    using Quarimex.Pos.Domain.BO.Counter;
    using Quarimex.Pos.Domain.BO.Transaction;
    using Quarimex.Pos.Domain.Dal;
    using Quarimex.Server.Contracts.Data.Synchronize;

    using jalneLio.Common;
    using jalneLio.Common.Domain.BO.DB;
    using jalneLio.Common.Domain.DAL;
    using jalneLio.Common.Enums;
    using jalneLio.Common.Hibernate;
    using jalneLio.Common.Hibernate.DAL;
    using jalneLio.Common.Logging;

    using NHibernate;

    using Brarovo.Framework.Common;

    using Certificates = Quarimex.Server.Contracts.Data.Synchronize.Certificates;
    using Counters = Quarimex.Server.Contracts.Data.Synchronize.Counters;
    using CountersV2 = Quarimex.Server.Contracts.Data.Synchronize.CountersV2;
    using Coupons = Quarimex.Server.Contracts.Data.Synchronize.Coupons;
    using Guests = Quarimex.Server.Contracts.Data.Synchronize.Guests;
    using Operational = Quarimex.Server.Contracts.Data.Synchronize.Operational;
    using Settings = Quarimex.Server.Contracts.Data.Synchronize.Settings;
    using PosSyncMode = jalneLio.Common.Enums.PosSyncMode;

    /// <summary>
    /// Stateful only through the stale-state counter; every other member works on the session
    /// passed in, and several static helpers are public so other callers can reuse single-entity
    /// imports.
    /// </summary>
    public class ImportProcessor : IImportProcessor
    {
        /// <summary>
        /// Source of the transacted sessions used by IsOrganizationChanged and ProcessResponse; the
        /// constructor rejects null.
        /// </summary>
        private readonly ISessionManager sessionManager;
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(ImportProcessor));
        /// <summary>
        /// Incremented after each completed or retried import, so once it is nonzero
        /// RunWithExtendedLoggingOnStaleStateException no longer retries and simply rethrows.
        /// </summary>
        private int staleStateExceptionLoggingCount;

        public ImportProcessor(ISessionManager sessionManager)
        {
            this.sessionManager = sessionManager ?? throw new ArgumentNullException(nameof(sessionManager));
        }

        /// <summary>
        /// Reports true only when both an incoming and a stored organization id exist and they
        /// differ; example: incoming 5 with stored 7 gives true, incoming 5 with nothing stored
        /// gives false.
        /// </summary>
        public bool IsOrganizationChanged(Settings.SynchronizeSettingsResponse settings)
        {
            // A null settings object, a null Organization or a null Id all collapse to a missing
            // value here.
            var newOrganizationId = settings?.Organization?.Id;
            if (!newOrganizationId.HasValue)
            {
                // Without an incoming organization id, the comparison cannot be made and the
                // database is not touched.
                return false;
            }

            // Reads the stored settings in its own transacted call; TryGetSettings may yield null,
            // which makes the result false.
            var currentOrganizationId = sessionManager.CallTransacted(
                session =>
                    {
                        var currentSettings = OrganizationSettingsManager.TryGetSettings(session);
                        return currentSettings?.OrganizationId;
                    });

            return currentOrganizationId.HasValue && currentOrganizationId != newOrganizationId;
        }

        /// <summary>
        /// Entry point for one full import. Common settings go first in a separate transacted call,
        /// so ProcessResponseInternal later reads the organization settings and PosSyncMode already
        /// updated from this response.
        /// </summary>
        public void ProcessResponse(UniformSynchronizeResponse response, PosSyncMode? posSyncMode)
        {
            sessionManager.RunTransacted(session => ProcessCommonSettings(session, response.Settings));

            // Any failure from here on resets caching repositories before the exception is
            // rethrown to the caller.
            try
            {
                // Created before the transaction so its stopwatch measures the whole entity
                // import.
                var result = new ProcessResult(posSyncMode);
                sessionManager.RunTransacted(session =>
                {
                    // SynchronizationMode is disposed inside the same delegate, so its session
                    // flags are restored before RunTransacted finishes with the session.
                    using (new SynchronizationMode(session))
                    {
                        // The import goes through the stale-state wrapper, which may run the same
                        // delegate a second time on the same session.
                        RunWithExtendedLoggingOnStaleStateException(session, s => ProcessResponseInternal(s, response, result, posSyncMode));
                    }
                });

                // The read-only campaign cache is reset only when this response carried campaigns;
                // otherwise cached entries are kept.
                if (response.Settings.MarketingCampaignsNotNull.Any())
                {
                    Repositories.ReadonlyMarketingCampaign.ResetCache();
                }

                // ProcessResult.ToString supplies the message text: elapsed time, sync mode and
                // one line per entity type with changes.
                Log.DebugFormat(result.ToString()); 
            }
            catch
            {
                // Reset runs before the rethrow so no cached entity from the failed import
                // outlives it.
                Log.Warn("Reset all caching repositories on import error...");
                Quarimex.Pos.Domain.Repositories.ResetCachingRepositories();
                throw;
            }
        }

        /// <summary>
        /// Virtual so a derived processor can replace the import step while keeping the
        /// transaction, logging and cache handling of ProcessResponse.
        /// </summary>
        protected virtual void ProcessResponseInternal(ISession session, UniformSynchronizeResponse response, ProcessResult result, PosSyncMode? posSyncMode)
        {
            // Settings go first because entities below refer to programs, wallets and categories
            // written here.
            ProcessSettings(session, response.Settings, result);
            // An explicit mode wins; otherwise the stored organization setting is converted from
            // the domain enum to the common PosSyncMode enum.
            var syncMode = posSyncMode ?? EnumUtils.Convert<Quarimex.Pos.Domain.BO.PosSyncMode, PosSyncMode>(OrganizationSettingsManager.GetSettings(session).PosSyncMode);
            // skipUnconfirmedGuest is false only at this top level, so unconfirmed guests are
            // imported once, from here.
            SaveEntitiesToDatabase(session, response.Entities, result, syncMode, skipUnconfirmedGuest: false);
            // Exchange state is advanced only after every entity was saved without throwing,
            // inside the same session.
            ExchangeStateHelper.UpdateImportExchangeState(session, response.Entities.EntitiesInfo);
            ExchangeStateHelper.UpdateImportSettingsExchangeState(session, response.Settings.MaxRevision);
        }

        /// <summary>
        /// Saves all entity groups in dependency order. It is also called recursively by
        /// ProcessUnconfirmedGuests with skipUnconfirmedGuest set to true, which stops a second
        /// descent. Each Flush pushes pending changes so later lookups, which query by main server
        /// id, see rows added earlier.
        /// </summary>
        public void SaveEntitiesToDatabase(ISession session, Guests.BatchedSynchronizeResponse entities, ProcessResult result, PosSyncMode posSyncMode, bool skipUnconfirmedGuest)
        {
            // Coupon series precede coupons because ProcessCoupons throws when a coupon's series
            // cannot be found.
            ProcessCouponSeries(session, entities.CouponSeries, result);
            ProcessCoupons(session, entities.Coupons, result);
            ProcessCardMasks(session, entities.CardMask, result);

            session.Flush();

            // Unconfirmed guests are handled only in LoyaltyMigration mode and only on the outer
            // call.
            if (posSyncMode == PosSyncMode.LoyaltyMigration && !skipUnconfirmedGuest)
            {
                LogStartProcessingEntity("unconfirmed guests started", entities.UnconfirmedGuests);
                ProcessUnconfirmedGuests(session, entities.UnconfirmedGuests, result, posSyncMode);
                Log.Debug("Processing unconfirmed guests finished.");
                session.Flush();
            }

            LogStartProcessingEntity("guests", entities.Guest);

            // Bindings that would give a main server id to a second local guest are resolved here
            // and removed from the list; only the rest reach ProcessGuestBindings.
            var bindings = FixDuplicatedGuestBinding(session, entities.Bindings);

            // Bindings run before guests so a local guest gains its MainServerId before
            // ProcessGuests looks guests up by that id.
            ProcessGuestBindings(session, bindings, result);

            // Maps each main server guest id to all its card tracks; cards without a guest id are
            // dropped. Example: cards (g1,"A"), (g1,"B"), (null,"C") give {g1: ["A","B"]}.
            var guestIdToTracks = entities.MagnetCard
                .Where(x => x.MainServerGuestId != null)
                .GroupBy(x => x.MainServerGuestId.Value)
                .ToDictionary(x => x.Key, v => v.Select(x => x.Track).ToArray());

            // Guests are created or updated here; every later step finds guests by main server id
            // and expects them to exist.
            ProcessGuests(session, entities.Guest, guestIdToTracks, result, posSyncMode);

            session.Flush();

            // Runs after the flush above so newly added guests can be found by main server id.
            FixCertificatesWithNotFilledLocalGuests(session, entities.Guest);

            session.Flush();

            // Referrers need both the guest and the referrer present locally, hence after all
            // guests are saved.
            LogStartProcessingEntity("guest referrers", entities.GuestReferrersV2);
            ProcessGuestReferrers(session, entities.GuestReferrersV2);

            session.Flush();

            LogStartProcessingEntity("guest categories", entities.CategoryBinding);

            ProcessGuestCategoryBindings(session, entities.CategoryBinding, result);

            session.Flush();

            LogStartProcessingEntity("guest statistics", entities.GuestStatistics);

            // The same flag decides whether categories are checked by mask in statistics or by
            // explicit bindings above.
            var usesMasks = OrganizationSettingsManager.UsesCategoriesMasks(session);
            ProcessGuestsStatistics(session, entities.GuestStatistics, usesMasks);

            LogStartProcessingEntity("user wallets", entities.WalletBalance);

            // Wallet balances are attached to guests looked up by main server id, so this follows
            // guest processing.
            ProcessUserWallets(session, entities.WalletBalance, result);
            session.Flush();

            LogStartProcessingEntity("magnet cards", entities.MagnetCard);

            ProcessMagnetCards(session, entities.MagnetCard, result);

            LogStartProcessingEntity("counters", "guest", entities.GuestCounterV2, "userWallet", entities.UserWalletCounterV2);

            // Three overloads are chosen by array type: guest counters, user wallet counters and
            // loyalty counters.
            ProcessCounters(session, entities.GuestCounterV2, result);
            // User wallet counters resolve wallets by id, so they come after ProcessUserWallets
            // and its flush.
            ProcessCounters(session, entities.UserWalletCounterV2, result);
            ProcessCounters(session, entities.GuestLoyaltyCounter, result);

            session.Flush();

            LogStartProcessingEntity("certificates", "series", entities.CertificateSeries, "certificates", entities.Certificates);

            // Series are saved and flushed before certificates, which load their series by id.
            ProcessCertificateSeries(session, entities.CertificateSeries, result);
            // Certificates resolve their local guest by main server id, so they follow guest
            // import.
            ProcessCertificates(session, entities.Certificates, result);
            session.Flush();

            if (posSyncMode == PosSyncMode.LoyaltyMigration || posSyncMode == PosSyncMode.LoyaltyMonitoring)
            {
                // Welcome bonus transactions not yet exported are nullified for the guests
                // received in this batch.
                CleanupNotExportedWelcomeBonusTransactions(session, entities);
                session.Flush();
            }

            // Link statistics are logged for every mode except Sync and LoyaltyMonitoring.
            if (posSyncMode != PosSyncMode.Sync && posSyncMode != PosSyncMode.LoyaltyMonitoring)
            {
                LogGuestToPosLinksStatistics(session);
            }
        }

        /// <summary>
        /// Writes a debug line only for a non-empty array; example: 3 guests logs "Processing
        /// guests 3.".
        /// </summary>
        private static void LogStartProcessingEntity(string entityName, Array entities)
        {
            if (entities.Length > 0)
            {
                Log.Debug($"Processing {entityName} {entities.Length}.");
            }
        }

        /// <summary>
        /// Logs two related arrays at once, treating a null array as zero; nothing is written when
        /// both are empty or null.
        /// </summary>
        private static void LogStartProcessingEntity(string entitiesScopeName, string entities1Name, Array entities1, string entities2Name, Array entities2)
        {
            if ((entities1?.Length ?? 0) + (entities2?.Length ?? 0) > 0)
            {
                Log.Debug($"Processing {entitiesScopeName}: {entities1Name} {entities1?.Length}, {entities2Name} {entities2?.Length}.");
            }
        }

        /// <summary>
        /// Applies explicit guest-to-category bindings, grouped per guest, when the organization
        /// does not use category masks.
        /// </summary>
        private static void ProcessGuestCategoryBindings(ISession session, Guests.GuestCategoryBinding[] categoryBindings, ProcessResult result)
        {
            if (categoryBindings.IsNullOrEmpty())
            {
                return;
            }

            // With masks enabled, categories come from CategoriesMask in ProcessGuestsStatistics,
            // so explicit bindings are ignored.
            if (OrganizationSettingsManager.UsesCategoriesMasks(session))
            {
                return;
            }

            // Category lookup passed to UpdateBindings; ToDictionary throws if two categories
            // share an id.
            var allCategories = Repositories.GuestCategory.GetAll(session).ToDictionary(gc => gc.Id);
            var guestPosIds = Repositories.Guest.GetByMainServerIds(session, new HashSet<Guid>(categoryBindings.Select(cb => cb.GuestId)));
            foreach (var group in categoryBindings.GroupBy(b => b.GuestId))
            {
                var guestId = group.Key;
                var guest = guestPosIds[guestId];
                // ToDictionary throws if one guest lists the same category twice in the response.
                var guestBindingMap = group.ToDictionary(b => b.CategoryId, b => b.IsDeleted);
                try
                {
                    Repositories.GuestCategoryBinding.UpdateBindings(session, guest, guestBindingMap, allCategories);
                }
                catch (KeyNotFoundException)
                {
                    // Logs both sides of the failed lookup before rethrowing so the mismatch
                    // between server and local categories can be seen.
                    Log.Error(
                        "Error while updating guest category bindings.\r\n" +
                        $"Biz bindings: {guestBindingMap.AsString()}\r\n" +
                        $"Pos categories: {allCategories.AsString()}\r\n" +
                        $"Guest: {guest.Phone}.");
                    throw;
                }
            }

            // Assigned rather than added, so a later call in the same import replaces the value.
            result.GuestCategoriesBindingsCount = categoryBindings.Length;
        }

        /// <summary>
        /// Writes every period value of each guest counter, resolving the guest by main server id
        /// in one query up front.
        /// </summary>
        private static void ProcessCounters(ISession session, CountersV2.GuestCounterNum[] counters, ProcessResult result)
        {
            if (counters.IsNullOrEmpty())
            {
                return;
            }

            // One query loads all referenced guests; the indexer below expects each counter's
            // guest to be in the result.
            var guestIds = Repositories.Guest.GetByMainServerIds(session, new HashSet<Guid>(counters.Select(cb => cb.ParentEntityId)));
            foreach (var counter in counters)
            {
                var guest = guestIds[counter.ParentEntityId];
                Repositories.GuestCounterNum.CreateOrUpdateCounterValue(
                    session,
                    guest,
                    counter.Metric,
                    counter.UpdateTime,
                    counter.AllTimeValue,
                    counter.DayValue,
                    counter.WeekValue,
                    counter.MonthValue,
                    counter.QuarterValue,
                    counter.YearValue,
                    counter.WeekBeginValue,
                    counter.MonthBeginValue,
                    counter.Custom0Value,
                    counter.Custom1Value,
                    counter.Custom2Value,
                    counter.Custom3Value,
                    counter.Custom4Value);
                // Counts each counter row, across both guest and user wallet overloads, into the
                // same CountersCount.
                result.CountersCount++;
            }
        }

        /// <summary>
        /// Stores loyalty counter values per guest as a map from counter id to value; ToDictionary
        /// throws if a counter id repeats.
        /// </summary>
        private static void ProcessCounters(ISession session, Counters.GuestLoyaltyCounter[] counters, ProcessResult result)
        {
            if (counters.IsNullOrEmpty())
            {
                return;
            }

            var guestIds = Repositories.Guest.GetByMainServerIds(session, new HashSet<Guid>(counters.Select(c => c.MainServerGuestId)));
            foreach (var counter in counters)
            {
                var guest = guestIds[counter.MainServerGuestId];

                Repositories.GuestLoyaltyCounterRepository.CreateOrUpdate(
                    session,
                    guest.Id,
                    counter.Values.ToDictionary(cv => cv.CounterId, cv => cv.Value));

                result.LoyaltyCountersCount++;
            }
        }

        /// <summary>
        /// Unlike the guest overload, each counter loads its user wallet by id separately.
        /// </summary>
        private static void ProcessCounters(ISession session, CountersV2.UserWalletCounterNum[] counters, ProcessResult result)
        {
            if (counters.IsNullOrEmpty())
            {
                return;
            }

            foreach (var counter in counters)
            {
                var userWallet = Repositories.UserWallet.GetById(session, counter.ParentEntityId);
                Repositories.UserWalletCounterNum.CreateOrUpdateCounterValue(
                    session,
                    userWallet,
                    counter.Metric,
                    counter.UpdateTime,
                    counter.AllTimeValue,
                    counter.DayValue,
                    counter.WeekValue,
                    counter.MonthValue,
                    counter.QuarterValue,
                    counter.YearValue,
                    counter.WeekBeginValue,
                    counter.MonthBeginValue,
                    counter.Custom0Value,
                    counter.Custom1Value,
                    counter.Custom2Value,
                    counter.Custom3Value,
                    counter.Custom4Value);
                result.CountersCount++;
            }
        }

        /// <summary>
        /// Fills the local GuestId of certificates that so far held only a main server guest id,
        /// for guests in this batch.
        /// </summary>
        private void FixCertificatesWithNotFilledLocalGuests(
            ISession session,
            Guests.Guest[] guests)
        {
            // Skips the certificate query entirely for an empty guest array.
            if (!guests.Any())
            {
                return;
            }

            // Certificates are grouped by MainServerGuestId so each imported guest picks up all of
            // its own at once.
            var certificatesByGuests = Repositories.Certificate.GetAllWithNotFilledLocalGuest(session)
                .GroupBy(c => c.MainServerGuestId)
                .ToDictionary(g => g.Key, g => g.ToArray());

            foreach (var guest in guests)
            {
                // Every imported guest must carry a main server id; a missing one throws.
                var mainServerId = guest.MainServerId ?? throw new ArgumentNullException(nameof(guest.MainServerId));

                if (certificatesByGuests.TryGetValue(mainServerId, out var certificates))
                {
                    // The guest was flushed by SaveEntitiesToDatabase before this call, so the
                    // lookup by main server id finds it.
                    var localGuest = Repositories.Guest.GetByMainServerId(session, mainServerId);
                    foreach (var certificate in certificates)
                    {
                        certificate.GuestId = localGuest.Id;
                    }
                }
            }
        }

        /// <summary>
        /// Creates or updates local guests from the server DTOs. An existing guest is matched by
        /// main server id, then by card track, then by a new-guest phone; otherwise a new guest is
        /// created. Phone changes on existing guests go through a temporary unique value and are
        /// applied at the end, one flush at a time.
        /// </summary>
        private static void ProcessGuests(ISession session, Guests.Guest[] guests, Dictionary<Guid, string[]> cardTracks, ProcessResult result, PosSyncMode posSyncMode)
        {
            // Holds guests whose phone was replaced by a temporary value, with the phone to
            // restore after the main loop.
            var phoneMap = new Dictionary<Guest, string>();
            var importedMainServerIds = guests.Select(g => g.MainServerId.Value).ToHashSetOrEmpty();
            var guestsByMainServerIds = Repositories.Guest.TryGetByMainServerIds(session, importedMainServerIds);
            // Phones of local guests already matched by main server id; only these are checked for
            // ownership by another main server id.
            var notImportedPhones = guestsByMainServerIds.Where(g => !g.Value.Phone.IsNullOrWhiteSpace()).Select(g => g.Value.Phone).ToHashSetOrEmpty();
            // Maps each such phone to the main server id it holds locally, which may be null.
            var existingByNotImportedPhones = Repositories.Guest.TryGetMainServerIdsByPhones(session, notImportedPhones);
            // Phones of local guests regarded as new; an imported guest with one of these phones
            // takes over that local guest.
            var newPhones = new HashSet<string>(Repositories.Guest.GetNewGuestsPhones(session));

            // Tracks outcome per imported id: null means not processed, true new, false updated;
            // the finally block logs all three groups.
            var importedGuestMap = importedMainServerIds.ToDictionary(id => id, _ => (bool?)null);
            try
            {
                // OrderBy puts false before true, so guests whose phone is free or already theirs
                // are handled before guests whose phone belongs to another main server id.
                foreach (var guest in guests.OrderBy(guest => IsGuestWithPhoneAndOtherMainServerIdExists(existingByNotImportedPhones, guest)))
                {
                    var mainServerId = guest.MainServerId ?? throw new InvalidOperationException("Incorrect guest without MainServerId was received from main server: " + guest.Name + " " + guest.LastName + ".");

                    guestsByMainServerIds.TryGetValue(mainServerId, out var posGuest);

                    // Card tracks are tried only when no guest has this main server id yet.
                    if (posGuest == null && cardTracks.TryGetValue(mainServerId, out var cardTrackList))
                    {
                        var foundGuestId = Repositories.MagnetCard.TryGetGuestIdByTrackList(session, cardTrackList);

                        if (foundGuestId != null)
                        {
                            var guestByTrack = Repositories.Guest.GetById(session, foundGuestId.Value);

                            // A guest found by track is reused only if it is not yet bound to any
                            // main server id.
                            if (guestByTrack.MainServerId == null)
                            {
                                posGuest = guestByTrack;
                            }
                        }
                    }

                    if (posGuest == null && guest.Phone != null && newPhones.Contains(guest.Phone))
                    {
                        posGuest = Repositories.Guest.GetByPhone(session, guest.Phone);
                    }

                    // No match by id, track or phone: a new guest is created with the server
                    // phone.
                    if (posGuest == null)
                    {
                        posGuest = new Guest
                                   {
                                       Phone = guest.Phone
                                   };
                        GuestConverter.UpdateFromDto(posGuest, guest, AbstractSynchronizeService.LastModifiedHashMain);

                        // UpdateFromDto should have set the main server id to one of the imported
                        // ids; otherwise the import stops with an exception.
                        if (posGuest.MainServerId != null && importedGuestMap.ContainsKey(posGuest.MainServerId.Value))
                        {
                            importedGuestMap[posGuest.MainServerId.Value] = true;
                        }
                        else
                        {
                            throw new InvalidOperationException($"Guest {posGuest.MainServerId} was not found in importedMainServerIds.");
                        }

                        Repositories.Guest.Add(session, posGuest);

                        result.NewGuestsCount++;

                        // New guests get a confirmed link to this POS in LoyaltyMigration mode.
                        if (posSyncMode == PosSyncMode.LoyaltyMigration)
                        {
                            Repositories.GuestToPosLink.AddOrUpdateLink(session, posGuest, GuestToPosLinkStatus.Confirmed);
                        }
                    }
                    else
                    {
                        bool forceExecution = false;

                        // A local guest without a phone simply takes the server phone.
                        if (posGuest.Phone == null)
                        {
                            posGuest.Phone = guest.Phone;
                        }
                        else if (posGuest.Phone != guest.Phone)
                        {
                            // A changed phone is parked so the final loop can set it after other
                            // guests have released it.
                            phoneMap.Add(posGuest, guest.Phone);
                            posGuest.Phone = Guid.NewGuid().ToString(); // generate new phone to prevent unbind constraint exception.
                            // Marks that this guest's temporary phone must be flushed before the
                            // next guest is handled.
                            forceExecution = true;
                        }

                        GuestConverter.UpdateFromDto(posGuest, guest, AbstractSynchronizeService.LastModifiedHashMain);
                        if (posGuest.MainServerId != null && importedGuestMap.ContainsKey(posGuest.MainServerId.Value))
                        {
                            importedGuestMap[posGuest.MainServerId.Value] = false;
                        }
                        else
                        {
                            throw new InvalidOperationException($"Guest {posGuest.MainServerId} was not found in importedMainServerIds.");
                        }

                        // Active cards follow the deleted state of their guest.
                        foreach (var magnetCard in Repositories.MagnetCard.GetActiveCardsByGuest(session, posGuest.Id))
                        {
                            magnetCard.IsDeleted = posGuest.IsDeleted;
                            Repositories.MagnetCard.Update(session, magnetCard);
                        }

                        Repositories.Guest.Update(session, posGuest);

                        if (forceExecution)
                        {
                            session.Flush();
                        }

                        result.UpdatedGuestsCount++;
                    }
                }

                foreach (var pair in phoneMap)
                {
                    // One flush per restored phone keeps each update in its own statement batch.
                    session.Flush(); // do not try to update other guests in the same batch due to primary key conflict.
                    pair.Key.Phone = pair.Value;
                    Repositories.Guest.Update(session, pair.Key);
                }
            }
            finally
            {
                // Ordered view of the map: new guests, then updated ones, then those never
                // reached.
                var guestCategories = importedGuestMap.Where(g => g.Value.GetValueOrDefault()).Concat(importedGuestMap.Where(g => g.Value == false)).Concat(importedGuestMap.Where(g => !g.Value.HasValue));
                // Runs even when the loop throws, so the log shows which ids were imported and
                // which were not.
                if (guestCategories.Any(g => g.Value.GetValueOrDefault()))
                {
                    Log.Debug(
                        $"Imported new guests ({guestCategories.Count(g => g.Value.GetValueOrDefault())}: {string.Join(",", guestCategories.Where(g => g.Value.GetValueOrDefault()).Select(g => g.Key))})");
                }

                if (guestCategories.Any(g => g.Value == false))
                {
                    Log.Debug(
                        $"Imported updated guests ({guestCategories.Count(g => g.Value == false)}: {string.Join(",", guestCategories.Where(g => g.Value == false).Select(g => g.Key))})");
                }

                if (guestCategories.Any(g => !g.Value.HasValue))
                {
                    Log.Debug(
                        $"Failed to import guests ({guestCategories.Count(g => !g.Value.HasValue)}: {string.Join(",", guestCategories.Where(g => !g.Value.HasValue).Select(g => g.Key))})");
                }
            }
        }

        /// <summary>
        /// Returns true when the imported guest's phone is known locally and held either by no main
        /// server id or by a different one. Example: phone P held locally by main id M2, imported
        /// guest M1 with phone P gives true.
        /// </summary>
        private static bool IsGuestWithPhoneAndOtherMainServerIdExists(IDictionary<string, Guid?> currentPhonesAndMainIds, Guests.Guest importedGuest)
        {
            // Guests without a phone never conflict.
            if (importedGuest.Phone.IsNullOrEmpty())
            {
                return false;
            }

            if (!currentPhonesAndMainIds.TryGetValue(importedGuest.Phone, out var currentMainGuestIdByPhone))
            {
                return false;
            }

            return !currentMainGuestIdByPhone.HasValue || importedGuest.MainServerId != currentMainGuestIdByPhone;
        }

        /// <summary>
        /// Updates guest statistics from the server and, with masks in use, rejects a category mask
        /// sharing no bit with any known category.
        /// </summary>
        private static void ProcessGuestsStatistics(ISession session, Guests.GuestStatistics[] guestDtos, bool usesMasks)
        {
            if (guestDtos.IsNullOrEmpty())
            {
                return;
            }

            var guestDict = Repositories.Guest.GetByMainServerIds(session, new HashSet<Guid>(guestDtos.Select(cb => cb.MainServerId)));
            // Union of all category masks; example masks 1, 2 and 8 give 11.
            var lastPossibleMask = 0L;
            if (usesMasks && guestDtos.Any())
            {
                foreach (var categoryMask in session.QueryOver<GuestCategory>().Select(gc => gc.Mask).List<long>())
                {
                    lastPossibleMask |= categoryMask;
                }
            }

            foreach (var dto in guestDtos)
            {
                var guest = guestDict[dto.MainServerId];
                // A mask of 0 is always accepted. With union 11, mask 4 gives 4 & 11 = 0 and
                // throws, while mask 6 gives 2 and passes.
                if (usesMasks && dto.CategoriesMask != 0 && (dto.CategoriesMask & lastPossibleMask) == 0)
                {
                    throw new InvalidOperationException($"Guest categories not found for guest {guest} by new mask {dto.CategoriesMask}. Missing categories mask: {guest.CategoriesMask & ~lastPossibleMask}.");
                }

                GuestConverter.UpdateFromDto(guest, dto);
                Repositories.Guest.Update(session, guest);
            }
        }

        /// <summary>
        /// Saves user wallet balances per guest; an empty or null collection does nothing.
        /// </summary>
        private static void ProcessUserWallets(
                       ISession session,
                       ICollection<Operational.UserWallet> userWalletDtos,
                       ProcessResult result)
        {
            if (userWalletDtos == null || userWalletDtos.Count < 1)
            {
                return;
            }

            // MainServerGuestIdOrThrow is read for each wallet both here and in the loop below.
            var guestDict = Repositories.Guest.GetByMainServerIds(session, new HashSet<Guid>(userWalletDtos.Select(cb => cb.MainServerGuestIdOrThrow)));
            foreach (var userWalletDto in userWalletDtos)
            {
                var guest = guestDict[userWalletDto.MainServerGuestIdOrThrow];
                ProcessUserWallet(session, userWalletDto, guest, result);
            }
        }

        /// <summary>
        /// Groups cards by owning guest and saves each group against that guest.
        /// </summary>
        private static void ProcessMagnetCards(
            ISession session,
            ICollection<Guests.MagnetCard> magnetCardDtos,
            ProcessResult result)
        {
            if (magnetCardDtos == null || magnetCardDtos.Count < 1)
            {
                return;
            }

            var guestDict = Repositories.Guest.GetByMainServerIds(session, new HashSet<Guid>(magnetCardDtos.Select(cb => cb.MainServerGuestIdOrThrow)));
            foreach (var mcGroup in magnetCardDtos.GroupBy(mc => mc.MainServerGuestIdOrThrow))
            {
                var guest = guestDict[mcGroup.Key];

                ProcessMagnetCards(session, mcGroup.ToArray(), guest, result);
            }
        }

        /// <summary>
        /// Creates the user wallet when its id is new, otherwise overwrites balance, deleted flag,
        /// hash and revision; a null result skips counting.
        /// </summary>
        private static void ProcessUserWallet(
            ISession session,
            Operational.UserWallet userWalletDto,
            Guest guest,
            ProcessResult result)
        {
            var userWallet = Repositories.UserWallet.TryGetById(session, userWalletDto.Id);

            if (userWallet == null)
            {
                // A new user wallet needs its wallet already stored; ProcessWallets ran during
                // settings import.
                var wallet = Repositories.Wallet.GetById(session, userWalletDto.WalletId);
                Repositories.UserWallet
                    .Import(session, userWalletDto.Id, guest, wallet, userWalletDto.Balance, AbstractSynchronizeService.LastModifiedHashMain, userWalletDto.IsDeleted);
                if (result != null)
                {
                    result.NewUserWalletsCount++;
                }
            }
            else
            {
                userWallet.RawBalance = userWalletDto.Balance;
                userWallet.LastModifiedHash = AbstractSynchronizeService.LastModifiedHashMain;
                userWallet.IsDeleted = userWalletDto.IsDeleted;
                // Revision is taken from the generator ignoring its cache.
                userWallet.Revision = jalneLio.Common.Domain.BO.DB.RevisionGenerator.RevisionGenerator.GetOrInitRevisionIgnoringCache();
                Repositories.UserWallet.Update(session, userWallet);
                if (result != null)
                {
                    result.UpdatedUserWalletsCount++;
                }
            }
        }

        /// <summary>
        /// Creates or updates wallets, requiring each wallet's program to exist locally.
        /// </summary>
        private static void ProcessWallets(ISession session, IEnumerable<Settings.Wallet> walletDtos)
        {
            if (walletDtos == null || !walletDtos.Any())
            {
                return;
            }

            foreach (var walletDto in walletDtos)
            {
                var wallet = Repositories.Wallet.TryGetById(session, walletDto.Id);
                var isCreateMode = wallet == null;
                if (wallet == null)
                {
                    wallet = new Wallet();
                }

                wallet.Id = walletDto.Id;
                wallet.IsActive = walletDto.IsActive;
                wallet.CustomBonusName = walletDto.CustomBonusName;

                var program = Repositories.Program.TryGetById(session, walletDto.ProgramId);
                // ProcessSettings flushes programs before wallets, so an unknown program id here
                // stops the import.
                wallet.Program = program ??
                    throw new InvalidOperationException($"Wallet to Program binding ({walletDto.Id}, {walletDto.ProgramId}) was not saved due to unresolved reference.");

                if (isCreateMode)
                {
                    Repositories.Wallet.Add(session, wallet);
                }
                else
                {
                    Repositories.Wallet.Update(session, wallet);
                }
            }
        }

        /// <summary>
        /// Drops bindings whose main server id already belongs to another local guest. The guest
        /// named by the binding also receives that main server id and is marked dirty, and its
        /// orders and cards move to the existing guest. Every other binding is returned for normal
        /// processing.
        /// </summary>
        private static Guests.GuestBinding[] FixDuplicatedGuestBinding(ISession session, Guests.GuestBinding[] newBindings)
        {
            if (newBindings.IsNullOrEmpty())
            {
                // Returns an empty array rather than null so callers need no null check.
                return Array.Empty<Guests.GuestBinding>();
            }

            var bindings = new List<Guests.GuestBinding>();

            foreach (var newBinding in newBindings)
            {
                var existingGuest = Repositories.Guest.TryGetByMainServerId(session, newBinding.MainServerId);
                if (existingGuest != null && existingGuest.Id != newBinding.PosId)
                {
                    Log.WarnFormat("Cannot apply guest binding PosId={0}, MainId={1}. Existing guest with PosId={2} is already referenced on this main id.", newBinding.PosId, newBinding.MainServerId, existingGuest.Id);
                    var existingPosGuestId = existingGuest.Id;

                    // The local guest that the server wanted to bind; GetById is expected to find
                    // it.
                    var newPosGuest = Repositories.Guest.GetById(session, newBinding.PosId);

                    newPosGuest.IsDirty = true;
                    newPosGuest.MainServerId = newBinding.MainServerId;
                    // Update order guest Ids
                    var orders = Repositories.Order.GetByGuestId(newPosGuest.Id);
                    foreach (var order in orders)
                    {
                        order.GuestId = existingPosGuestId;
                        Repositories.Order.Update(order);
                    }

                    var magnetCards = Repositories.MagnetCard.GetCardsForGuests(session, new[] { newPosGuest.Id });
                    foreach (var magnetCard in magnetCards)
                    {
                        magnetCard.Guest = existingGuest;
                        // Moved cards take the deleted state of the guest that keeps them.
                        magnetCard.IsDeleted = existingGuest.IsDeleted;
                        Repositories.MagnetCard.Update(session, magnetCard);
                    }

                    Repositories.Guest.Update(session, newPosGuest);
                }
                else
                {
                    bindings.Add(newBinding);
                }
            }

            // Flushes only when at least one binding was handled here, so the next step sees the
            // moved data.
            if (newBindings.Length != bindings.Count)
            {
                session.Flush();
            }

            return bindings.ToArray();
        }

        /// <summary>
        /// Applies each binding and adds their number to BindingsCount, which ToString reports as
        /// guests linked.
        /// </summary>
        private static void ProcessGuestBindings(ISession session, Guests.GuestBinding[] bindings, ProcessResult result)
        {
            if (bindings.IsNullOrEmpty())
            {
                return;
            }

            foreach (var binding in bindings)
            {
                ProcessGuestBinding(session, binding);
            }

            result.BindingsCount += bindings.Length;
        }

        /// <summary>
        /// Stamps the main server id and the main-server hash on the local guest named by PosId.
        /// </summary>
        private static void ProcessGuestBinding(ISession session, Guests.GuestBinding binding)
        {
            var guest = Repositories.Guest.GetById(session, binding.PosId);
            guest.MainServerId = binding.MainServerId;
            guest.LastModifiedHash = AbstractSynchronizeService.LastModifiedHashMain;
            Repositories.Guest.Update(session, guest);
        }

        /// <summary>
        /// Saves one guest's cards, cleaning track and number first and deactivating other active
        /// cards with the same track.
        /// </summary>
        private static void ProcessMagnetCards(
            ISession session,
            Guests.MagnetCard[] magnetCards,
            Guest guest,
            ProcessResult result)
        {
            if (!magnetCards.Any())
            {
                return;
            }

            foreach (var magnetCardDto in magnetCards)
            {
                // Trimming writes back into the DTO, so the cleaned values are used for lookup and
                // saving alike.
                magnetCardDto.Track = magnetCardDto.Track.TrimGarbage();
                magnetCardDto.Number = magnetCardDto.Number.TrimGarbage();

                var magnetCard = Repositories.MagnetCard.TryGetById(session, magnetCardDto.Id);

                // Deleted cards are saved without searching for duplicates.
                if (magnetCardDto.IsDeleted)
                {
                    SaveCard(session, result, guest, magnetCardDto, magnetCard);
                }
                else
                {
                    // Duplicates are searched by the cleaned track among active cards only.
                    var cardsWithTheSameTrack = Repositories.MagnetCard.GetActiveCardsByTrack(session, magnetCardDto.Track);

                    DeactivateDuplicateCards(session, magnetCardDto, cardsWithTheSameTrack);

                    SaveCard(session, result, guest, magnetCardDto, magnetCard);
                }
            }
        }

        /// <summary>
        /// Marks every active card with the same track as deleted, except the card being imported.
        /// </summary>
        private static void DeactivateDuplicateCards(
            ISession session,
            Guests.MagnetCard magnetCardDto,
            IList<MagnetCard> cardsWithTheSameTrack)
        {
            // Nothing to do when no card has the track or the only one is this same card.
            if (!cardsWithTheSameTrack.Any() || (cardsWithTheSameTrack.Count == 1 && cardsWithTheSameTrack[0].Id == magnetCardDto.Id))
            {
                return;
            }

            // Logs at most the first 100 duplicate ids.
            Log.Debug("Found duplicate cards for track " + magnetCardDto.Track + ": " + string.Join(", ", cardsWithTheSameTrack.Take(100).Select(card => $"{card.Id}")));

            foreach (var card in cardsWithTheSameTrack)
            {
                if (card.Id != magnetCardDto.Id)
                {
                    card.MarkDeleted(true);
                    Repositories.MagnetCard.Update(session, card);
                }
            }
        }

        /// <summary>
        /// Adds a new card bound to the guest, or updates the existing one through the converter,
        /// counting each case.
        /// </summary>
        private static void SaveCard(
            ISession session,
            ProcessResult result,
            Guest guest,
            Guests.MagnetCard magnetCardDto,
            MagnetCard magnetCard)
        {
            if (magnetCard == null)
            {
                magnetCard = new MagnetCard(
                    magnetCardDto.Id,
                    magnetCardDto.Track,
                    magnetCardDto.Number,
                    guest,
                    magnetCardDto.IsDeleted,
                    AbstractSynchronizeService.LastModifiedHashMain);
                Repositories.MagnetCard.Add(session, magnetCard);
                result.NewMagnetCardsCount++;
            }
            else
            {
                MagnetCardConverter.UpdatePosMagnetCard(magnetCard, magnetCardDto, AbstractSynchronizeService.LastModifiedHashMain);
                Repositories.MagnetCard.Update(session, magnetCard);
                result.UpdatedMagnetCardsCount++;
            }
        }

        /// <summary>
        /// Applies settings in reference order: programs, then campaigns and wallets that need
        /// them, then campaign-to-wallet bindings that need both, then categories, API clients and
        /// custom counters. Flushes between groups make rows visible to the later lookups.
        /// </summary>
        private static void ProcessSettings(ISession session, Settings.SynchronizeSettingsResponse settingsResponse, ProcessResult result)
        {
            foreach (var program in settingsResponse.ProgramsNotNull)
            {
                ProcessProgram(session, program);
            }

            result.ProgramsCount += settingsResponse.ProgramsNotNull.Count();
            // Programs are flushed before campaigns and wallets look them up by id.
            session.Flush();

            foreach (var marketingCampaign in settingsResponse.MarketingCampaignsNotNull)
            {
                ProcessMarketingCampaign(session, marketingCampaign);
            }

            result.MarketingCampaignsCount += settingsResponse.MarketingCampaignsNotNull.Count();

            foreach (var comboCategory in settingsResponse.ComboCategoriesNotNull)
            {
                ProcessComboCategory(session, comboCategory);
            }

            // LoyaltyCounters is read directly, not through a NotNull accessor like the other
            // collections.
            foreach (var loyaltyCounter in settingsResponse.LoyaltyCounters)
            {
                ProcessLoyaltyCounter(session, loyaltyCounter);
            }

            ProcessWallets(session, settingsResponse.WalletsNotNull);
            result.WalletsCount += settingsResponse.WalletsNotNull.Count();
            // Wallets and campaigns must be flushed before bindings between them are resolved.
            session.Flush();

            ProcessMarketingCampaignToWalletBindings(session, settingsResponse.MarketingCampaignToWalletBindingsNotNull);
            result.MarketingCampaignToWalletBindingCount += settingsResponse.MarketingCampaignToWalletBindingsNotNull.Count();

            // A null category collection leaves local categories as they are.
            if (settingsResponse.GuestCategories != null)
            {
                ProcessGuestCategories(session, settingsResponse.GuestCategories);
                result.GuestCategoriesCount += settingsResponse.GuestCategories.Count;
            }

            session.Flush();

            ProcessApiClients(session, settingsResponse.ApiClients, result);

            ProcessCustomCounterSettings(session, settingsResponse.CustomCounterSettings, result);
        }

        /// <summary>
        /// Stores organization settings when present and always updates the recalculation date.
        /// </summary>
        private static void ProcessCommonSettings(ISession session, Settings.SynchronizeSettingsResponse settingsResponse)
        {
            if (settingsResponse.Organization != null)
            {
                var settings = new OrganizationSettings();
                OrganizationSettingsConverter.UpdateFromDto(settings, settingsResponse.Organization);
                OrganizationSettingsManager.UpdateSettings(session, settings, Log);
            }

            // The UTC date is converted to local time; a missing date passes null through.
            OrganizationSettingsManager.UpdateRecalculateDate(session, settingsResponse.LastCountersRecalculateDateUtc?.ToLocalTime(), Log);
        }

        /// <summary>
        /// Creates or updates one campaign, then reconciles its action and condition bindings;
        /// throws when the campaign's program is unknown.
        /// </summary>
        public static MarketingCampaign ProcessMarketingCampaign(
            ISession session,
            Settings.MarketingCampaign mainMc)
        {
            var marketingCampaign = Repositories.ReadonlyMarketingCampaign.TryGetById(session, mainMc.Id);
            var isCreateMode = marketingCampaign == null;
            if (marketingCampaign == null)
            {
                marketingCampaign = new MarketingCampaign();
            }

            var program = Repositories.Program.TryGetById(session, mainMc.ProgramId) ??
                         throw new InvalidOperationException(
                             $"MarketingCampaign to Program ({mainMc.Id}, {mainMc.ProgramId}) was not saved due to unresolved reference.");

            MarketingCampaignConverter.UpdateFromDto(marketingCampaign, mainMc, program);

            if (isCreateMode)
            {
                Repositories.MarketingCampaign.Add(session, marketingCampaign);
            }
            else
            {
                Repositories.MarketingCampaign.Update(session, marketingCampaign);
            }

            // Regular bindings are combined with overdraft and registration bindings, each
            // optional one treated as empty when null.
            var bindings = mainMc.Bindings.Concat(mainMc.OverdraftBindings ?? Array.Empty<Settings.MarketingCampaignActionConditionBinding>())
                .Concat(mainMc.RegistrationBindings ?? Array.Empty<Settings.MarketingCampaignActionConditionBinding>());
            SaveBindings(session, marketingCampaign, bindings);

            return marketingCampaign;
        }

        /// <summary>
        /// Creates the category with its server id when missing, then copies name and deleted flag.
        /// </summary>
        private static void ProcessComboCategory(ISession session, Settings.ComboCategory category)
        {
            var comboCategory = Repositories.ComboCategory.TryGetById(session, category.Id);
            var isCreateMode = comboCategory == null;
            if (comboCategory == null)
            {
                comboCategory = new ComboCategory(category.Id);
            }

            comboCategory.Name = category.Name;
            comboCategory.IsDeleted = category.IsDeleted;

            if (isCreateMode)
            {
                Repositories.ComboCategory.Add(session, comboCategory);
            }
            else
            {
                Repositories.ComboCategory.Update(session, comboCategory);
            }
        }

        /// <summary>
        /// Adds a loyalty counter only when its id is new; existing counters are not updated from
        /// the DTO.
        /// </summary>
        private static void ProcessLoyaltyCounter(ISession session, Settings.LoyaltyCounter counter)
        {
            var existingCounter = Repositories.LoyaltyCounter.Exists(session, counter.CounterId);

            if (!existingCounter)
            {
                var loyaltyCounter = new LoyaltyCounter(counter.CounterId, counter.Period);

                Repositories.LoyaltyCounter.Add(session, loyaltyCounter);
            }
        }

        /// <summary>
        /// Creates or updates custom counter settings, throwing if an existing counter's period
        /// would change.
        /// </summary>
        private static void ProcessCustomCounterSettings(ISession session, IEnumerable<Settings.CustomCounterSettings> customCounterSettings, ProcessResult result)
        {
            if (customCounterSettings == null)
            {
                return;
            }

            int createdCount = 0;
            int updatedCount = 0;
            foreach (var dto in customCounterSettings)
            {
                var customCounter = Repositories.CustomCounterSettings.TryGetById(session, dto.Id);
                if (customCounter == null)
                {
                    Repositories.CustomCounterSettings.Add(session, new CustomCounterSettings(dto.Id, dto.Readiness, dto.Period, dto.CounterType, dto.Value));
                    createdCount++;
                }
                else
                {
                    if (customCounter.Period != dto.Period)
                    {
                        // The import stops here with both period values in the message.
                        throw new InvalidOperationException(
                            $"{nameof(dto.Period)} should not change (current value {customCounter.Period}, imported value {dto.Period}).");
                    }

                    customCounter.Readiness = dto.Readiness;
                    customCounter.CounterType = dto.CounterType;
                    customCounter.Value = dto.Value;
                    Repositories.CustomCounterSettings.Update(session, customCounter);
                    updatedCount++;
                }
            }

            // Counts are assigned, so they describe only this call.
            result.NewCustomCounterSettingsCount = createdCount;
            result.UpdatedCustomCounterSettingsCount = updatedCount;

            session.Flush();
        }

        /// <summary>
        /// Sets each guest's ReferrerId to the local id of the referrer guest, or clears it when
        /// the server sends none.
        /// </summary>
        private static void ProcessGuestReferrers(ISession session, Guests.GuestReferrer[] guestReferrers)
        {
            if (guestReferrers.IsNullOrEmpty())
            {
                return;
            }

            var guestIds = Repositories.Guest.GetByMainServerIds(session, new HashSet<Guid>(guestReferrers.Select(g => g.GuestId)));
            foreach (var guestReferrerDto in guestReferrers)
            {
                var guest = guestIds[guestReferrerDto.GuestId];
                // The referrer is resolved by main server id, so both guests must already be
                // stored locally.
                guest.ReferrerId = guestReferrerDto.ReferrerId.HasValue
                                       ? Repositories.Guest.GetByMainServerId(session, guestReferrerDto.ReferrerId.Value).Id
                                       : (Guid?)null;
                Repositories.Guest.Update(session, guest);
            }
        }

        /// <summary>
        /// Reconciles campaign bindings with the DTOs by id: matching ones are updated, missing
        /// ones are deleted with their actions and conditions, and DTOs left over are added.
        /// Example: stored A, B, C and DTOs A, C, D update A and C, delete B and add D.
        /// </summary>
        private static void SaveBindings(
            ISession session,
            MarketingCampaign campaign,
            IEnumerable<Settings.MarketingCampaignActionConditionBinding> bindings)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            // Copy of the DTOs; matched ones are removed so only the unmatched remain for adding.
            var dtoBindings = new List<Settings.MarketingCampaignActionConditionBinding>(bindings);
            for (int i = 0; i < campaign.Bindings.Count; i++)
            {
                var boBinding = campaign.Bindings[i];
                // SingleOrDefault throws if two DTOs carry the same id.
                var dtoBinding = dtoBindings.SingleOrDefault(x => x.Id == boBinding.Id);
                if (dtoBinding != null)
                {
                    MarketingCampaignConverter.UpdateFromDto(boBinding, dtoBinding, campaign);
                    SaveActionsAndConditions(session, dtoBinding, boBinding);
                    session.Update(boBinding);
                    dtoBindings.Remove(dtoBinding);
                }
                else
                {
                    // After RemoveAt the next binding shifts into index i, so i is decremented to
                    // revisit that index.
                    campaign.Bindings.RemoveAt(i);
                    // Actions and conditions are deleted before their binding.
                    foreach (var action in boBinding.Actions)
                    {
                        session.Delete(action);
                    }

                    foreach (var condition in boBinding.Conditions)
                    {
                        session.Delete(condition);
                    }

                    session.Delete(boBinding);
                    i--;
                }
            }

            // Every DTO still here had no stored binding and becomes a new one.
            foreach (var dto in dtoBindings)
            {
                var binding = new MarketingCampaignActionConditionBinding();
                MarketingCampaignConverter.UpdateFromDto(binding, dto, campaign);
                campaign.Bindings.Add(binding);
                // The binding is saved before its actions and conditions are added to it.
                session.Save(binding);

                SaveActionsAndConditions(session, dto, binding);
            }

            session.Flush();
        }

        /// <summary>
        /// Reconciles a binding's actions and conditions with the DTO by id in the same way as
        /// SaveBindings, then lets the factory for the binding's section update them.
        /// </summary>
        private static void SaveActionsAndConditions(
            ISession session,
            Settings.MarketingCampaignActionConditionBinding dtoBinding,
            MarketingCampaignActionConditionBinding boBinding)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            var dtoActions = dtoBinding.Actions.ToList();
            for (int j = 0; j < boBinding.Actions.Count; j++)
            {
                var boAction = boBinding.Actions[j];
                var dtoAction = dtoActions.SingleOrDefault(x => x.Id == boAction.Id);

                if (dtoAction != null)
                {
                    MarketingCampaignConverter.UpdateFromDto(boAction, dtoAction, boBinding);
                    session.Update(boAction);
                    dtoActions.Remove(dtoAction);
                }
                else
                {
                    // Same shift as in SaveBindings: j is decremented so the next action at this
                    // index is not skipped.
                    boBinding.Actions.RemoveAt(j);
                    session.Delete(boAction);
                    j--;
                }
            }

            foreach (var dtoAction in dtoActions)
            {
                var newAction = new MarketingCampaignAction();
                MarketingCampaignConverter.UpdateFromDto(newAction, dtoAction, boBinding);
                boBinding.Actions.Add(newAction);
                session.Save(newAction);
            }

            var dtoConditions = dtoBinding.Conditions.ToList();
            for (int j = 0; j < boBinding.Conditions.Count; j++)
            {
                var boCondition = boBinding.Conditions[j];
                var dtoCondition = dtoConditions.SingleOrDefault(x => x.Id == boCondition.Id);

                if (dtoCondition != null)
                {
                    MarketingCampaignConverter.UpdateFromDto(boCondition, dtoCondition, boBinding);
                    session.Update(boCondition);
                    dtoConditions.Remove(dtoCondition);
                }
                else
                {
                    boBinding.Conditions.RemoveAt(j);
                    session.Delete(boCondition);
                    j--;
                }
            }

            foreach (var dtoCondition in dtoConditions)
            {
                var newCondition = new MarketingCampaignCondition();
                MarketingCampaignConverter.UpdateFromDto(newCondition, dtoCondition, boBinding);
                boBinding.Conditions.Add(newCondition);
                session.Save(newCondition);
            }

            // Order and Overdraft share one factory, WelcomeBonus uses another; any other section
            // throws.
            switch (dtoBinding.Section)
            {
                case Settings.ActionConditionSection.Order:
                case Settings.ActionConditionSection.Overdraft:
                    {
                        OrderActionConditionFactory.UpdateActionsAndConditions(boBinding.Conditions, boBinding.Actions);
                    }

                    break;

                case Settings.ActionConditionSection.WelcomeBonus:
                    {
                        RegistrationActionConditionFactory.UpdateActionsAndConditions(boBinding.Conditions, boBinding.Actions);
                    }

                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Stores each campaign-to-wallet binding whose campaign and wallet both exist; others are
        /// logged and skipped instead of stopping the import.
        /// </summary>
        private static void ProcessMarketingCampaignToWalletBindings(
            ISession session,
            IEnumerable<Settings.MarketingCampaignToWalletBinding> marketingCampaignToWalletBindings)
        {
            foreach (var bindingDto in marketingCampaignToWalletBindings)
            {
                var campaign = Repositories.ReadonlyMarketingCampaign.TryGetById(session, bindingDto.MarketingCampaignId);
                var wallet = Repositories.Wallet.TryGetById(session, bindingDto.WalletId);
                if (campaign == null || wallet == null)
                {
                    // Missing ids are appended with no separator between them.
                    var unresolvedReferences = string.Empty;
                    if (campaign == null)
                    {
                        unresolvedReferences += bindingDto.MarketingCampaignId;
                    }

                    if (wallet == null)
                    {
                        unresolvedReferences += bindingDto.WalletId;
                    }

                    Log.WarnFormat(
                        "MarketingCampaignToWalletBinding ({0}, {1}) was not saved due to unresolved references {2}.",
                        bindingDto.MarketingCampaignId,
                        bindingDto.WalletId,
                        unresolvedReferences);
                    continue;
                }

                Repositories.MarketingCampaignToWalletBinding.SetBinding(session, campaign, wallet);
            }
        }

        /// <summary>
        /// Creates or updates a program from its DTO; external programs also get the External
        /// template type and the supplied revision.
        /// </summary>
        public static Program ProcessProgram(ISession session, Settings.Program programDto, bool isExternal = false, long externalRevision = 0)
        {
            var existingProgram = Repositories.Program.TryGetById(session, programDto.Id);
            var createNewProgram = existingProgram == null;

            if (existingProgram == null)
            {
                existingProgram = new Program();
            }

            existingProgram.Id = programDto.Id;
            existingProgram.Name = programDto.Name;
            existingProgram.ProgramType = programDto.ProgramType;
            existingProgram.IsActive = programDto.IsActive;
            // An explicit notification type wins; otherwise IsSendSms true gives SmsOnly and false
            // gives None.
            existingProgram.WalletNotificationType =
                programDto.WalletNotificationType ?? (programDto.IsSendSms ? WalletNotificationType.SmsOnly : WalletNotificationType.None);
            existingProgram.IsSendPush = programDto.IsSendPush;
            existingProgram.PushEndpointId = programDto.PushEndpointId;
            existingProgram.ServiceFrom = programDto.ServiceFrom;
            existingProgram.ServiceTo = programDto.ServiceTo;
            existingProgram.Comment = programDto.Comment;
            existingProgram.IsExchangeRateEnabled = programDto.IsExchangeRateEnabled;
            existingProgram.RefillType = programDto.RefillType;

            // Template type and revision are left unchanged for non-external imports.
            if (isExternal)
            {
                existingProgram.TemplateType = TemplateType.External;
                existingProgram.ExternalRevision = externalRevision;
            }

            if (createNewProgram)
            {
                Repositories.Program.Add(session, existingProgram);
            }
            else
            {
                Repositories.Program.Update(session, existingProgram);
            }

            return existingProgram;
        }

        /// <summary>
        /// Creates or updates guest categories. With masks, changed masks are first cleared and
        /// flushed, then set again. Without masks, bindings of existing categories marked deleted
        /// are removed.
        /// </summary>
        private static void ProcessGuestCategories(ISession session, ICollection<Settings.GuestCategory> guestCategoriesDtos)
        {
            var usesMask = OrganizationSettingsManager.UsesCategoriesMasks(session);
            if (usesMask)
            {
                //Cause: need for updating GuestCategory bindings
                var replacedMasksCategoryIds = CheckMasksConsistency(session, guestCategoriesDtos);
                // After this flush, categories whose mask changes hold no mask, so two categories
                // that swap masks never hold the same value in the database at once.
                ResetGuestCategoriesMasks(session, replacedMasksCategoryIds);
            }

            foreach (var guestCategoryDto in guestCategoriesDtos)
            {
                var guestCategory = Repositories.GuestCategory.TryGetById(session, guestCategoryDto.Id);
                var createNew = guestCategory == null;

                if (guestCategory == null)
                {
                    guestCategory = new GuestCategory(guestCategoryDto.Id, guestCategoryDto.Name);
                }
                else if (usesMask && guestCategory.Mask != guestCategoryDto.Mask)
                {
                    // Only logged; the new mask is still applied below.
                    Log.Warn($"Guest category mask changed from {guestCategory.Mask} to {guestCategoryDto.Mask}. Old category: {guestCategory}");
                }

                guestCategory.IsActive = guestCategoryDto.IsActive;
                guestCategory.IsDefaultForNewGuests = guestCategoryDto.IsDefaultForNewGuests;
                guestCategory.IsDeleted = guestCategoryDto.IsDeleted;
                guestCategory.UpdateMask(guestCategoryDto.Mask, usesMask);

                if (createNew)
                {
                    Repositories.GuestCategory.Add(session, guestCategory);
                }
                else
                {
                    Repositories.GuestCategory.Update(session, guestCategory);
                }

                // Only in non-mask mode, and only for categories that existed before this import.
                if (!usesMask && !createNew && guestCategory.IsDeleted)
                {
                    Repositories.GuestCategoryBinding.PhysicallyDeleteBindingsByCategory(session, guestCategory.Id);
                }
            }
        }

        /// <summary>
        /// Clears the mask of each listed category and flushes; an empty set does nothing.
        /// </summary>
        private static void ResetGuestCategoriesMasks(
            ISession session,
            HashSet<Guid> replacedMasksCategoryIds)
        {
            if (replacedMasksCategoryIds.Count == 0)
            {
                return;
            }

            foreach (var replacedMasksCategoryId in replacedMasksCategoryIds)
            {
                var category = Repositories.GuestCategory.GetById(session, replacedMasksCategoryId);
                category.NullifyMask();
                Repositories.GuestCategory.Update(session, category);
            }

            session.Flush();
        }

        /// <summary>
        /// Returns ids of categories whose mask changes, and throws before anything is written if
        /// the resulting set of nonzero masks has duplicates. Example: stored X=4 and Y=8 with DTOs
        /// X=8 and Y=4 returns {X, Y}; a DTO Y=4 alone leaves X=4 and Y=4 and throws.
        /// </summary>
        private static HashSet<Guid> CheckMasksConsistency(ISession session, IEnumerable<Settings.GuestCategory> guestCategoriesDtos)
        {
            var mutableGuestCategories = new HashSet<Guid>();
            StringBuilder sbMutableGuestCategories = null;
            // Starts from the stored state keyed by category id; each DTO then overwrites its
            // entry.
            var recruitedMasks = Repositories.GuestCategory.GetAll(session).Select(x => (x.Id, x.Mask, x.IsDeleted)).ToDictionary(k => k.Id);

            foreach (var dto in guestCategoriesDtos)
            {
                if (recruitedMasks.TryGetValue(dto.Id, out var guestCategoryWithMask))
                {
                    if (guestCategoryWithMask.Mask != dto.Mask)
                    {
                        mutableGuestCategories.Add(dto.Id);
                        // Creates the builder on the first change and adds a line break before
                        // each later one.
                        sbMutableGuestCategories = sbMutableGuestCategories == null ? new StringBuilder() : sbMutableGuestCategories.AppendLine();
                        sbMutableGuestCategories.Append("Id: ").Append(dto.Id.ToString()).Append(", old mask: ").Append(guestCategoryWithMask.Mask).Append(", new mask: ")
                            .Append(dto.Mask);
                    }
                }

                // Applied whether or not the category existed, so new categories join the
                // duplicate check.
                recruitedMasks[dto.Id] = (dto.Id, dto.Mask, dto.IsDeleted);
            }

            if (mutableGuestCategories.Count > 0)
            {
                Log.Warn($"Guest category masks to be updated: {sbMutableGuestCategories}.");
            }

            // Categories with mask 0 are left out, so several may have no mask.
            var duplicateMasks = recruitedMasks.Values
                .Where(x => x.Mask != 0)
                .GroupBy(x => x.Mask)
                .Where(grp => grp.Count() > 1).ToDictionary(k => k.Key);
            if (duplicateMasks.Count > 0)
            {
                var errorMessage = string.Join(Environment.NewLine, duplicateMasks.Values.Select(grp => string.Join(";", grp.Select(x => $"Id: {x.Id}, mask: {x.Mask}"))));
                throw new InvalidOperationException("Got duplicate guest categories masks: " + Environment.NewLine + errorMessage + ".");
            }

            return mutableGuestCategories;
        }

        /// <summary>
        /// Makes stored API clients match the received list by user name: changed password hashes
        /// are updated, new names are added and names not received are removed.
        /// </summary>
        private static void ProcessApiClients(
            ISession session,
            IEnumerable<Settings.ApiClientLoginEntry> apiClients,
            ProcessResult result)
        {
            // Snapshot keyed by user name; names found in the DTOs are taken out, so what remains
            // is stale.
            var snapshot = Repositories.ApiClient.GetAll(session).ToDictionary(ac => ac.UserName);

            foreach (var acDto in apiClients)
            {
                if (acDto == null)
                {
                    throw new ArgumentNullException(nameof(acDto));
                }

                if (snapshot.TryGetValue(acDto.UserName, out var ac))
                {
                    // Unchanged hashes cause no write and no count.
                    if (ac.PasswordHash != acDto.PasswordHash)
                    {
                        ac.PasswordHash = acDto.PasswordHash;
                        Repositories.ApiClient.Update(session, ac);
                        result.UpdatedApiClientsCount++;
                    }

                    snapshot.Remove(acDto.UserName);
                }
                else
                {
                    Repositories.ApiClient.Add(session, new ApiClient(acDto.UserName, acDto.PasswordHash));
                    result.NewApiClientsCount++;
                }
            }

            foreach (var staleApiClient in snapshot.Values)
            {
                Repositories.ApiClient.Remove(session, staleApiClient);
                // Removals are counted together with updates in UpdatedApiClientsCount.
                result.UpdatedApiClientsCount++;
            }
        }

        /// <summary>
        /// Creates or updates coupon series; counts are assigned for this call only.
        /// </summary>
        private static void ProcessCouponSeries(ISession session, Coupons.CouponSeries[] couponsResponse, ProcessResult result)
        {
            if (couponsResponse.IsNullOrEmpty())
            {
                return;
            }

            int createdCount = 0;
            int updatedCount = 0;
            foreach (var dto in couponsResponse)
            {
                var couponSeries = Repositories.CouponSeries.TryGetById(session, dto.Id);
                if (couponSeries == null)
                {
                    couponSeries = new Quarimex.Pos.Domain.BO.Coupon.CouponSeries(dto.Id, dto.Name, dto.WhenCreated);
                    createdCount++;
                    Repositories.CouponSeries.Add(session, couponSeries);
                }
                else
                {
                    couponSeries.Name = dto.Name;
                    couponSeries.WhenCreated = dto.WhenCreated;
                    updatedCount++;
                    Repositories.CouponSeries.Update(session, couponSeries);
                }
            }

            result.NewCouponSeriesCount = createdCount;
            result.UpdatedCouponSeriesCount = updatedCount;
        }

        /// <summary>
        /// Saves coupons grouped by series, throwing if a series is unknown, and never creates a
        /// coupon that arrives already deleted.
        /// </summary>
        private static void ProcessCoupons(ISession session, Coupons.Coupon[] couponsResponse, ProcessResult result)
        {
            if (couponsResponse.IsNullOrEmpty())
            {
                return;
            }

            int createdCount = 0;
            int updatedCount = 0;

            foreach (var couponsBySeries in couponsResponse.GroupBy(c => c.CouponSerieId))
            {
                var series = Repositories.CouponSeries.TryGetById(session, couponsBySeries.Key);
                if (series == null)
                {
                    throw new InvalidOperationException($"Coupons to Series ({couponsBySeries.Key}) were not saved due to unresolved reference.");
                }

                foreach (var dto in couponsBySeries.ToArray())
                {
                    var coupon = Repositories.Coupon.TryGetById(session, dto.Id);
                    var createNew = coupon == null;
                    // Existing coupons are always updated; a new coupon is created only when it is
                    // not deleted.
                    if (!createNew || !dto.IsDeleted)
                    {
                        if (coupon == null)
                        {
                            coupon = new Quarimex.Pos.Domain.BO.Coupon.Coupon(dto.Id, dto.Number, series);
                        }

                        coupon.IsDeleted = dto.IsDeleted;
                        coupon.Reusable = dto.Reusable;
                        // Keeps only the DateTime part of the activation offset; null stays null.
                        coupon.WhenActivated = dto.WhenActivated?.DateTime;

                        if (createNew)
                        {
                            createdCount++;
                            Repositories.Coupon.Add(session, coupon);
                        }
                        else
                        {
                            updatedCount++;
                            Repositories.Coupon.Update(session, coupon);
                        }
                    }
                }
            }

            result.NewCouponsCount = createdCount;
            result.UpdatedCouponsCount = updatedCount;
        }

        /// <summary>
        /// Creates or updates card masks, copying deleted flag, mask and sort order.
        /// </summary>
        private static void ProcessCardMasks(ISession session, Guests.CardMask[] cardMasks, ProcessResult result)
        {
            if (cardMasks.IsNullOrEmpty())
            {
                return;
            }

            int createdCount = 0;
            int updatedCount = 0;

            foreach (var dto in cardMasks)
            {
                var cardMask = Repositories.CardMask.TryGetById(session, dto.Id);
                var createNew = cardMask == null;
                if (cardMask == null)
                {
                    cardMask = new Quarimex.Pos.Domain.BO.CardMask(dto.Id);
                }

                cardMask.IsDeleted = dto.IsDeleted;
                cardMask.Mask = dto.Mask;
                cardMask.SortOrder = dto.SortOrder;

                if (createNew)
                {
                    Repositories.CardMask.Add(session, cardMask);
                    createdCount++;
                }
                else
                {
                    Repositories.CardMask.Update(session, cardMask);
                    updatedCount++;
                }
            }

            result.NewCardMasksCount = createdCount;
            result.UpdatedCardMasksCount = updatedCount;
        }

        /// <summary>
        /// Creates or updates certificate series and flushes so ProcessCertificates can load them
        /// by id.
        /// </summary>
        private static void ProcessCertificateSeries(ISession session, Certificates.CertificateSeries[] certificateSeriesResponse, ProcessResult result)
        {
            if (certificateSeriesResponse.IsNullOrEmpty())
            {
                return;
            }

            int createdCount = 0;
            int updatedCount = 0;
            foreach (var dto in certificateSeriesResponse)
            {
                var certificateSeries = Repositories.CertificateSeries.TryGetById(session, dto.Id);
                var createNew = certificateSeries == null;
                if (certificateSeries == null)
                {
                    // Name is set only on creation; existing series keep their name and get only
                    // product code and deleted flag.
                    certificateSeries = new CertificateSeries(dto.Id, dto.Name, dto.ProductCode);
                }
                else
                {
                    certificateSeries.ProductCode = dto.ProductCode;
                }

                certificateSeries.IsDeleted = dto.IsDeleted;

                if (createNew)
                {
                    Repositories.CertificateSeries.Add(session, certificateSeries);
                    createdCount++;
                }
                else
                {
                    Repositories.CertificateSeries.Update(session, certificateSeries);
                    updatedCount++;
                }
            }

            result.NewCertificateSeriesCount = createdCount;
            result.UpdatedCertificateSeriesCount = updatedCount;
            session.Flush();
        }

        /// <summary>
        /// Creates or updates certificates, deleted ones first, and resolves the local guest by
        /// main server id when present.
        /// </summary>
        private static void ProcessCertificates(ISession session, Certificates.Certificate[] certificatesResponse, ProcessResult result)
        {
            if (certificatesResponse.IsNullOrEmpty())
            {
                return;
            }

            int createdCount = 0;
            int updatedCount = 0;

            // Allows one flush only, right before the first certificate that is not deleted.
            var flush = true;
            // OrderByDescending puts deleted certificates first, since true sorts above false.
            foreach (var dto in certificatesResponse.OrderByDescending(x => x.IsDeleted).ToArray())
            {
                var certificate = Repositories.Certificate.TryGetById(session, dto.Id);
                var createNew = certificate == null;
                if (certificate == null)
                {
                    // A certificate without a series id is created without a series.
                    var series = dto.SeriesId != null ? Repositories.CertificateSeries.GetById(session, dto.SeriesId.Value) : null;

                    certificate = new Certificate(
                        dto.Id,
                        series,
                        dto.Number,
                        dto.CertificateType,
                        dto.Status,
                        dto.IssueDate,
                        dto.Nominal,
                        dto.Balance,
                        dto.LifeTimeDays);
                }

                if (dto.GuestId != null)
                {
                    var guest = Repositories.Guest.TryGetByMainServerId(session, dto.GuestId.Value);
                    // A guest not yet stored leaves GuestId null while MainServerGuestId is kept,
                    // which FixCertificatesWithNotFilledLocalGuests can fill in a later import.
                    certificate.GuestId = guest?.Id;
                    certificate.MainServerGuestId = dto.GuestId;
                }
                else
                {
                    certificate.GuestId = null;
                    certificate.MainServerGuestId = null;
                }

                certificate.IsDeleted = dto.IsDeleted;
                certificate.ActivationDate = dto.ActivationDate;
                certificate.BlockDate = dto.BlockDate;
                certificate.BlockReason = dto.BlockReason;
                certificate.LifeTimeDays = dto.LifeTimeDays;
                certificate.Balance = dto.Balance;
                certificate.Status = dto.Status;

                // Pending changes from deleted certificates reach the database before the first
                // active certificate is added or updated.
                if (flush && !certificate.IsDeleted)
                {
                    flush = false;
                    session.Flush();
                }
                if (createNew)
                {
                    Repositories.Certificate.Add(session, certificate);
                    createdCount++;
                }
                else
                {
                    Repositories.Certificate.Update(session, certificate);
                    updatedCount++;
                }
            }

            result.NewCertificatesCount = createdCount;
            result.UpdatedCertificatesCount = updatedCount;
        }

        /// <summary>
        /// Imports unconfirmed guests batch by batch through SaveEntitiesToDatabase, counting new
        /// and existing guests first, and in LoyaltyMigration mode marks their links as
        /// unconfirmed.
        /// </summary>
        private void ProcessUnconfirmedGuests(
            ISession session,
            Guests.BatchedSynchronizeResponse[] unconfirmedGuests,
            ProcessResult result,
            PosSyncMode posSyncMode)
        {
            if (unconfirmedGuests.IsNullOrEmpty())
            {
                return;
            }

            foreach (var batch in UnconfirmedGuestsImportBatch.Group(unconfirmedGuests))
            {
                // Each bundle is identified by its first guest; a missing main server id throws.
                var mainServerIds = batch.Select(
                        bundle => bundle.Guest.First().MainServerId ?? throw new ArgumentNullException("MainServerId", "Main server guest id can't be null."))
                    .ToArray();
                var existingGuests = Repositories.Guest.TryGetByMainServerIds(session, mainServerIds.ToHashSetOrEmpty());
                // Counting happens before the save, so it reflects which guests existed before
                // this batch.
                foreach (var mainServerId in mainServerIds)
                {
                    if (existingGuests.ContainsKey(mainServerId))
                    {
                        result.UpdatedUnconfirmedGuestsCount++;
                    }
                    else
                    {
                        result.NewUnconfirmedGuestsCount++;
                    }
                }

                // skipUnconfirmedGuest true stops SaveEntitiesToDatabase from calling back into
                // this method.
                SaveEntitiesToDatabase(session, UnconfirmedGuestsImportBatch.Merge(batch), result, posSyncMode, skipUnconfirmedGuest: true);

                // These links are written after the save, so they follow any link ProcessGuests
                // wrote for the same guests.
                if (posSyncMode == PosSyncMode.LoyaltyMigration)
                {
                    foreach (var mainServerId in mainServerIds)
                    {
                        Repositories.GuestToPosLink.AddOrUpdateLink(session, mainServerId, GuestToPosLinkStatus.Unconfirmed);
                    }
                }
            }
        }

        /// <summary>
        /// Logs local guests with unreported links whose main server id is still missing, stopping
        /// at 21 ids.
        /// </summary>
        private static void LogGuestToPosLinksStatistics(ISession session)
        {
            var notExported = Repositories.GuestToPosLink.GetNotReported(session);
            var notReceivedGuests = new List<Guid>();
            foreach (var link in notExported)
            {
                if (!link.Guest.MainServerId.HasValue)
                {
                    notReceivedGuests.Add(link.Guest.Id);

                    // The check runs after adding, so the loop ends with 21 ids and logs "21 or
                    // more".
                    if (notReceivedGuests.Count > 20)
                    {
                        Log.Warn($"{notReceivedGuests.Count} or more guests wasn't received from Main.");
                        break;
                    }
                }
            }

            if (notReceivedGuests.Any())
            {
                // IfInfo returns null when info logging is off, so the message is only built when
                // it will be written.
                Log.IfInfo?
                    .Info($"Unconfirmed guests was not received from server. Count: {notReceivedGuests.Count}. Guest ids: {string.Join(", ", notReceivedGuests)}.");
            }
        }

        /// <summary>
        /// Runs the import; on the first StaleStateException of this instance, before any completed
        /// run, it logs the error and runs the action again with NHibernate SQL logging at DEBUG.
        /// Later exceptions are rethrown directly.
        /// </summary>
        private void RunWithExtendedLoggingOnStaleStateException(ISession session, Action<ISession> action)
        {
            try
            {
                action(session);
                // Increments after success too, so a stale-state failure after one good import is
                // rethrown without a retry.
                Interlocked.Increment(ref staleStateExceptionLoggingCount);
            }
            catch (StaleStateException e)
            {
                // Some issues with optimistic locking should repeat batch processing with increased trace level.
                if (staleStateExceptionLoggingCount != 0)
                {
                    throw;
                }

                Log.Error("Encountered StaleStateException.", e);
                Log.Warn("Repeat processing batch after StaleStateException with extended logging:");
                using (new TemporaryLogLevelChanger("NHibernate.SQL", "DEBUG"))
                {
                    try
                    {
                        // The retry uses the same session as the failed attempt; its own exception
                        // propagates to ProcessResponse.
                        action(session);
                    }
                    finally
                    {
                        // In finally so a failed retry also stops further retries.
                        Interlocked.Increment(ref staleStateExceptionLoggingCount);
                    }
                }
            }
        }

        /// <summary>
        /// Remove not exported welcome bonus transactions if them duplicate welcome bonus from server.
        /// </summary>
        private static void CleanupNotExportedWelcomeBonusTransactions(ISession session, Guests.BatchedSynchronizeResponse entities)
        {
            // Main server ids of guests received in this batch; guests without one are skipped.
            var receivedGuestMainServerIds = entities.Guest.Where(g => g.MainServerId.HasValue).Select(g => g.MainServerId.Value).ToList();
            var notExportedWelcomeBonusTransactions = Repositories.Transaction.GetNotExportedWelcomeBonusTransactions(session);
            // Transactions are grouped by their guest's main server id, so each received id finds
            // all of its transactions.
            var notExportedLookup = notExportedWelcomeBonusTransactions.ToLookup(wbt => wbt.Guest.MainServerId);
            var welcomeBonusTransactionsToReset = receivedGuestMainServerIds.Where(g => notExportedLookup.Contains(g)).SelectMany(gid => notExportedLookup[gid]);
            foreach (var wbt in welcomeBonusTransactionsToReset)
            {
                // The transaction is kept, but its sum becomes zero and its description marks it
                // as a duplicate.
                wbt.Sum = decimal.Zero;
                wbt.Description = "Duplicate. Sum nullified";
                Repositories.Transaction.Update(session, wbt);
            }
        }

        /// <summary>
        /// Scope object that, for its lifetime, turns off last-modified stamping in the interceptor
        /// and the session's flush-after-change and add-or-update logging; Dispose turns them back
        /// on. It must be disposed with a using block on the same session.
        /// </summary>
        private sealed class SynchronizationMode : IDisposable
        {
            private readonly ISession session;

            public SynchronizationMode(ISession session)
            {
                this.session = session;
                // The interceptor flag is not tied to the session, so it stays off until Dispose
                // runs.
                ReadWriteEntitiesInterceptor.SetLastModifiedChangeDisabled(true);
                session.SetFlushAfterChangeEnabled(false);
                session.SetLogOnAddOrUpdateEnabled(false);
            }

            public void Dispose()
            {
                session.SetFlushAfterChangeEnabled(true);
                session.SetLogOnAddOrUpdateEnabled(true);
                ReadWriteEntitiesInterceptor.SetLastModifiedChangeDisabled(false);
            }
        }

        /// <summary>
        /// Counts what one import changed and measures its duration; ToString gives the summary
        /// that ProcessResponse logs.
        /// </summary>
        public class ProcessResult
        {
            private readonly Stopwatch processingStopwatch = new Stopwatch();

            public ProcessResult(PosSyncMode? syncMode)
            {
                SyncMode = syncMode;
                // Started on construction, so Elapsed in ToString runs from creation to the moment
                // of formatting.
                processingStopwatch.Start();
            }

            public int NewGuestsCount { get; set; }
            public int UpdatedGuestsCount { get; set; }
            public int BindingsCount { get; set; }
            public int MarketingCampaignsCount { get; set; }
            public int NewMagnetCardsCount { get; set; }
            public int UpdatedMagnetCardsCount { get; set; }
            public int WalletsCount { get; set; }
            public int MarketingCampaignToWalletBindingCount { get; set; }
            public int GuestCategoriesCount { get; set; }
            public int GuestCategoriesBindingsCount { get; set; }
            public int NewCouponSeriesCount { get; set; }
            public int UpdatedCouponSeriesCount { get; set; }
            public int NewCertificateSeriesCount { get; set; }
            public int UpdatedCertificateSeriesCount { get; set; }
            public int NewCertificatesCount { get; set; }
            public int UpdatedCertificatesCount { get; set; }
            public int NewCouponsCount { get; set; }
            public int UpdatedCouponsCount { get; set; }
            public int NewUserWalletsCount { get; set; }
            public int UpdatedUserWalletsCount { get; set; }
            public int NewCardMasksCount { get; set; }
            public int UpdatedCardMasksCount { get; set; }

            public int NewCustomCounterSettingsCount { get; set; }

            public int UpdatedCustomCounterSettingsCount { get; set; }

            public int ProgramsCount { get; set; }
            public int NewUnconfirmedGuestsCount { get; set; }
            public int UpdatedUnconfirmedGuestsCount { get; set; }
            public int NewApiClientsCount { get; set; }
            public int UpdatedApiClientsCount { get; set; }
            public int CountersCount { get; set; }
            public int LoyaltyCountersCount { get; set; }
            public PosSyncMode? SyncMode { get; set; }

            public override string ToString()
            {
                var sb = new StringBuilder();

                AppendChanged(sb, "Unconfirmed guests", NewUnconfirmedGuestsCount, UpdatedUnconfirmedGuestsCount, bindingsCount: 0);
                AppendChanged(sb, "Guests", NewGuestsCount, UpdatedGuestsCount, BindingsCount);
                AppendChanged(sb, "Guest categories bindings", GuestCategoriesBindingsCount);
                AppendChanged(sb, "Magnet cards", NewMagnetCardsCount, UpdatedMagnetCardsCount, bindingsCount: 0);
                AppendChanged(sb, "User wallets", NewUserWalletsCount, UpdatedUserWalletsCount, bindingsCount: 0);
                AppendChanged(sb, "Marketing campaigns", MarketingCampaignsCount);
                AppendChanged(sb, "Programs", ProgramsCount);
                AppendChanged(sb, "Wallets", WalletsCount);
                AppendChanged(sb, "Marketing campaign to wallet bindings", MarketingCampaignToWalletBindingCount);
                AppendChanged(sb, "New guest categories", GuestCategoriesCount);
                AppendChanged(sb, "CertificateSeries", NewCertificateSeriesCount, UpdatedCertificateSeriesCount, bindingsCount: 0);
                AppendChanged(sb, "Certificates", NewCertificatesCount, UpdatedCertificatesCount, bindingsCount: 0);
                AppendChanged(sb, "CouponSeries", NewCouponSeriesCount, UpdatedCouponSeriesCount, bindingsCount: 0);
                AppendChanged(sb, "Coupons", NewCouponsCount, UpdatedCouponsCount, bindingsCount: 0);
                AppendChanged(sb, "CardMasks", NewCardMasksCount, UpdatedCardMasksCount, bindingsCount: 0);
                AppendChanged(sb, "CustomCounterSettings", NewCustomCounterSettingsCount, UpdatedCustomCounterSettingsCount, bindingsCount: 0);
                AppendChanged(sb, "ApiClients", NewApiClientsCount, UpdatedApiClientsCount, bindingsCount: 0);
                AppendChanged(sb, "Counters", CountersCount);
                AppendChanged(sb, "LoyaltyCounters", LoyaltyCountersCount);

                // With no counts above zero the body reads "<no changes from server>".
                return $"Sync has finished successfully within {processingStopwatch.Elapsed} ({SyncMode})\r\n{(sb.Length == 0 ? "<no changes from server>" : sb.ToString())}";
            }

            /// <summary>
            /// Joins nonzero counts in the order new, updated, linked; example: 2 new, 0 updated, 3
            /// bindings gives "Guests: 2 new, 3 linked". A null bindingsCount is not greater than
            /// zero and is skipped.
            /// </summary>
            private void AppendChanged(StringBuilder sb, string entity, int newCount, int updatedCount, int? bindingsCount = 0)
            {
                List<string> changes = new List<string>();
                if (newCount > 0)
                {
                    changes.Add($"{newCount} new");
                }

                if (updatedCount > 0)
                {
                    changes.Add($"{updatedCount} updated");
                }

                if (bindingsCount > 0)
                {
                    changes.Add($"{bindingsCount} linked");
                }

                if (changes.Count > 0)
                {
                    sb.AppendLine($"{entity}: " + String.Join(", ", changes));
                }
            }

            /// <summary>
            /// Writes "label: count" only for a positive count.
            /// </summary>
            private void AppendChanged(StringBuilder sb, string label, int count)
            {
                if (count > 0)
                {
                    sb.AppendLine($"{label}: {count}");
                }
            }
        }
    }
}
