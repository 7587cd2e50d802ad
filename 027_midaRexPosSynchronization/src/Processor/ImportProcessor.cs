/*
 * Applies one synchronization response from the main server to the local NHibernate database
 * inside a single transaction. ProcessResponse opens the transaction, switches the session into
 * synchronization mode and runs ProcessResponseInternal. That method imports settings first
 * (organization settings, programs, campaigns, wallets, categories, API clients) and then the
 * batched entities through SaveEntitiesToDatabase. The entity steps run in a fixed order because
 * later steps look up rows written by earlier ones, mostly guests resolved by main server id, with
 * session flushes between stages. One ProcessResult is passed through every step to count new and
 * updated rows and is logged after the transaction returns; exchange state is recorded only after
 * all imports have returned without an exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using Quarimex.Pos.Converters.ActionConditionFactories;
using Quarimex.Pos.Converters.Counters;
using Quarimex.Pos.Converters.Guests;
using Quarimex.Pos.Converters.Settings;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Server.Contracts.Data.Synchronize;
using Quarimex.Server.Contracts.Data.Synchronize.Certificates;
using Quarimex.Server.Contracts.Data.Synchronize.Counters;
using Quarimex.Server.Contracts.Data.Synchronize.Coupons;
using Quarimex.Server.Contracts.Data.Synchronize.CountersV2;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;
using Quarimex.Server.Contracts.Data.Synchronize.Settings;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.BO.DB.RevisionGenerator;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Logging;
using NHibernate;
using Brarovo.Framework.Common;
using Domain = Quarimex.Pos.Domain;
using Server = Quarimex.Server;
using Guest = Quarimex.Server.Contracts.Data.Synchronize.Guests.Guest;
using MagnetCard = Quarimex.Server.Contracts.Data.Synchronize.Guests.MagnetCard;
using CardMask = Quarimex.Server.Contracts.Data.Synchronize.Guests.CardMask;
using GuestCategoryBinding = Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestCategoryBinding;
using UserWallet = Quarimex.Server.Contracts.Data.Synchronize.Operational.UserWallet;
using Wallet = Quarimex.Server.Contracts.Data.Synchronize.Settings.Wallet;
using GuestCategory = Quarimex.Server.Contracts.Data.Synchronize.Settings.GuestCategory;
using ComboCategory = Quarimex.Server.Contracts.Data.Synchronize.Settings.ComboCategory;
using LoyaltyCounter = Quarimex.Server.Contracts.Data.Synchronize.Settings.LoyaltyCounter;
using OrganizationSettings = Quarimex.Server.Contracts.Data.Synchronize.Settings.OrganizationSettings;
using MarketingCampaignToWalletBinding = Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignToWalletBinding;
using MarketingCampaignActionConditionBinding = Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding;
using MarketingCampaign = Quarimex.Pos.Domain.BO.MarketingCampaign;
using MarketingCampaignAction = Quarimex.Pos.Domain.BO.MarketingCampaignAction;
using MarketingCampaignCondition = Quarimex.Pos.Domain.BO.MarketingCampaignCondition;
using GuestCounterNum = Quarimex.Server.Contracts.Data.Synchronize.CountersV2.GuestCounterNum;
using UserWalletCounterNum = Quarimex.Server.Contracts.Data.Synchronize.CountersV2.UserWalletCounterNum;

namespace midaRex.Pos.Synchronization.Processor
{
    /// <summary>
    /// Implements IImportProcessor. Besides the session manager, the only per-instance state is a
    /// counter that limits the StaleStateException retry with SQL logging to the first time it is
    /// needed.
    /// </summary>
    public class ImportProcessor : IImportProcessor
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(ImportProcessor));
        private readonly HibernateSessionManager sessionManager;
        /// <summary>
        /// Counts completed runs of RunWithExtendedLoggingOnStaleStateException. While it is zero,
        /// a StaleStateException leads to one retry with SQL logging; once it is above zero, such
        /// exceptions are rethrown at once.
        /// </summary>
        private int staleStateExceptionLoggingCount = 0;

        public ImportProcessor(HibernateSessionManager sessionManager)
        {
            // Fails at construction when no session manager is given, since every import runs
            // through it.
            this.sessionManager = sessionManager ?? throw new ArgumentNullException("sessionManager");
        }

        /// <summary>
        /// Runs the whole import in one transaction via sessionManager.RunTransacted. posSyncMode
        /// may be null, in which case ProcessResponseInternal takes it from the organization
        /// settings. The summary is logged only after RunTransacted returns, so nothing is logged
        /// when the import throws.
        /// </summary>
        public void ProcessResponse(UniformSynchronizeResponse response, PosSyncMode? posSyncMode)
        {
            // Created before the transaction starts, so its stopwatch measures the full import,
            // including a possible second run after a StaleStateException.
            var result = new ProcessResult();
            sessionManager.RunTransacted(
                session =>
                {
                    // Suspends last-modified changes, flush-after-change and add/update logging
                    // for the duration of the import; the using block turns them back on even when
                    // the import throws.
                    using (new SynchronizationMode(session))
                    {
                        try
                        {
                            // ProcessResponseInternal goes through the stale-state wrapper, which
                            // may run it a second time on the same session within this one
                            // transaction.
                            RunWithExtendedLoggingOnStaleStateException(session, s => ProcessResponseInternal(response, s, result, posSyncMode));
                        }
                        catch (Exception)
                        {
                            // The caching repositories may hold entities loaded or changed in the
                            // failed transaction, so they are reset before the exception is
                            // rethrown to the transaction runner.
                            Log.Debug("Resetting all caching repositories...");
                            Repositories.ResetCachingRepositories();

                            throw;
                        }
                    }
                });

            Log.DebugFormat(result.ToString());
        }
        /// <summary>
        /// Settings come first because entity import depends on them: programs, wallets and guest
        /// categories must already exist. The sync mode fallback also reads organization settings
        /// that ProcessSettings may have just replaced.
        /// </summary>
        protected virtual void ProcessResponseInternal(UniformSynchronizeResponse response, ISession session, ProcessResult result,
            PosSyncMode? posSyncMode)
        {
            ProcessSettings(session, response.Settings, result);

            if (!posSyncMode.HasValue)
            {
                // For example, a caller passing null gets the PosSyncMode from the stored
                // organization settings, which already include any change from
                // response.Settings.Organization.
                posSyncMode = OrganizationSettingsManager.GetSettings(session).PosSyncMode;
            }

            SaveEntitiesToDatabase(session, response.Entities, result, posSyncMode.Value, false);
            // Exchange state is written last, so it advances only when every save above completed
            // without throwing. A failure leaves the stored exchange state as it was.
            ExchangeStateHelper.UpdateImportExchangeState(session, response.Entities.EntitiesInfo);
            ExchangeStateHelper.UpdateImportSettingsExchangeState(session, response.Settings.MaxRevision);
        }

        /// <summary>
        /// Imports one batch of entities in dependency order: coupon series before coupons, and
        /// guest bindings before guests. Guests come before everything keyed by guest main server
        /// id, user wallets before their counters, and certificate series before certificates. The
        /// method is public and is also called from ProcessUnconfirmedGuests with
        /// isSingleGuestRequest set to true, which stops any further nesting of unconfirmed guests.
        /// </summary>
        public void SaveEntitiesToDatabase(ISession session, BatchedSynchronizeResponse entities, ProcessResult result, PosSyncMode posSyncMode, bool isSingleGuestRequest)
        {
            // ProcessCoupons throws for a series it cannot find, so the series from the same batch
            // must be stored first.
            ProcessCouponSeries(session, entities.CouponSeries, result);
            ProcessCoupons(session, entities.Coupons, result);

            ProcessCardMasks(session, entities.CardMask, result);

            session.Flush();

            Log.DebugFormat("Processing batched response: {0}.", entities.ToLog());

            session.Flush();

            // Unconfirmed guests arrive as nested batches. They are handled only when POS sync is
            // on and only at the top level, so a nested batch never recurses again.
            if (posSyncMode != PosSyncMode.None && !isSingleGuestRequest)
            {
                LogStartProcessingEntity("unconfirmed guests", entities.UnconfirmedGuests);

                ProcessUnconfirmedGuests(session, entities.UnconfirmedGuests, result, posSyncMode);
                session.Flush();
            }

            LogStartProcessingEntity("guests", entities.Guest);

            // A binding that would give a main server id to a second local guest is settled by
            // moving that guest's orders and cards to the guest already holding the id. Such
            // bindings are left out; only the remaining ones are applied.
            var prefetchedBindings = FixDuplicatedGuestBinding(session, entities.Bindings);
            // Bindings are applied before ProcessGuests so that locally created guests already
            // carry their main server id. ProcessGuests then finds them by main id instead of
            // inserting them again.
            ProcessGuestBindings(session, prefetchedBindings, result);

            // Maps each guest main server id to all card tracks in the batch for that guest; cards
            // without a guest id are left out. ProcessGuests uses this map to find, by one of its
            // cards, a local guest that has no main server id yet. For example, two cards with
            // tracks T1 and T2 for guest G give G -> [T1, T2].
            var cardTracks = entities.MagnetCard
                .Where(x => x.MainServerGuestId.HasValue)
                .GroupBy(x => x.MainServerGuestId.Value)
                .ToDictionary(x => x.Key, v => v.Select(x => x.Track).ToArray());

            ProcessGuests(session, entities.Guest, cardTracks, result, posSyncMode);
            session.Flush();

            // Runs after the guests are flushed, so certificates stored earlier with only a main
            // server guest id can now be given the local guest id.
            FixCertificatesWithNotFilledLocalGuests(session, entities.Guest);

            session.Flush();

            LogStartProcessingEntity("guest referrers", entities.GuestReferrersV2);
            ProcessGuestReferrers(session, entities.GuestReferrersV2);
            session.Flush();

            LogStartProcessingEntity("guest categories", entities.CategoryBinding);

            ProcessGuestCategoryBindings(session, entities.CategoryBinding, result);
            session.Flush();

            LogStartProcessingEntity("guest statistics", entities.GuestStatistics);
            // Read once here and passed on. ProcessSettings ran earlier in the same transaction,
            // so this value reflects the settings imported with this response.
            bool usesCategoryMask = OrganizationSettingsManager.UsesCategoriesMasks(session);
            ProcessGuestsStatistics(session, entities.GuestStatistics, usesCategoryMask);

            LogStartProcessingEntity("user wallets", entities.WalletBalance);

            // The wallets themselves were imported by ProcessSettings; ProcessUserWallet looks
            // them up by id when it creates a user wallet.
            ProcessUserWallets(session, entities.WalletBalance, result);

            session.Flush();

            LogStartProcessingEntity("magnet cards", entities.MagnetCard);

            // Cards are processed after guests so each card can be attached to its local guest by
            // main server id.
            ProcessMagnetCards(session, entities.MagnetCard, result);

            LogStartProcessingEntity("counters", "guest", entities.GuestCounterV2, "userWallet", entities.UserWalletCounterV2);
            // Guest and loyalty counters are keyed by guest main server id. User wallet counters
            // are keyed by user wallet id, so they rely on ProcessUserWallets having run above.
            ProcessCounters(session, entities.GuestCounterV2);
            ProcessCounters(session, entities.UserWalletCounterV2);
            ProcessCounters(session, entities.GuestLoyaltyCounter);
            session.Flush();

            LogStartProcessingEntity("certificates", "series", entities.CertificateSeries, "certificates", entities.Certificates);
            ProcessCertificateSeries(session, entities.CertificateSeries, result);
            // ProcessCertificates looks up a series by id when it creates a certificate, so the
            // series are saved and flushed first.
            ProcessCertificates(session, entities.Certificates, result);
            session.Flush();

            if (posSyncMode != PosSyncMode.None)
            {
                // Only writes to the log: it reports local guests whose link is not yet reported
                // and whose main server id is still empty.
                LogGuestToPosLinksStatistics(session);
            }
        }

        /// <summary>
        /// Writes nothing for an empty array, so entity kinds with no rows stay out of the debug
        /// log.
        /// </summary>
        private static void LogStartProcessingEntity(string entityName, Array entities)
        {
            if (entities.Length > 0)
            {
                Log.Debug($"Processing {entityName} {entities.Length}.");
            }
        }

        /// <summary>
        /// Logs two related arrays under one heading. A null array counts as zero for the check and
        /// prints as an empty value. For example, 3 guest counters and 0 wallet counters log
        /// "Processing counters: guest 3, userWallet 0."
        /// </summary>
        private static void LogStartProcessingEntity(string entitiesScopeName, string entities1Name, Array entities1,
            string entities2Name, Array entities2)
        {
            if ((entities1?.Length ?? 0) + (entities2?.Length ?? 0) > 0)
            {
                Log.Debug($"Processing {entitiesScopeName}: " +
                          $"{entities1Name} {entities1?.Length}, {entities2Name} {entities2?.Length}.");
            }
        }

        /// <summary>
        /// Applies category bindings guest by guest, handing the binding repository a map from
        /// CategoryId to IsDeleted. With category masks enabled nothing happens here, because
        /// categories then travel as a mask in guest statistics. The count is set only when
        /// bindings were actually applied.
        /// </summary>
        private static void ProcessGuestCategoryBindings(ISession session, GuestCategoryBinding[] categoryBindings, ProcessResult result)
        {
            if (!categoryBindings.Any())
            {
                return;
            }

            //categories masks is used
            if (OrganizationSettingsManager.UsesCategoriesMasks(session))
            {
                return;
            }

            // All local categories are loaded once, keyed by id, and shared by every guest's
            // update.
            var guestCategories = Repositories.GuestCategory.GetAll(session).ToDictionary(gc => gc.Id);
            var guests = Repositories.Guest.GetByMainServerIds(session, new HashSet<Guid>(categoryBindings.Select(cb => cb.GuestId)));
            foreach (var bindingsGroup in categoryBindings.GroupBy(b => b.GuestId))
            {
                var guestMainServerId = bindingsGroup.Key;
                var guest = guests[guestMainServerId];
                // ToDictionary throws ArgumentException if one guest carries the same CategoryId
                // twice in this batch.
                var bindings = bindingsGroup.ToDictionary(b => b.CategoryId, v => v.IsDeleted);
                try
                {
                    Repositories.GuestCategoryBinding.UpdateBindings(session, guest, bindings, guestCategories);
                }
                catch (KeyNotFoundException)
                {
                    // The incoming bindings, the known categories and the guest's phone are logged
                    // before the exception is rethrown, so the whole transaction still fails.
                    Log.Error("Error while updating guest category bindings.\r\n" +
                        $"Biz bindings: {bindings.AsString()}\r\nPos categories: {guestCategories.AsString()}\r\n" +
                        $"Guest: {guest.Phone}.");

                    throw;
                }
            }

            result.GuestCategoriesBindingsCount = categoryBindings.Length;
        }

        /// <summary>
        /// ParentEntityId here is the guest's main server id, and all guests are resolved in one
        /// lookup for the whole array. Each metric is converted from the API enum, and all period
        /// values are written in a single call.
        /// </summary>
        private static void ProcessCounters(ISession session, GuestCounterNum[] counters)
        {
            var guests = Repositories.Guest.GetByMainServerIds(session,
                new HashSet<Guid>(counters.Select(cb => cb.ParentEntityId)));
            foreach (var counter in counters)
            {
                var guest = guests[counter.ParentEntityId];
                Repositories.GuestCounterNum.CreateOrUpdateCounterValue(session, guest,
                    CounterConverter.FromApi(counter.Metric),
                    counter.UpdateTime, counter.AllTimeValue, counter.DayValue, counter.WeekValue, counter.MonthValue,
                    counter.QuarterValue, counter.YearValue, counter.WeekBeginValue, counter.MonthBeginValue);
            }
        }

        /// <summary>
        /// Each entry carries CounterId to Value pairs for one guest, which are stored against the
        /// local guest id. ToDictionary throws if one entry repeats a CounterId.
        /// </summary>
        private static void ProcessCounters(ISession session, GuestLoyaltyCounter[] counters)
        {
            var guests = Repositories.Guest.GetByMainServerIds(session,
                new HashSet<Guid>(counters.Select(c => c.MainServerGuestId)));
            foreach (var counter in counters)
            {
                Repositories.GuestLoyaltyCounterRepository.CreateOrUpdate(session, guests[counter.MainServerGuestId].Id,
                    counter.Values.ToDictionary(cv => cv.CounterId, cv => cv.Value));
            }
        }

        /// <summary>
        /// ParentEntityId is the user wallet id, which ProcessUserWallet imports unchanged from the
        /// main server. Wallets are therefore fetched one by one with GetById rather than through a
        /// guest lookup.
        /// </summary>
        private static void ProcessCounters(ISession session, UserWalletCounterNum[] counters)
        {
            foreach (var counter in counters)
            {
                var userWallet = Repositories.UserWallet.GetById(session, counter.ParentEntityId);
                    Repositories.UserWalletCounterNum.CreateOrUpdateCounterValue(session, userWallet,
                        CounterConverter.FromApi(counter.Metric),
                        counter.UpdateTime, counter.AllTimeValue, counter.DayValue, counter.WeekValue, counter.MonthValue,
                        counter.QuarterValue, counter.YearValue, counter.WeekBeginValue, counter.MonthBeginValue);
            }
        }

        /// <summary>
        /// Some certificates may be stored with a main server guest id but no local GuestId; for
        /// each guest in the batch this step fills in the local id. Certificates are grouped by
        /// main server guest id, so a guest is looked up only when it owns such certificates.
        /// </summary>
        private void FixCertificatesWithNotFilledLocalGuests(ISession session, Guest[] guests)
        {
            if (!guests.Any())
            {
                return;
            }

            var certificatesWithNotFilledLocalGuest = Repositories.Certificate.GetAllWithNotFilledLocalGuest(session)
                .GroupBy(c => c.MainServerGuestId)
                .ToDictionary(g => g.Key, g => g.ToArray());

            foreach (var guest in guests)
            {
                if (guest.MainServerId == null)
                {
                    // A guest without a main server id cannot be matched to certificates, so the
                    // whole import is aborted.
                    throw new ArgumentNullException("MainServerId");
                }
                var mainServerId = guest.MainServerId.Value;
                Domain.BO.Certificate.Certificate[] certificates;
                if (certificatesWithNotFilledLocalGuest.TryGetValue(mainServerId, out certificates))
                {
                    var posGuest = Repositories.Guest.GetByMainServerId(session, mainServerId);
                    foreach (var certificate in certificates)
                    {
                        certificate.GuestId = posGuest.Id;
                    }
                }
            }
        }

        /// <summary>
        /// Creates or updates a local guest for every imported guest. A local match is sought by
        /// main server id, then by card track among guests with no main server id, then by phone
        /// among new local guests; if none is found, a new guest is added. Phone changes on
        /// existing guests go through a temporary unique value, so no two rows share a phone at the
        /// same moment during the batch.
        /// </summary>
        private static void ProcessGuests(ISession session, Guest[] guests, Dictionary<Guid, string[]> cardTracks,
            ProcessResult result, PosSyncMode posSyncMode)
        {
            // Guests whose phone is being changed, each paired with the phone to set after all
            // other guests are written.
            var oldPhones = new Dictionary<Domain.BO.Guest, string>();
            // Main server ids of the whole batch. The existing local guests for all of them are
            // fetched in one query.
            var importedMainServerIds = guests.Select(g => g.MainServerId.Value).ToHashSet();
            var posGuests = Repositories.Guest.TryGetByMainServerIds(session, importedMainServerIds);
            // Phones currently held by the matched local guests. TryGetMainServerIdsByPhones
            // returns, for each of them, which main server id (possibly none) owns it locally.
            var importedPhones = posGuests.Where(g => !g.Value.Phone.IsNullOrWhiteSpace()).Select(g => g.Value.Phone).ToHashSet();
            var mainServerIdsByPhones = Repositories.Guest.TryGetMainServerIdsByPhones(session, importedPhones);
            // Phones of new local guests. When no other match exists, an imported guest whose
            // phone is in this set is matched to that local guest.
            var newImportedPhones = new HashSet<string>(Repositories.Guest.GetNewGuestsPhones(session));

            // Tracks the outcome per imported main server id for the final log: null until
            // processed, true when created, false when updated. For example, ids A, B and C with A
            // created, B updated and an exception on C log one new (A), one updated (B) and one
            // failed (C).
            var successfullyImportedMainServerIds = importedMainServerIds.ToDictionary(id => id, _ => (bool?)null);

            try
            {
                // OrderBy puts false before true. Guests whose phone is not held locally by
                // another main server id are therefore handled first, and guests that collide with
                // an existing phone come last.
                foreach (var guest in guests.OrderBy(guest => IsGuestWithPhoneAndOtherMainServerIdExists(mainServerIdsByPhones, guest)))
                {
                    if (!guest.MainServerId.HasValue)
                    {
                        throw new InvalidOperationException("Incorrect guest without MainServerId was received from main server: " +
                            $"{guest.Name} {guest.LastName}.");
                    }

                    var importedMainServerId = guest.MainServerId.Value;
                    var posGuest = posGuests.GetValueOrDefault(importedMainServerId);
                    // A guest unknown by main server id may still exist locally without one, so
                    // its cards are searched by track. The match is accepted only if that local
                    // guest has no main server id yet.
                    if (posGuest == null && cardTracks.ContainsKey(importedMainServerId))
                    {
                        var guestWithoutMainServerId = Repositories.MagnetCard.TryGetGuestIdByTrackList(session, cardTracks[importedMainServerId],
                            false);
                        if (guestWithoutMainServerId != null)
                        {
                            var foundGuest = Repositories.Guest.GetById(session, guestWithoutMainServerId.Value);
                            if (foundGuest.MainServerId == null)
                            {
                                posGuest = foundGuest;
                            }
                        }
                    }
                    if (posGuest == null)
                    {
                        // A local guest whose phone is in newImportedPhones is reused instead of
                        // adding a second guest with the same phone.
                        if (newImportedPhones.Contains(guest.Phone) && guest.Phone != null)
                            posGuest = Repositories.Guest.GetByPhone(session, guest.Phone);
                    }
                    if (posGuest == null)
                    {
                        // The phone is set before UpdateFromDto; the converter then fills the
                        // remaining fields, including the MainServerId checked next.
                        posGuest = new Domain.BO.Guest { Phone = guest.Phone };

                        GuestConverter.UpdateFromDto(posGuest, guest, AbstractSynchronizeService.LastModifiedHashMain);

                        // After conversion the guest must carry one of the batch's main server
                        // ids; anything else aborts the import.
                        if (!posGuest.MainServerId.HasValue || !successfullyImportedMainServerIds.ContainsKey(posGuest.MainServerId.Value))
                        {
                            throw new InvalidOperationException($"Guest {posGuest.MainServerId} was not found in importedMainServerIds.");
                        }

                        successfullyImportedMainServerIds[posGuest.MainServerId.Value] = true;

                        Repositories.Guest.Add(session, posGuest);
                        result.NewGuestsCount++;

                        if (posSyncMode != PosSyncMode.None)
                        {
                            // New guests received while POS sync is on get a link with status
                            // Accepted.
                            Repositories.GuestToPosLink.AddOrUpdateLink(session, posGuest, GuestToPosLinkStatus.Accepted);
                        }
                    }
                    else
                    {
                        var postponedUpdate = false;

                        // An empty local phone is simply taken over. A different phone is replaced
                        // by a fresh Guid string and the real value is queued in oldPhones. For
                        // example, if guests X and Y swap phones P and Q in one batch, both hold
                        // Guid strings until the second pass sets Q and P.
                        if (posGuest.Phone == null)
                        {
                            posGuest.Phone = guest.Phone;
                        }
                        else if (posGuest.Phone != guest.Phone)
                        {
                            oldPhones.Add(posGuest, guest.Phone);

                            posGuest.Phone = Guid.NewGuid().ToString();
                            postponedUpdate = true;
                        }

                        GuestConverter.UpdateFromDto(posGuest, guest, AbstractSynchronizeService.LastModifiedHashMain);

                        if (!posGuest.MainServerId.HasValue || !successfullyImportedMainServerIds.ContainsKey(posGuest.MainServerId.Value))
                        {
                            throw new InvalidOperationException($"Guest {posGuest.MainServerId} was not found in importedMainServerIds.");
                        }

                        successfullyImportedMainServerIds[posGuest.MainServerId.Value] = false;

                        // Each active card of the guest takes the guest's IsDeleted value, so a
                        // guest deleted on the main server also has its active cards marked
                        // deleted.
                        foreach (var magnetCard in Repositories.MagnetCard.GetActiveCardsByGuest(session, posGuest.Id))
                        {
                            magnetCard.IsDeleted = posGuest.IsDeleted;
                            Repositories.MagnetCard.Update(session, magnetCard);
                        }

                        Repositories.Guest.Update(session, posGuest);

                        // Flushing at once writes the temporary phone before a later guest in the
                        // batch may take over the old one.
                        if (postponedUpdate)
                        {
                            session.Flush();
                        }

                        result.UpdatedGuestsCount++;
                    }
                }

                // Second pass, after every guest has been written: the queued phones are set. The
                // flush before each update writes the previous change first, so phones move one at
                // a time.
                foreach (var oldPhone in oldPhones)
                {
                    session.Flush();
                    oldPhone.Key.Phone = oldPhone.Value;
                    Repositories.Guest.Update(session, oldPhone.Key);
                }
            }
            finally
            {
                // Runs even when a guest fails, listing the created, updated and unprocessed main
                // server ids.
                Log.Debug($"Imported new guests ({successfullyImportedMainServerIds.Values.Count(v => v == true)}: " +
                          $"{string.Join(",", successfullyImportedMainServerIds.Where(kv => kv.Value == true).Select(g => g.Key))})");
                Log.Debug($"Imported updated guests ({successfullyImportedMainServerIds.Values.Count(v => v == false)}: " +
                          $"{string.Join(",", successfullyImportedMainServerIds.Where(kv => kv.Value == false).Select(g => g.Key))})");
                Log.Debug($"Failed to import guests ({successfullyImportedMainServerIds.Values.Count(v => !v.HasValue)}: " +
                          $"{string.Join(",", successfullyImportedMainServerIds.Where(kv => !kv.Value.HasValue).Select(g => g.Key))})");
            }
        }

        /// <summary>
        /// Returns true when the imported guest's phone already belongs locally to a guest with a
        /// different main server id, or with none. Returns false for an empty or unknown phone. For
        /// example, if phone P is held by main id M1, an imported guest M2 with phone P gives true
        /// and guest M1 gives false.
        /// </summary>
        private static bool IsGuestWithPhoneAndOtherMainServerIdExists(IDictionary<string, Guid?> currentPhonesAndMainIds, Guest importedGuest)
        {
            if (importedGuest.Phone.IsNullOrEmpty())
            {
                return false;
            }

            if (!currentPhonesAndMainIds.ContainsKey(importedGuest.Phone))
            {
                return false;
            }

            var currentMainServerId = currentPhonesAndMainIds[importedGuest.Phone];
            if (currentMainServerId == null)
            {
                return true; //сертификатовый гость
            }

            var importedMainServerId = importedGuest.MainServerId;
            return currentMainServerId != importedMainServerId;
        }

        /// <summary>
        /// Copies guest statistics onto local guests. When category masks are in use, the masks of
        /// all non-deleted local categories are combined with OR, and a nonzero incoming mask that
        /// shares no bit with the result aborts the import. For example, local masks 1 and 4 give
        /// 5: an incoming 2 fails (2 &amp; 5 = 0), 6 passes (6 &amp; 5 = 4) and 0 always passes.
        /// </summary>
        private static void ProcessGuestsStatistics(ISession session, GuestStatistics[] guestDtos, bool usesMasks)
        {
            var guests = Repositories.Guest.GetByMainServerIds(session,
                new HashSet<Guid>(guestDtos.Select(cb => cb.MainServerId)));
            long existingCategroriesMask = 0;

            if (usesMasks && guestDtos.Any())
            {
                // The mask query runs only when masks are used and there is at least one statistic
                // to check.
                var categoriesMasks = session.QueryOver<Domain.BO.GuestCategory>()
                    .Where(gc => !gc.IsDeleted)
                    .Select(gc => gc.Mask)
                    .List<long>();
                foreach (var categoryMask in categoriesMasks)
                {
                    existingCategroriesMask |= categoryMask;
                }
            }

            foreach (var newStat in guestDtos)
            {
                var guest = guests[newStat.MainServerId];
                if (usesMasks && newStat.CategoriesMask != 0 && (newStat.CategoriesMask & existingCategroriesMask) == 0)
                {
                    throw new InvalidOperationException($"Guest categories not found for guest {guest} by new mask " +
                        $"{newStat.CategoriesMask}. Missing categories mask: {guest.CategoriesMask & existingCategroriesMask}.");
                }

				GuestConverter.UpdateFromDto(guest, newStat);

                Repositories.Guest.Update(session, guest);
            }
        }

        /// <summary>
        /// Every user wallet must carry a guest main server id. All guests are fetched in one
        /// lookup before the wallets are imported one by one.
        /// </summary>
        private static void ProcessUserWallets(ISession session, ICollection<UserWallet> userWalletDtos, ProcessResult result)
        {
            var guests = Repositories.Guest.GetByMainServerIds(session,
                new HashSet<Guid>(userWalletDtos.Select(cb => cb.MainServerGuestId.Value)));
            foreach (var userWalletDto in userWalletDtos)
            {
                var guest = guests[userWalletDto.MainServerGuestId.Value];

                ProcessUserWallet(session, userWalletDto, guest, result);
            }
        }

        /// <summary>
        /// Groups cards by guest main server id so each guest is resolved once and its cards are
        /// handled together. A card without a guest id throws InvalidOperationException on .Value.
        /// </summary>
        private static void ProcessMagnetCards(ISession session, ICollection<MagnetCard> magnetCardDtos, ProcessResult result)
        {
            var guests = Repositories.Guest.GetByMainServerIds(session, new HashSet<Guid>(magnetCardDtos.Select(cb => cb.MainServerGuestId.Value)));
            foreach (var magnetCardsGroup in magnetCardDtos.GroupBy(mc => mc.MainServerGuestId.Value))
            {
                var guest = guests[magnetCardsGroup.Key];
                ProcessMagnetCards(session, magnetCardsGroup.ToArray(), guest, result);
            }
        }

        /// <summary>
        /// A user wallet is matched by its id, which is the main server's id. A new one is imported
        /// against the wallet stored from settings; an existing one takes the balance, the deleted
        /// flag and a new revision. The result counters change only when a result is passed in.
        /// </summary>
        private static void ProcessUserWallet(ISession session, UserWallet userWalletDto, Domain.BO.Guest guest, ProcessResult result)
        {
            var userWallet = Repositories.UserWallet.TryGetById(session, userWalletDto.Id);
            if (userWallet == null)
            {
                var wallet = Repositories.Wallet.GetById(session, userWalletDto.WalletId);
                Repositories.UserWallet.Import(session, userWalletDto.Id, guest, wallet, userWalletDto.Balance,
                    AbstractSynchronizeService.LastModifiedHashMain, userWalletDto.IsDeleted);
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
                userWallet.Revision = RevisionGenerator.GetOrInitRevisionIgnoringCache();
                Repositories.UserWallet.Update(session, userWallet);

                if (result != null)
                {
                    result.UpdatedUserWalletsCount++;
                }
            }
        }

        /// <summary>
        /// Upserts wallets by id. Each wallet must point to a program that exists locally, which
        /// ProcessSettings provides by importing and flushing programs first; a missing program
        /// throws and aborts the transaction.
        /// </summary>
        private static void ProcessWallets(ISession session, IEnumerable<Wallet> walletDtos)
        {
            foreach (var walletDto in walletDtos)
            {
                var wallet = Repositories.Wallet.TryGetById(session, walletDto.Id);
                var isNewWallet = wallet == null;

                wallet = wallet ?? new Domain.BO.Wallet();
                wallet.Id = walletDto.Id;
                wallet.IsActive = walletDto.IsActive;
                var program = Repositories.Program.TryGetById(session, walletDto.ProgramId);
                wallet.Program = program ?? throw new InvalidOperationException($"Wallet to Program binding ({walletDto.Id}, {walletDto.ProgramId}) was not saved due to unresolved reference.");

                if (isNewWallet)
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
        /// Handles bindings whose main server id is already used by a different local guest. The
        /// orders and cards of the guest named by PosId are moved to the guest holding that main
        /// id, and the cards take that guest's deleted state. The PosId guest is then marked dirty
        /// and given the main id. Such bindings are left out of the result, and the others are
        /// returned for ProcessGuestBindings.
        /// </summary>
        private static Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestBinding[] FixDuplicatedGuestBinding(ISession session,
            GuestBinding[] newBindings)
        {
            var bindingsToImport = new List<GuestBinding>();
            foreach (var newBinding in newBindings)
            {
                var existingGuestWithCurrentMainId = Repositories.Guest.TryGetByMainServerId(session, newBinding.MainServerId);
                if (existingGuestWithCurrentMainId != null && existingGuestWithCurrentMainId.Id != newBinding.PosId)
                {
                    //Нашли гостя, с тем же мейнсерверидом, но другим посайди в базе.

                    //  Замен все заказы и связки с картами на наего нового гостя
                    Log.WarnFormat("Cannot apply guest binding PosId={0}, MainId={1}. " +
                                   "Existing guest with PosId={2} is already referenced on this main id.",
                        newBinding.PosId, newBinding.MainServerId, existingGuestWithCurrentMainId.Id);

                    var oldGuest = Repositories.Guest.GetById(session, newBinding.PosId);
                    oldGuest.IsDirty = true;
                    oldGuest.MainServerId = newBinding.MainServerId;

                    var orders = Repositories.Order.GetByGuestId(oldGuest.Id);
                    foreach (var order in orders)
                    {
                        order.GuestId = existingGuestWithCurrentMainId.Id;
                        Repositories.Order.Update(order);
                    }

                    var magnetCards = Repositories.MagnetCard.GetCardsForGuests(session, new[] { oldGuest.Id });
                    foreach (var magnetCard in magnetCards)
                    {
                        magnetCard.Guest = existingGuestWithCurrentMainId;
                        magnetCard.IsDeleted = existingGuestWithCurrentMainId.IsDeleted;

                        Repositories.MagnetCard.Update(session, magnetCard);
                    }

                    Repositories.Guest.Update(session, oldGuest);
                }
                else
                {
                    bindingsToImport.Add(newBinding);
                }
            }

            // A flush is needed only when at least one binding was moved, so the reassignments
            // reach the database before the remaining bindings and guests are written.
            if (newBindings.Length != bindingsToImport.Count)
            {
                session.Flush();
            }
            return bindingsToImport.ToArray();
        }

        private static void ProcessGuestBindings(ISession session, GuestBinding[] bindings, ProcessResult result)
        {
            foreach (var binding in bindings)
            {
                ProcessGuestBinding(session, binding);
            }
            // The count is added to, so nested calls for unconfirmed guests add to the same total.
            result.BindingsCount += bindings.Length;
        }

        /// <summary>
        /// Gives the local guest named by PosId its main server id, so later steps of the batch
        /// find it by that id.
        /// </summary>
        private static void ProcessGuestBinding(ISession session, GuestBinding binding)
        {
            var posGuest = Repositories.Guest.GetById(session, binding.PosId);
            posGuest.MainServerId = binding.MainServerId;
            posGuest.LastModifiedHash = AbstractSynchronizeService.LastModifiedHashMain;
            Repositories.Guest.Update(session, posGuest);
        }

        /// <summary>
        /// Upserts cards by id. The guest argument is used only when a card is new; existing cards
        /// take their fields from MagnetCardConverter.
        /// </summary>
        private static void ProcessMagnetCards(ISession session, MagnetCard[] magnetCards, Domain.BO.Guest guest, ProcessResult result)
        {
            if (!magnetCards.Any())
            {
                return;
            }

            foreach (var magnetCard in magnetCards)
            {
                var isUpdated = false;

                var posMagnetCard = Repositories.MagnetCard.TryGetById(session, magnetCard.Id);
                
                if (posMagnetCard == null)
                {
                    posMagnetCard = new Domain.BO.MagnetCard(magnetCard.Id, magnetCard.Track, magnetCard.Number,
                        guest, magnetCard.IsDeleted, AbstractSynchronizeService.LastModifiedHashMain);
                }
                else
                {
                    isUpdated = true;
                }

                if (isUpdated)
                {
                    MagnetCardConverter.UpdatePosMagnetCard(posMagnetCard, magnetCard, AbstractSynchronizeService.LastModifiedHashMain);
                    Repositories.MagnetCard.Update(session, posMagnetCard);
                    result.UpdatedMagnetCardsCount++;
                }
                else
                {
                    Repositories.MagnetCard.Add(session, posMagnetCard);
                    result.NewMagnetCardsCount++;
                }
            }
        }

        /// <summary>
        /// Imports settings in dependency order: organization settings, programs (flushed),
        /// marketing campaigns with their bindings, combo categories, loyalty counters and wallets
        /// (flushed). Campaign-to-wallet bindings and guest categories (flushed) follow, then API
        /// clients last. Campaigns and wallets look up programs, and campaign-to-wallet bindings
        /// look up both campaigns and wallets, so each group is written before the next one looks
        /// it up.
        /// </summary>
        private void ProcessSettings(ISession session, SynchronizeSettingsResponse settingsResponse, ProcessResult result)
        {
            var organizationSettings = settingsResponse.Organization;
            // Organization settings are optional in a response; when they are absent, the stored
            // ones are kept.
            if (organizationSettings != null)
            {
                ProcessCommonSettings(session, organizationSettings);
            }

            foreach (var program in settingsResponse.ProgramsNotNull)
            {
                ProcessProgram(session, program);
            }
            result.ProgramsCount += settingsResponse.ProgramsNotNull.Count();
            session.Flush();

            foreach (var mc in settingsResponse.MarketingCampaignsNotNull)
            {
                ProcessMarketingCampaign(session, mc);
            }
            result.MarketingCampaignsCount += settingsResponse.MarketingCampaignsNotNull.Count();

            foreach (var mainCategory in settingsResponse.ComboCategoriesNotNull)
            {
                ProcessComboCategory(session, mainCategory);
            }

            foreach (var posCounter in settingsResponse.LoyaltyCounters)
            {
                ProcessLoyaltyCounter(session, posCounter);
            }

            ProcessWallets(session, settingsResponse.WalletsNotNull);
            result.WalletsCount += settingsResponse.WalletsNotNull.Count();
            session.Flush();

            ProcessMarketingCampaignToWalletBindings(session, settingsResponse.MarketingCampaignToWalletBindingsNotNull);
            result.MarketingCampaignToWalletBindingCount += settingsResponse.MarketingCampaignToWalletBindingsNotNull.Count();

            // A null category list is treated as empty, and the count then adds zero.
            ProcessGuestCategories(session, settingsResponse.GuestCategories ?? Array.Empty<GuestCategory>());
            result.GuestCategoriesCount += settingsResponse.GuestCategories?.Length ?? 0;
            session.Flush();

            ProcessApiClients(session, settingsResponse.ApiClients);
        }

        /// <summary>
        /// Creates the settings row when there is none, then copies the DTO onto it before saving
        /// through the manager.
        /// </summary>
        private void ProcessCommonSettings(ISession session, OrganizationSettings organizationSettingsDto)
        {
            var organizationSettings = OrganizationSettingsManager.TryGetSettings(session) ?? new Domain.BO.OrganizationSettings();
            OrganizationSettingsConverter.UpdateFromDto(organizationSettings, organizationSettingsDto);
            OrganizationSettingsManager.UpdateSettings(session, organizationSettings, Log);
        }

        /// <summary>
        /// Upserts a campaign by id under its program, which must already exist, then syncs the
        /// campaign's action and condition bindings. Regular, overdraft and registration bindings
        /// are merged into one list, with null overdraft or registration arrays counting as empty.
        /// Returns the stored campaign.
        /// </summary>
        internal static MarketingCampaign ProcessMarketingCampaign(ISession session, Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaign mainMc)
        {
            var campaign = Repositories.MarketingCampaign.TryGetById(session, mainMc.Id);
            var isNewCampaign = campaign == null;
            if (campaign == null)
            {
                campaign = new Domain.BO.MarketingCampaign();
            }
            var parentProgram = Repositories.Program.TryGetById(session, mainMc.ProgramId);
            if (parentProgram == null)
            {
                throw new InvalidOperationException($"MarketingCampaign to Program ({mainMc.Id}, {mainMc.ProgramId}) " +
                    "was not saved due to unresolved reference.");
            }

            MarketingCampaignConverter.UpdateFromDto(campaign, mainMc, parentProgram);

            if (isNewCampaign)
            {
                Repositories.MarketingCampaign.Add(session, campaign);
            }
            else
            {
                Repositories.MarketingCampaign.Update(session, campaign);
            }

            SaveBindings(session, campaign, mainMc.Bindings.Concat(mainMc.OverdraftBindings  ?? Array.Empty<MarketingCampaignActionConditionBinding>())
                .Concat(mainMc.RegistrationBindings ?? Array.Empty<MarketingCampaignActionConditionBinding>()));
            return campaign;
        }

        /// <summary>
        /// Upserts a combo category by id, copying only its name and deleted flag.
        /// </summary>
        private static void ProcessComboCategory(ISession session, ComboCategory category)
        {
            var posCategory = Repositories.ComboCategory.TryGetById(session, category.Id);
            var isNewCategory = posCategory == null;
            posCategory = posCategory ?? new Domain.BO.ComboCategory(category.Id);

            posCategory.Name = category.Name;
            posCategory.IsDeleted = category.IsDeleted;
            if (isNewCategory)
            {
                Repositories.ComboCategory.Add(session, posCategory);
            }
            else
            {
                Repositories.ComboCategory.Update(session, posCategory);
            }
        }

        /// <summary>
        /// Only adds counters that do not exist yet; the period of an existing counter is left as
        /// stored.
        /// </summary>
        private static void ProcessLoyaltyCounter(ISession session, LoyaltyCounter counter)
        {
            if (!Repositories.LoyaltyCounter.Exists(session, counter.CounterId))
            {
                Repositories.LoyaltyCounter.Add(session,
                    new Domain.BO.Counter.LoyaltyCounter(counter.CounterId, CounterConverter.FromApi(counter.Period)));
            }
        }

        /// <summary>
        /// Sets or clears each guest's referrer. ReferrerId is a main server id and is turned into
        /// the referrer's local id, so the referrer must already exist locally; a null ReferrerId
        /// clears the link.
        /// </summary>
        private static void ProcessGuestReferrers(ISession session, GuestReferrer[] guestReferrers)
        {
            var guests = Repositories.Guest.GetByMainServerIds(session,
                new HashSet<Guid>(guestReferrers.Select(g => g.GuestId)));
            foreach (var newReferrerInfo in guestReferrers)
            {
                var guest = guests[newReferrerInfo.GuestId];
                guest.ReferrerId = newReferrerInfo.ReferrerId != null
                    ? Repositories.Guest.GetByMainServerId(session, newReferrerInfo.ReferrerId.Value).Id
                    : (Guid?)null;
                Repositories.Guest.Update(session, guest);
            }
        }

        /// <summary>
        /// Makes the campaign's bindings match the imported list by id. Matching bindings are
        /// updated together with their actions and conditions, and bindings missing from the import
        /// are deleted with all of theirs. Imported bindings that are left over are created.
        /// SingleOrDefault throws if two imported bindings share an id.
        /// </summary>
        private static void SaveBindings(ISession session, MarketingCampaign campaign,
            IEnumerable<MarketingCampaignActionConditionBinding> bindings)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            // A copy, so matched bindings can be removed from it; whatever remains after the loop
            // is new.
            var importedBindings = new List<MarketingCampaignActionConditionBinding>(bindings);
            for (int index = 0; index < campaign.Bindings.Count; index++)
            {
                var boBinding = campaign.Bindings[index];
                var dtoBinding = importedBindings.SingleOrDefault(x => x.Id == boBinding.Id);

                if (dtoBinding != null)
                {
                    MarketingCampaignConverter.UpdateFromDto(boBinding, dtoBinding, campaign);

                    SaveActionsAndConditions(session, dtoBinding, boBinding);

                    session.Update(boBinding);

                    importedBindings.Remove(dtoBinding);
                }
                else
                {
                    // After RemoveAt, the next binding moves into this index, so index is
                    // decremented to look at it again. For example, with bindings A, B, C and B
                    // missing from the import, B is removed at index 1, index goes back to 0 and
                    // then up to 1, which now holds C.
                    campaign.Bindings.RemoveAt(index);

                    foreach (var action in boBinding.Actions)
                    {
                        session.Delete(action);
                    }
                    foreach (var condition in boBinding.Conditions)
                    {
                        session.Delete(condition);
                    }

                    session.Delete(boBinding);
                    index--;
                }
            }

            foreach (var dtoBinding in importedBindings)
            {
                // A new binding is saved before its actions and conditions, so they are created
                // against a stored binding.
                var boBinding = new Domain.BO.MarketingCampaignActionConditionBinding();

                MarketingCampaignConverter.UpdateFromDto(boBinding, dtoBinding, campaign);

                campaign.Bindings.Add(boBinding);
                session.Save(boBinding);

                SaveActionsAndConditions(session, dtoBinding, boBinding);
            }

            // Flushes so the campaign's bindings are written before the next campaign or settings
            // step.
            session.Flush();
        }

        /// <summary>
        /// Applies the same match-by-id pass to the binding's actions and then to its conditions:
        /// matches are updated, local items missing from the import are deleted, and the rest are
        /// created. Afterwards the factory for the binding's section adjusts actions and
        /// conditions. Guest and Overdraft share the order factory, Registration has its own, and
        /// any other section throws ArgumentOutOfRangeException.
        /// </summary>
        private static void SaveActionsAndConditions(ISession session, MarketingCampaignActionConditionBinding dtoBinding,
            Domain.BO.MarketingCampaignActionConditionBinding boBinding)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            var importedActions = dtoBinding.Actions.ToList();
            for (int index = 0; index < boBinding.Actions.Count; index++)
            {
                var boAction = boBinding.Actions[index];
                var dtoAction = importedActions.SingleOrDefault(x => x.Id == boAction.Id);

                if (dtoAction != null)
                {
                    MarketingCampaignConverter.UpdateFromDto(boAction, dtoAction, boBinding);

                    session.Update(boAction);

                    importedActions.Remove(dtoAction);
                }
                else
                {
                    // As in SaveBindings, the next action has moved into this index, so index is
                    // decremented to recheck it.
                    boBinding.Actions.RemoveAt(index);

                    session.Delete(boAction);

                    index--;
                }
            }

            foreach (var dtoAction in importedActions)
            {
                var boAction = new MarketingCampaignAction();

                MarketingCampaignConverter.UpdateFromDto(boAction, dtoAction, boBinding);

                boBinding.Actions.Add(boAction);
                session.Save(boAction);
            }

            var importedConditions = dtoBinding.Conditions.ToList();
            for (int index = 0; index < boBinding.Conditions.Count; index++)
            {
                var boCondition = boBinding.Conditions[index];
                var dtoCondition = importedConditions.SingleOrDefault(x => x.Id == boCondition.Id);

                if (dtoCondition != null)
                {
                    MarketingCampaignConverter.UpdateFromDto(boCondition, dtoCondition, boBinding);

                    session.Update(boCondition);

                    importedConditions.Remove(dtoCondition);
                }
                else
                {
                    boBinding.Conditions.RemoveAt(index);
                    session.Delete(boCondition);
                    index--;
                }
            }

            foreach (var dtoCondition in importedConditions)
            {
                var boCondition = new MarketingCampaignCondition();

                MarketingCampaignConverter.UpdateFromDto(boCondition, dtoCondition, boBinding);

                boBinding.Conditions.Add(boCondition);
                session.Save(boCondition);
            }

            // Runs after both lists have reached their final state, so the factory sees the full
            // set of actions and conditions.
            switch (dtoBinding.Section)
            {
                case ActionConditionSection.Guest:
                case ActionConditionSection.Overdraft:
                    OrderActionConditionFactory.UpdateActionsAndConditions(boBinding.Conditions, boBinding.Actions);
                    break;

                case ActionConditionSection.Registration:
                    RegistrationActionConditionFactory.UpdateActionsAndConditions(boBinding.Conditions, boBinding.Actions);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Sets campaign-to-wallet links. A link whose campaign or wallet is not stored locally is
        /// logged with the missing ids and skipped rather than aborting the import. For example,
        /// with campaign C missing and wallet W present the warning lists C; with both missing it
        /// lists C and W joined together.
        /// </summary>
        private static void ProcessMarketingCampaignToWalletBindings(ISession session,
            IEnumerable<MarketingCampaignToWalletBinding> marketingCampaignToWalletBindings)
        {
            foreach (var binding in marketingCampaignToWalletBindings)
            {
                var marketingCampaign = Repositories.MarketingCampaign.TryGetById(session, binding.MarketingCampaignId);
                var wallet = Repositories.Wallet.TryGetById(session, binding.WalletId);
                if (marketingCampaign == null || wallet == null)
                {
                    var missingPart = string.Empty;
                    if (marketingCampaign == null)
                    {
                        missingPart += binding.MarketingCampaignId;
                    }

                    if (wallet == null)
                    {
                        missingPart += binding.WalletId;
                    }

                    Log.WarnFormat("MarketingCampaignToWalletBinding ({0}, {1}) was not saved due to unresolved references {2}.",
                        binding.MarketingCampaignId, binding.WalletId, missingPart);
                    continue;
                }

                Repositories.MarketingCampaignToWalletBinding.SetBinding(session, marketingCampaign, wallet);
            }
        }

        /// <summary>
        /// Upserts a program by id, copying every field from the DTO, and returns the stored
        /// program.
        /// </summary>
        internal static Domain.BO.Program ProcessProgram(ISession session, Quarimex.Server.Contracts.Data.Synchronize.Settings.Program programDto)
        {
            var program = Repositories.Program.TryGetById(session, programDto.Id);
            var isNewProgram = program == null;
            if (program == null)
            {
                program = new Domain.BO.Program();
            }

            program.Id = programDto.Id;
            program.Name = programDto.Name;
            program.ProgramType = ProgramTypeConverter.ToBo(programDto.ProgramType);
            program.IsActive = programDto.IsActive;
            program.IsSendSms = programDto.IsSendSms;
            program.IsSendPush = programDto.IsSendPush;
            program.PushEndpointId = programDto.PushEndpointId;
            program.ServiceFrom = programDto.ServiceFrom;
            program.ServiceTo = programDto.ServiceTo;
            program.Comment = programDto.Comment;
            program.HasWelcomeBonus = programDto.HasWelcomeBonus;
            program.WelcomeBonusSum = programDto.WelcomeBonusSum;
            program.IsExchangeRateEnabled = programDto.IsExchangeRateEnabled;
            program.RefillType = programDto.RefillType;

            if (isNewProgram)
            {
                Repositories.Program.Add(session, program);
            }
            else
            {
                Repositories.Program.Update(session, program);
            }

            return program;
        }

        /// <summary>
        /// Upserts guest categories by id. With masks in use, a changed mask on an existing
        /// category is logged unless the stored mask is 0. UpdateMask receives the new mask and the
        /// mask mode in either case.
        /// </summary>
        private static void ProcessGuestCategories(ISession session, IEnumerable<GuestCategory> guestCategoriesDtos)
        {
            bool usesCategoryMask = OrganizationSettingsManager.UsesCategoriesMasks(session);

            foreach (var category in guestCategoriesDtos)
            {
                var bizCategory = Repositories.GuestCategory.TryGetById(session, category.Id);
                var isNewCategory = bizCategory == null;

                if (isNewCategory)
                {
                    bizCategory = new Domain.BO.GuestCategory(category.Id, category.Name);
                }
                else if (usesCategoryMask && bizCategory.Mask != category.Mask && bizCategory.Mask != 0)
                {
                    Log.Warn($"Guest category mask changed from {bizCategory.Mask} to {category.Mask}. Old category: {bizCategory}");
                }

                bizCategory.UpdateMask(category.Mask, usesCategoryMask);
                bizCategory.IsActive = category.IsActive;
                bizCategory.IsDefaultForNewGuests = category.IsDefaultForNewGuests;
                bizCategory.IsDeleted = category.IsDeleted;

                if (isNewCategory)
                {
                    Repositories.GuestCategory.Add(session, bizCategory);
                }
                else
                {
                    Repositories.GuestCategory.Update(session, bizCategory);
                }

                // If server is not using guest category mask (old version) categories can be deleted physically so we must
                // delete old bindings physically too (deleted category can be created again with another id).
                if (!usesCategoryMask && !isNewCategory && bizCategory.IsDeleted)
                {
                    Repositories.GuestCategoryBinding.PhysicallyDeleteBindingsByCategory(session, bizCategory.Id);
                }
            }
        }

        private static void ProcessApiClients(ISession session, IEnumerable<ApiClientLoginEntry> apiClients)
        {
            // Makes local API clients match the imported list by user name: missing ones are
            // added, a changed password hash is updated, and any local client not in the list is
            // removed. ToDictionary throws if two local clients share a user name.
            var existingApiClients = Repositories.ApiClient.GetAll(session).ToDictionary(ac => ac.UserName);
            foreach (var acDto in apiClients)
            {
                if (acDto == null)
                    throw new ArgumentNullException("acDto");

                Domain.BO.ApiClient existingApiClient;
                if (existingApiClients.TryGetValue(acDto.UserName, out existingApiClient))
                {
                    if (existingApiClient.PasswordHash != acDto.PasswordHash)
                    {
                        existingApiClient.PasswordHash = acDto.PasswordHash;
                        Repositories.ApiClient.Update(session, existingApiClient);
                    }

                    // Removing the matched entry leaves only clients absent from the import for
                    // the removal loop. For example, with local clients a and b and an import of a
                    // and c, a stays (updated if its hash changed), c is added and b is removed.
                    existingApiClients.Remove(acDto.UserName);
                }
                else
                {
                    Repositories.ApiClient.Add(session,
                        new Domain.BO.ApiClient(acDto.UserName, acDto.PasswordHash));
                }
            }

            foreach (var existingApiClient in existingApiClients.Values)
            {
                Repositories.ApiClient.Remove(session, existingApiClient);
            }
        }

        /// <summary>
        /// Upserts coupon series by id. A new series gets its name and creation time through the
        /// constructor, while an existing one has both overwritten.
        /// </summary>
        private static void ProcessCouponSeries(ISession session, CouponSeries[] couponsResponse, ProcessResult result)
        {
            var newCouponSerieCount = 0;
            var updatedCouponSerieCount = 0;

            foreach (var mainCouponSerie in couponsResponse)
            {
                var posCouponSerie = Repositories.CouponSeries.TryGetById(session, mainCouponSerie.Id);
                if (posCouponSerie == null)
                {
                    posCouponSerie = new Domain.BO.Coupon.CouponSeries(mainCouponSerie.Id, mainCouponSerie.Name,
                        mainCouponSerie.WhenCreated);
                    newCouponSerieCount += 1;
                    Repositories.CouponSeries.Add(session, posCouponSerie);
                }
                else
                {
                    posCouponSerie.Name = mainCouponSerie.Name;
                    posCouponSerie.WhenCreated = mainCouponSerie.WhenCreated;
                    updatedCouponSerieCount += 1;
                    Repositories.CouponSeries.Update(session, posCouponSerie);
                }
            }

			// These totals are assigned rather than added, so a later SaveEntitiesToDatabase call
			// with the same result, such as one for a nested unconfirmed-guest batch, replaces
			// them.
			result.NewCouponSeriesCount = newCouponSerieCount;
            result.UpdatedCouponSeriesCount = updatedCouponSerieCount;
        }

        /// <summary>
        /// Coupons are grouped by series so each series is looked up once. The series is passed
        /// only when a coupon is created; existing coupons take the deleted flag, the reusable flag
        /// and the activation time.
        /// </summary>
        private static void ProcessCoupons(ISession session, Server.Contracts.Data.Synchronize.Coupons.Coupon[] couponsResponse, ProcessResult result)
        {
            var newCouponsCount = 0;
            var updatedCouponsCount = 0;

            foreach (var couponsInSerie in couponsResponse.GroupBy(c => c.CouponSerieId))
            {
                var posCouponSerie = Repositories.CouponSeries.TryGetById(session, couponsInSerie.Key);

                if (posCouponSerie == null) // должно сработать, в случае логической ошибки
                {
                    throw new InvalidOperationException(
                        $"Coupons to Serie ({couponsInSerie.Key}) were not saved due to unresolved reference.");
                }

                var mainCouponsInSerie = couponsInSerie.ToArray();
                foreach (var mainCoupon in mainCouponsInSerie)
                {
                    var posCoupon = Repositories.Coupon.TryGetById(session, mainCoupon.Id);
                    var isNewCoupon = posCoupon == null;

                    if (posCoupon == null)
                    {
                        posCoupon = new Domain.BO.Coupon.Coupon(mainCoupon.Id, mainCoupon.Number, posCouponSerie);
                    }

                    posCoupon.IsDeleted = mainCoupon.IsDeleted;
                    posCoupon.Reusable = mainCoupon.Reusable;
                    posCoupon.WhenActivated = mainCoupon.WhenActivated?.DateTime;

                    if (isNewCoupon)
                    {
                        Repositories.Coupon.Add(session, posCoupon);
                        newCouponsCount += 1;
                    }
                    else
                    {
                        Repositories.Coupon.Update(session, posCoupon);
                        updatedCouponsCount += 1;
                    }
                }
            }
            result.NewCouponsCount = newCouponsCount;
            result.UpdatedCouponsCount = updatedCouponsCount;
        }

        /// <summary>
        /// Upserts card masks by id, copying the mask and the deleted flag; the counts are assigned
        /// as with coupon series.
        /// </summary>
        private static void ProcessCardMasks(ISession session, CardMask[] cardMasks, ProcessResult result)
        {
            var newMasksCount = 0;
            var updatedMasksCount = 0;
            foreach (var cardMask in cardMasks)
            {
                var posMask = Repositories.CardMask.TryGetById(session, cardMask.Id);
                var isNewMask = posMask == null;
                if (posMask == null)
                {
                    posMask = new Domain.BO.CardMask(cardMask.Id);
                }

                posMask.IsDeleted = cardMask.IsDeleted;
                posMask.Mask = cardMask.Mask;

                if (isNewMask)
                {
                    Repositories.CardMask.Add(session, posMask);
                    newMasksCount += 1;
                }
                else
                {
                    Repositories.CardMask.Update(session, posMask);
                    updatedMasksCount += 1;
                }
            }
            result.NewCardMasksCount = newMasksCount;
            result.UpdatedCardMasksCount = updatedMasksCount;
        }

        /// <summary>
        /// Upserts certificate series. The name is set only on creation, while the product code and
        /// deleted flag are updated every time. The method ends with a flush so ProcessCertificates
        /// can find the new series.
        /// </summary>
        private static void ProcessCertificateSeries(ISession session, CertificateSeries[] certificateSeriesResponse, ProcessResult result)
        {
            var newCertSerieCount = 0;
            var updatedCertSerieCount = 0;

            foreach (var mainCertificateSerie in certificateSeriesResponse)
            {
                var posCertificateSerie = Repositories.CertificateSeries.TryGetById(session, mainCertificateSerie.Id);
                var isNewCert = posCertificateSerie == null;

                if (posCertificateSerie == null)
                {
                    posCertificateSerie = new Domain.BO.Certificate.CertificateSeries(
                        mainCertificateSerie.Id,
                        mainCertificateSerie.Name,
                        mainCertificateSerie.ProductCode);
                }
                else
                {
                    posCertificateSerie.ProductCode = mainCertificateSerie.ProductCode;
                }

                posCertificateSerie.IsDeleted = mainCertificateSerie.IsDeleted;

                if (isNewCert)
                {
                    Repositories.CertificateSeries.Add(session, posCertificateSerie);
                    newCertSerieCount += 1;
                }
                else
                {
                    Repositories.CertificateSeries.Update(session, posCertificateSerie);
                    updatedCertSerieCount += 1;
                }
            }
            result.NewCertificateSeriesCount = newCertSerieCount;
            result.UpdatedCertificateSeriesCount = updatedCertSerieCount;
            session.Flush();
        }

        /// <summary>
        /// Upserts certificates with deleted ones first: OrderByDescending on IsDeleted puts true
        /// before false. The session is flushed once before the first non-deleted certificate is
        /// added or updated, so rows for deleted certificates are written before any active one.
        /// For example, with [active X, deleted Y], Y is handled first, then the flush, then X;
        /// with only deleted certificates no flush happens here.
        /// </summary>
        private static void ProcessCertificates(ISession session, Certificate[] certificatesResponse, ProcessResult result)
        {
            var newCertificatesCount = 0;
            var updatedCertificatesCount = 0;
            var flushOnceAfterDeletedCertificate = true;

            foreach (var mainCertificate in certificatesResponse.OrderByDescending(x => x.IsDeleted).ToArray())
            {
                var posCertificate = Repositories.Certificate.TryGetById(session, mainCertificate.Id);
                var isNewCert = posCertificate == null;

                if (posCertificate == null)
                {
                    // A series is required only when SeriesId is set. GetById is used, so that
                    // series must already be stored.
                    var certificateSerie = mainCertificate.SeriesId != null
                        ? Repositories.CertificateSeries.GetById(session, mainCertificate.SeriesId.Value)
                        : null;

                    posCertificate = new Domain.BO.Certificate.Certificate(mainCertificate.Id, certificateSerie,
                        mainCertificate.Number, mainCertificate.CertificateType, mainCertificate.Status, mainCertificate.IssueDate, mainCertificate.Nominal,
                        mainCertificate.Balance, mainCertificate.LifeTimeDays);
                }

                // The main server guest id is stored even when no local guest has it yet; GuestId
                // then stays null until a later batch that contains that guest fills it in right
                // after the guest import.
                if (mainCertificate.GuestId != null)
                {
                    var guest = Repositories.Guest.TryGetByMainServerId(session, mainCertificate.GuestId.Value);

                    posCertificate.GuestId = guest?.Id;
                    posCertificate.MainServerGuestId = mainCertificate.GuestId;
                }
                else
                {
                    posCertificate.GuestId = null;
                    posCertificate.MainServerGuestId = null;
                }

                posCertificate.IsDeleted = mainCertificate.IsDeleted;
                posCertificate.ActivationDate = mainCertificate.ActivationDate;
                posCertificate.BlockDate = mainCertificate.BlockDate;
                posCertificate.BlockReason = mainCertificate.BlockReason;
                posCertificate.LifeTimeDays = mainCertificate.LifeTimeDays;
                posCertificate.Balance = mainCertificate.Balance;
                posCertificate.Status = mainCertificate.Status;

                if (flushOnceAfterDeletedCertificate && !posCertificate.IsDeleted)
                {
                    flushOnceAfterDeletedCertificate = false;
                    session.Flush();
                }

                if (isNewCert)
                {
                    Repositories.Certificate.Add(session, posCertificate);
                    newCertificatesCount += 1;
                }
                else
                {
                    Repositories.Certificate.Update(session, posCertificate);
                    updatedCertificatesCount += 1;
                }
            }
            result.NewCertificatesCount = newCertificatesCount;
            result.UpdatedCertificatesCount = updatedCertificatesCount;
        }

        /// <summary>
        /// Each entry is a batch for a single unconfirmed guest, identified by the main server id
        /// of its first guest. The guest counts as new or updated depending on whether it exists
        /// before the nested save. Then the whole batch is saved through SaveEntitiesToDatabase,
        /// and afterwards the guest's POS link is set to NotConfirmed. First throws if an entry
        /// carries no guest.
        /// </summary>
        private void ProcessUnconfirmedGuests(ISession session, BatchedSynchronizeResponse[] unconfirmedGuests, ProcessResult result, PosSyncMode posSyncMode)
        {
            foreach (var unconfirmedGuest in unconfirmedGuests)
            {
                var mainId = unconfirmedGuest.Guest.First().MainServerId;
                if (!mainId.HasValue)
                {
                    throw new ArgumentNullException("MainServerId", "Main server guest id can't be null.");
                }

                var guestWasImported = Repositories.Guest.TryGetByMainServerId(session, mainId.Value) != null;
                if (!guestWasImported)
                {
                    result.NewUnconfirmedGuestsCount++;
                }
                else
                {
                    result.UpdatedUnconfirmedGuestsCount++;
                }

                SaveEntitiesToDatabase(session, unconfirmedGuest, result, posSyncMode, true);
                Repositories.GuestToPosLink.AddOrUpdateLink(session, mainId.Value, GuestToPosLinkStatus.NotConfirmed);
            }
        }

        /// <summary>
        /// Collects local guests from unreported links that still have no main server id, and logs
        /// them. Collection stops once the list holds more than 20 ids, that is at 21, with a
        /// warning first. For example, 25 such guests produce the warning and then an info line
        /// listing 21 ids.
        /// </summary>
        private static void LogGuestToPosLinksStatistics(ISession session)
        {
            var notReportedLinks = Repositories.GuestToPosLink.GetNotReported(session);

            var notReceivedGuests = new List<Guid>();
            foreach (var link in notReportedLinks)
            {
                if (link.Guest.MainServerId == null)
                {
                    notReceivedGuests.Add(link.Guest.Id);
                    if (notReceivedGuests.Count > 20)
                    {
                        Log.Warn($"{notReceivedGuests.Count} or more guests wasn't received from Main.");
                        break;
                    }
                }
            }

            if (notReceivedGuests.Any())
            {
                Log.IfInfo?.Info($"Unconfirmed guests was not received from server. Count: {notReceivedGuests.Count}." +
                    $" Guest ids: {string.Join(", ", notReceivedGuests)}.");
            }
        }

        /// <summary>
        /// Runs the import. On a StaleStateException before any run has completed, it logs the
        /// error and runs the action again on the same session with NHibernate SQL logging at
        /// DEBUG. The counter grows after each successful run and after the retry, whether or not
        /// the retry succeeds. The retry therefore happens only while no earlier run has been
        /// counted, and later stale-state errors propagate directly.
        /// </summary>
        private void RunWithExtendedLoggingOnStaleStateException(ISession session, Action<ISession> action)
        {
            try
            {
                action(session);
                Interlocked.Increment(ref staleStateExceptionLoggingCount);
            }
            catch (StaleStateException ex)
            {
                if (staleStateExceptionLoggingCount != 0)
                    throw;

                Log.Error("Encountered StaleStateException.", ex);
                Log.Warn("Repeat processing batch after StaleStateException with extended logging:");
                using (new TemporaryLogLevelChanger("NHibernate.SQL", "DEBUG"))
                {
                    try
                    {
                        action(session);
                    }
                    finally
                    {
                        Interlocked.Increment(ref staleStateExceptionLoggingCount);
                    }
                }
            }
        }

        /// <summary>
        /// Scoped switch for the import. The constructor turns off last-modified changes in
        /// ReadWriteEntitiesInterceptor, flush after each change and add/update logging, and
        /// Dispose turns all three back on. The switches are set to fixed values, so nesting two
        /// instances would turn them back on when the inner one is disposed.
        /// </summary>
        private sealed class SynchronizationMode : IDisposable
        {
            private readonly ISession session;

            public SynchronizationMode(ISession session)
            {
                this.session = session;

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
        /// Counters for the summary log, shared by all steps and nested batches of one response.
        /// The stopwatch starts on construction, so the reported time covers everything from the
        /// result's creation to the ToString call.
        /// </summary>
        public class ProcessResult
        {
            private readonly Stopwatch processingStopwatch = new Stopwatch();

            public ProcessResult()
            {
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
            public int ProgramsCount { get; set; }
            public int NewUnconfirmedGuestsCount { get; set; }
            public int UpdatedUnconfirmedGuestsCount { get; set; }

            /// <summary>
            /// Builds the multi-line summary logged by ProcessResponse. It always says the sync
            /// finished successfully, since it is logged only after the transaction returned.
            /// </summary>
            public override string ToString()
            {
                return new StringBuilder()
                    .AppendLine($"Sync has finished successfully within {processingStopwatch.Elapsed}")
                    .AppendLine($"Unconfirmed guests: {NewUnconfirmedGuestsCount} new, {UpdatedUnconfirmedGuestsCount} updated,")
                    .AppendLine($"Guests: {NewGuestsCount} new, {UpdatedGuestsCount} updated, {BindingsCount} bindings,")
                    .AppendLine($"Guest categories bindings: {GuestCategoriesBindingsCount},")
                    .AppendLine($"Magnet cards {NewMagnetCardsCount} new, {UpdatedMagnetCardsCount} updated,")
                    .AppendLine($"User wallets {NewUserWalletsCount} new, {UpdatedUserWalletsCount} updated,")
                    .AppendLine($"Marketing campaigns: {MarketingCampaignsCount},")
                    .AppendLine($"Programs: {ProgramsCount},")
                    .AppendLine($"Wallets: {WalletsCount},")
                    .AppendLine($"Marketing сampaign to wallet bindings: {MarketingCampaignToWalletBindingCount},")
                    .AppendLine($"New guest categories: {GuestCategoriesCount},")
					.AppendLine($"CertificateSeries: {NewCertificateSeriesCount} new, {UpdatedCertificateSeriesCount} updated.")
					.AppendLine($"Certificates: {NewCertificatesCount} new, {UpdatedCertificatesCount} updated.")
					.AppendLine($"CouponSeries: {NewCouponSeriesCount} new, {UpdatedCouponSeriesCount} updated,")
					.AppendLine($"Coupons: {NewCouponsCount} new, {UpdatedCouponsCount} updated.")
					.AppendLine($"CardMasks: {NewCardMasksCount} new, {UpdatedCardMasksCount} updated.")
                    .ToString();
            }
        }
    }
}
